using UnityEngine;

/// <summary>
/// A gold pack button in the shop and its price label.
/// </summary>
public class ShopButtonContents : MonoBehaviour
{
	public UILabel price;
}
