/*
 * Fits the left, right and top border transforms to the screen's aspect ratio by scaling positions
 * captured at the first Awake against a 960x640 reference. Awake records that static default
 * position and publishes the instance through runtime. Start finds the object named "Down",
 * exposes all four borders through the public wall fields, then moves the borders. Update looks up
 * "Down" again whenever downWall becomes null.
 */
using UnityEngine;

public class BorderChange : MonoBehaviour {
	[SerializeField]
	Transform	_left;
	[SerializeField]
	Transform	_right;
	[SerializeField]
	Transform	_up;
	Transform	_down;

	private static Vector2		_defaultPosition;
	private Vector2 			_defaultSizeAndroid = new Vector2 (1024f, 600f);
	private Vector2				_defaultSizeIPhone = new Vector2 (960f, 640f);
	private Vector2				_defaultSizeIPad = new Vector2 (1024f, 768f);

	private Vector2				_defaultSize;
	
	private Transform	left;
	private Transform	right;
	private Transform	up;
	public Transform	leftWall;
	public Transform	rightWall;
	public Transform	upWall;
	public Transform	downWall;

	public static BorderChange	runtime;

	private void	Awake ()
	{
		// The static default is captured only while it is still zero, so later scenes keep the
		// first, unmoved positions instead of rescaling borders that Start has already moved.
		if (_defaultPosition == Vector2.zero) {
			_defaultPosition = new Vector2(_left.position.x, _up.position.y);
		}
		runtime = this;
	}
	
	private void	Start ()
	{
		_down = GameObject.Find("Down").transform;
		downWall = _down;
		leftWall = _left;
		rightWall = _right;
		upWall = _up;

		if (Application.platform == RuntimePlatform.Android) {
			_defaultSize = _defaultSizeAndroid;
		} else {
			float	aspectRatio = (float)Screen.width / Screen.height;
			if (aspectRatio > 1.4f) {
				_defaultSize = _defaultSizeIPhone;
			} else {
				_defaultSize = _defaultSizeIPad;
			}
		}

		// For example, on a 1024x768 screen with a default x of 6, this gives -6 * 1.333 / 1.5,
		// about -5.33.
		_left.position = new Vector3(-_defaultPosition.x * Screen.width / Screen.height / (_defaultSizeIPhone.x / _defaultSizeIPhone.y), 0, 0);
		_right.position = new Vector3(_defaultPosition.x * Screen.width / Screen.height / (_defaultSizeIPhone.x / _defaultSizeIPhone.y), 0, 0);
		// The vertical factor is (h/w) * 1.5, so on a 1024x768 screen y is multiplied by 0.75 *
		// 1.5 = 1.125.
		_up.position = new Vector3(0, _defaultPosition.y * Screen.height / Screen.width / (_defaultSizeIPhone.y / _defaultSizeIPhone.x), 0);
	}
	
	private void	Update ()
	{
		if (downWall == null) {
			downWall = GameObject.Find("Down").transform;
		}
	}
}
