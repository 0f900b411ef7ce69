/*
 * Plays the "effect_1" animator state on demand; SetEffectTrigger must not run before Start caches
 * the Animator.
 */
using UnityEngine;

public class CameraEffectController : MonoBehaviour
{
    private Animator _animator;
    // Use this for initialization
    void Start()
    {
        this._animator = this.GetComponent<Animator>();
    }

    public void SetEffectTrigger()
    {
        _animator.Play("effect_1");
    }
}
