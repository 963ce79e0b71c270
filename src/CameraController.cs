/*
 * Each frame eases the camera toward the cameraPosition entry indexed by Direction and raises
 * event_moved with that frame's displacement. Changing Direction pauses movement for moveDelay
 * seconds (except on the first change), destroys the parent of every Wall, cancels the slow effect
 * and tells the pet.
 */
using UnityEngine;

public class CameraController : BaseObject
{
	public delegate void CameraMovedHandler(Vector3 delta);

	public static CameraController runtime;
	
	public Vector3[] cameraPosition;
	
	private Vector3 prevMousePosition;
	
	
	private CameraDirection _direction;
	
	private Transform _leftLeft;
	private Transform _leftCenter;
	private Transform _rightRight;
	private Transform _rightCenter;
	
	private bool isTouching;
	public bool isCameToNextPoint;
	private bool isCountdownStarted;
	private int moveDelay = 1;
	private float curDelay;
	private bool isAwake;
	
	public event CameraMovedHandler event_moved;

	private void Awake()
	{
		isCameToNextPoint = false;
		runtime = this;
		
		isAwake = true;
		
		GetSpawnPoints();
		
		_direction = CameraDirection.Center;
		transform.Translate(0, 0, 0);
		
		prevMousePosition = new Vector3(0, 0, 0);
		isTouching = false;

		// Screens narrower than 1.4 wide per unit of height, such as 4:3 at about 1.33, get every
		// target x scaled by 8/9, so 90 becomes 80.
		if((float)Screen.width / Screen.height < 1.4f)
		{
			for(int i = 0; i < cameraPosition.Length; i++)
			{
				cameraPosition[i].x *= 8f/9f;
			}
		}
	}
	
	public void GetSpawnPoints()
	{
	}
	
	private void Update()
	{
		// During the pause after a direction change the camera stays put until curDelay reaches
		// moveDelay.
		if(isCountdownStarted)
		{
			curDelay += Time.deltaTime;
			if(curDelay >= moveDelay)
			{
				isCountdownStarted = false;
				curDelay = 0;
			}
			return;
		}
		if(!isTouching)
		{
			var oldPosition = transform.position;
			if((int)_direction < cameraPosition.Length)
			{
				// Flags arrival once within 4 units on x; the Direction setter clears the flag on
				// each change.
				if(Mathf.Abs((cameraPosition[(int)_direction] - transform.position).x) < 4 && !isCameToNextPoint)
					isCameToNextPoint = true;
				// Each frame closes deltaTime times 3 of the gap, about 6 percent at 0.02 s, so
				// the camera slows as it nears the point.
				transform.position += (cameraPosition[(int)_direction] - transform.position) * Time.deltaTime * 3f;
			}
			
			if(oldPosition != transform.position && event_moved != null)
				event_moved(transform.position - oldPosition);
		}

	}
	
	public CameraDirection Direction
	{
		get { return _direction; }
		set 
		{ 
			if(_direction != value)
			{
				// The first change after Awake skips the pause; later changes start it.
				if(isAwake)
				{
					isCountdownStarted = false;
					isAwake = false;
				}
				else
					isCountdownStarted = true;
				Wall[] walls = FindObjectsOfType(typeof(Wall)) as Wall[];
				foreach(var wall in walls)
					Destroy(wall.transform.parent.gameObject);
				SuperWeaponController.runtime.CancelSlow();
				isCameToNextPoint = false;
			}
			
			_direction = value;
			if(BasePet.runtime != null)
			    BasePet.runtime.ChangeDirection(_direction);
		}
	}
}
