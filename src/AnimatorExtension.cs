/*
 * Extension methods that use an Animator float parameter as a countdown: they lower it by the
 * frame or physics step, or load it with a fixed or random value.
 */
using UnityEngine;

public static class AnimatorExtension
{

    public static void SubtractTime(this Animator anim, int timeId)
    {
        float time = anim.GetFloat(timeId);
        // This uses the frame step, so call it once per rendered frame; SubtractFixedTime is the
        // version for physics steps.
        time -= Time.deltaTime;
        anim.SetFloat(timeId, time);
    }
    
    public static void SubtractFixedTime(this Animator anim, int timeId)
    {
        float time = anim.GetFloat(timeId);
        time -= Time.fixedDeltaTime;
        anim.SetFloat(timeId, time);
    }

    public static void ResetTime(this Animator anim, int timeId, float minStateTime, float maxStateTime)
    {
        // Float Random.Range can return either bound, so 1 and 3 give any value from 1 to 3
        // inclusive.
        float time = Random.Range(minStateTime, maxStateTime);
        anim.SetFloat(timeId, time);
    }

    public static void ResetTime(this Animator anim, int timeId, float StateTime)
    {
        float time = StateTime;
        anim.SetFloat(timeId, time);
    }
}
