/*
 * Holds shared UI fonts, and the last instance to wake becomes runtime.
 */
using UnityEngine;
public class FontContainer : MonoBehaviour
{
    public UIFont numbers;
    public UIFont arial;
    public UIFont vogue;

    public static FontContainer runtime;
	private void Awake()
	{
	    runtime = this;
	}
}
