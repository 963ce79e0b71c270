using UnityEngine;

/// <summary>
/// The objects of the level map window, reachable through runtime.
/// </summary>
public class LevelSelectContains : MonoBehaviour
{
	public static LevelSelectContains runtime;

	public UILabel starCount;
	public TweenPosition tweenPos;
	public TweenScale[] tweens;
	public GameObject newAch;
	public GameObject newUpgrade;
	public GameObject newPet;
	public GameObject newShop;
	public Transform dragBox;
	public Transform pointsCont;
	public Transform grid;
	public Transform curPage;
	/// <summary>
	/// One marker a page of the map, each with a UISprite.
	/// </summary>
	public Transform[] points;

	void Awake()
	{
		runtime = this;
	}
}
