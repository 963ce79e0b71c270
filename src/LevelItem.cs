using UnityEngine;

/// <summary>
/// A level button on the map: the frame behind its stars and the three stars.
/// </summary>
public class LevelItem : MonoBehaviour
{
	public GameObject starBack;
	public GameObject[] stars;
}
