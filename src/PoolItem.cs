/*
 * Wraps one pooled particle system; clearing busy after playback makes it available to
 * PoolController again.
 */
using UnityEngine;

public class PoolItem : MonoBehaviour
{
    public ParticleSystem effect;
    public ParticleSystemRenderer particleRender;
    public bool busy;
    // Start is called before the first frame update
    void Start()
    {
        particleRender = effect.GetComponent<ParticleSystemRenderer>();
    }

    public void PlayEffect()
    {
        effect.Play();
        // busy clears after one main duration of the system.
        Invoke("SetBusyFalse",effect.main.duration);
    }
    public void PlayEffect(float time)
    {
        // Simulate(0) resets the system to its start so a reused effect plays fresh. StopPlay then
        // stops it, clears its particles and frees it after time seconds.
        effect.Simulate(0);
        effect.Play();
        Invoke("StopPlay", time);
    }

    void SetBusyFalse()
    {
        busy = false;
    }
    void StopPlay()
    {
        busy = false;
        effect.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
    }
}
