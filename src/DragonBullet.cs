using UnityEngine;

/// <summary>
/// The dragon's breath: flies from startPos to endPos and sets off its explosion there with the
/// dragon's damage for its upgrade level.
/// </summary>
public class DragonBullet : BaseObject
{
	public Vector3 startPos;
	public Vector3 endPos;
	const float speed = 120f;
	public BaseExplosion explosion;

	private bool isExploded;

	void Start()
	{
		transform.position = startPos;
	}

	void Update()
	{
		if (isExploded) return;
		Vector3 way = endPos - transform.position;
		float step = speed * Time.deltaTime;
		if (way.magnitude > step)
		{
			transform.position += way.normalized * step;
			return;
		}
		transform.position = endPos;
		isExploded = true;
		BasePet pet = BasePet.runtime;
		int level = UpgradeController.UpgradeStatus[pet.type.ToString()];
		explosion.gameObject.SetActive(true);
		explosion.Explode(UpgradeController.DragonItem[(int)pet.type].damage[level >= 0 ? level : 0], true);
	}
}
