/*
 * Hands out pooled particle effects from two inspector-filled lists, one for jumps and one for
 * walking. Each getter returns the first item whose busy flag is clear and sets busy before
 * returning it. It returns null when every item is busy or the list is empty. PoolItem clears busy
 * itself once it has played.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PoolController : MonoBehaviour
{

    public enum PoolTypeItem
    {
        green,
        donut_1,
        donut_2,
        pizza,
        purle,
        candy_1,
        light_pink,
        light_red,
        phist,
        splatter,
        red,
        light_green,
    }

    public List<PoolItem> jumpEffects = new List<PoolItem>();
    public List<PoolItem> walkEffects = new List<PoolItem>();
    
    public PoolItem GetJumpEffect()
    {
        int count = jumpEffects.Count;
        for (int i = 0; i < count; i++)
        {
            var item = jumpEffects[i];
            if (item.busy)
                continue;
            item.busy = true;
            return item;
        }
        return null;
    }
    public PoolItem GetWalkEffect()
    {
        int count = walkEffects.Count;
        for (int i = 0; i < count; i++)
        {
            var item = walkEffects[i];
            if (item.busy)
                continue;
            item.busy = true;
            return item;
        }
        return null;
    }


}
