/*
 * Holds one level button's number, its unlock flag and its star images, and reads its saved
 * completion value at start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class levelButton : MonoBehaviour
{
    public int percent_of_complete;
    public bool levelIsOpened;
    public int level;

    public List<Image> images = new List<Image>();

    void Start()
    {
        percent_of_complete = SaveLoad.LoadPercentOfLevel(level);
    }
}
