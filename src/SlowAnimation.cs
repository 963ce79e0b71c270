/*
 * Plays a named animation clip at a set speed once a start delay has passed; negative speed starts
 * from the clip's end.
 */
using UnityEngine;

public class SlowAnimation : MonoBehaviour {
	public float deltaStartTime = 0;
	private float curTime;
	public string animName = "Take 001";
	public float speed = 0.5f;// negative -- play back from the animation's end
	
	void Start() {
		if(speed < 0) {
			animation[animName].time = animation[animName].length;
		}
		animation[animName].speed = speed;
		curTime = 0f;
	}
	
	void Update() {
		curTime += Time.deltaTime;
		if(curTime >= deltaStartTime)
		animation.Play(animName);
	}
}
