/*
 * Forwards its trigger enter and exit events to the assigned AttackController for target tracking.
 */
using UnityEngine;

public class AttackTrigger : BaseObject
{
	public AttackController attackController;
	
	private void OnTriggerEnter(Collider other)
	{
		attackController.TriggerEnter(other);
	}
	
	private void OnTriggerExit(Collider other)
	{
		attackController.TriggerExit(other);
	}
}
