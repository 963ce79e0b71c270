/*
 * Once the UISpriteAnimation on this object stops playing, hides the parent effect for reuse or,
 * when isDestroy is set, unlists it from SpawnController's effects and destroys it.
 */
using UnityEngine;

public class DestroyEffectAfterAnimation : BaseObject {
		
		private UISpriteAnimation	anim;
		private int 				baseFPS;
		public bool					isDestroy;
		
		private void	Start ()
		{
				anim = GetComponent<UISpriteAnimation>();
		}
		
		private void	Update ()
		{
				if (! anim.isPlaying) {
						if (! isDestroy) {
								transform.parent.gameObject.SetActive(false);
						} else {
								SpawnController.runtime.effects.Remove(transform.parent.gameObject);
								Destroy(transform.parent.gameObject);
						}
				}
		}
}
