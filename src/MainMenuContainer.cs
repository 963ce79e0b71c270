using UnityEngine;

/// <summary>
/// The main menu's share buttons, reachable through runtime.
/// </summary>
public class MainMenuContainer : MonoBehaviour
{
	public static MainMenuContainer runtime;

	public GameObject fbBtn;
	public GameObject twBtn;

	void Awake()
	{
		runtime = this;
	}
}
