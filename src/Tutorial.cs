/*
 * Shows only the child matching the current tutorial step, plus any named "DontHide". After 30
 * frames it reveals close and enables the button.
 */
using UnityEngine;

public class Tutorial : BaseObject
{
	public Transform button;

	public GameObject close;
	float time;

	public enum TutorialProgress
	{
		TowerDamage,//0
		DamageZombies,//1
		WeaponUsing,//2
		WeaponUpgrade,//3
		DragonUsing,//4
		WeaponSelection,//5
		SuperweaponUsing,//6
		DragonSelection,
		Ended
	}

	void Start()
	{
		time = 0;
		
		for ( int i = 0; i < transform.childCount; i++ )
		{
			Transform child = transform.GetChild( i );

			if ( child.name != "DontHide" && child.name != GlobalDataKeeper.TutorialProgress.ToString() )
				child.gameObject.SetActive( false );
		}

		button.GetComponent<BaseButton>().enabled = false;
		close.SetActive( false );
	}

	void Update()
	{
		// time counts frames rather than seconds, so the wait depends on frame rate.
		time++;
		
		if ( time > 30 )
		{
			close.SetActive( true );
			button.GetComponent<BaseButton>().enabled = true;
		}
	}

}
