/*
 * Toggles the "HitV" flag on the Animator of the child "body" to play or reset a death animation,
 * resetting it on Start.
 */
using UnityEngine;

public class BaseDeath : BaseObject
{
    Animator _animator;
	void Start ()
    {
        _animator = transform.FindChild("body").GetComponent<Animator>();
        ResetAnimation();
	}

    public void DeathAnimation()
    {
        _animator.SetBool("HitV", true);
    }

    public void ResetAnimation()
    {
        _animator.SetBool("HitV", false);
    }

}
