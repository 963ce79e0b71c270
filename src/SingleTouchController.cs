/*
 * Polls Unity touch input each frame, copies up to three touches into ten-slot arrays indexed by
 * finger id, and raises one event per finger that matches its phase. A touch that begins also
 * raycasts from the main camera into the Touchable, Doll and Princess layers and passes the
 * ITouchableObject entries it finds to event_objectTouch. Other scripts reach the instance through
 * runtime and subscribe to the events. Start allocates the arrays before the first Update runs.
 */
using UnityEngine;

public class SingleTouchEventArgs : System.EventArgs
{
	public SingleTouchEventArgs(Vector2 curTouchPos, Vector2 beginTouchPos, TouchPhase curTouchPhase, Vector2 delta, int id)
	{
		this.curTouchPos = curTouchPos;
		this.beginTouchPos = beginTouchPos;
		this.curTouchPhase = curTouchPhase;
		this.delta = delta;
		this.id = id;
	}
	
	public Vector2 beginTouchPos { get; private set; }
	public Vector2 curTouchPos { get; private set; }
	public TouchPhase curTouchPhase { get; private set; }
	public Vector2 delta { get; private set; }
	public int id { get; private set; }
}

public class SingleTouchController : MonoBehaviour
{
	public delegate void SingleTouchEventHandler(SingleTouchController sender, SingleTouchEventArgs e);
	public delegate void ObjectTouchEventHandler(SingleTouchController sender, ITouchableObject[] obj, TouchPhase touchPhase, int id);
	
	public int touchCount = 0;
	public static SingleTouchController runtime;

	public event SingleTouchEventHandler event_touchBegin;
	public event SingleTouchEventHandler event_touchEnded;
	public event SingleTouchEventHandler event_touchMoved;
	public event SingleTouchEventHandler event_touchStationary;
	
	public event ObjectTouchEventHandler event_objectTouch;
	public Vector2[] beginTouchPos {get; private set;}
	public Vector2[] curTouchPos { get; private set; }
	public Vector2[] delta { get; private set; }
	public TouchPhase[] curTouchPhase { get; private set; }
	
	/// <summary>
	/// Setting runtime in Awake lets other scripts subscribe from their own Start, since every
	/// Awake in the scene runs before any Start.
	/// </summary>
	void Awake()
	{
		runtime = this;
	}
	
	void Start ()
	{
		runtime = this;
		beginTouchPos = new Vector2[10];
		curTouchPos = new Vector2[10];
		curTouchPhase = new TouchPhase[10];
		delta = new Vector2[10];
		touchCount = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While paused no events fire, and the arrays keep the previous frame's values.
		if (Time.timeScale == 0)
			return;
		
		for(int i = 0; i<10; i++)
		{
			// Canceled marks a slot with no touch this frame, so a touch whose real phase is
			// Canceled raises no event.
			curTouchPhase[i] = TouchPhase.Canceled;
		}
		
		// Only slot 0 is zeroed; any other slot read below has been rewritten this frame by its
		// own finger.
		delta[0]=new Vector2(0,0);
		if (Input.touchCount > 0)
		{
			// touchCount is not reset when no finger is down, so it keeps the last nonzero count.
			touchCount = Input.touchCount;
			if (touchCount>3)
			{
				touchCount = 3;
			}
			for(int i = 0; i<touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				// fingerId indexes the ten-slot arrays directly, so it must stay within 0..9.
				curTouchPos[touch.fingerId] = touch.position;
				curTouchPhase[touch.fingerId] = touch.phase;
				
				if(touch.phase == TouchPhase.Began)
				{
					beginTouchPos[touch.fingerId] = touch.position;
				}
				delta[touch.fingerId] = touch.deltaPosition;
			}	
		}
		
		for(int i = 0; i<10; i++)
		{
			if (curTouchPhase[i] != TouchPhase.Canceled)
			{
				SingleTouchEventArgs args
					= new SingleTouchEventArgs(curTouchPos[i], beginTouchPos[i],curTouchPhase[i], delta[i], i);
							
				switch (curTouchPhase[i])
				{
				case TouchPhase.Began:			
					if (event_touchBegin != null)
					{
						event_touchBegin(this, args);
					}
					if( event_objectTouch!=null)
					{
						// The raycast runs only on Began, so a finger that later moves onto an
						// object never reports it.
						event_objectTouch(this, getObjectUnderTouch(curTouchPos[i]), curTouchPhase[i], i);
					}
					break;
				
				case TouchPhase.Moved:
					if (event_touchMoved != null)
					{
						event_touchMoved(this, args);
					}
					break;
					
				case TouchPhase.Stationary:
					if (event_touchStationary != null)
					{
						event_touchStationary(this, args);
					}
					break;
					
				case TouchPhase.Ended:
					if (event_touchEnded != null)
					{
						event_touchEnded(this, args);
					}
					break;
					
				}
			}
		}
	}
	
	public static ITouchableObject[] getObjectUnderTouch(Vector2 touchPos)
	{
		ITouchableObject[] result = null;
		
		ITouchableObject[] doll = getObjectUnderTouchByLayer(touchPos, LayerMask.NameToLayer("Touchable"), LayerMask.NameToLayer("Doll"));
		ITouchableObject[] princess = getObjectUnderTouchByLayer(touchPos, LayerMask.NameToLayer("Princess"), -1);
		// Doll hits come first, then Princess hits. For example, two doll hits and one princess
		// hit give a length-3 array with the princess entry at index 2. No hits at all give an
		// empty array, not null.
		result = new ITouchableObject[(doll == null ? 0 : doll.Length)+
            (princess == null ? 0 : princess.Length)];
		int index = 0;
		if(doll!=null)
			foreach(ITouchableObject touchable in doll)
		{
			result[index++] = touchable;
		}
		if(princess!=null)
			foreach(ITouchableObject touchable in princess)
		{
			result[index++] = touchable;
		}
		return result;
	}

	/// <summary>
	/// secondLayer of -1 means a single layer. The ray reaches 200 units. Returns null on no hit;
	/// entries can be null if a hit has no ITouchableObject.
	/// </summary>
	static ITouchableObject[] getObjectUnderTouchByLayer(Vector2 touchPos, int layer, int secondLayer = -1)
	{
		ITouchableObject[] result = null;
		
		Ray ray = Camera.main.ScreenPointToRay(touchPos);
		
		RaycastHit[] hits;
		
		if(secondLayer == -1)
			hits = Physics.RaycastAll(ray, 200, 1 << layer);
		else
			hits = Physics.RaycastAll(ray, 200, 1 << layer | 1 << secondLayer);
		
		if(hits.Length==0)
			return null;
		
		result = new ITouchableObject[hits.Length];
		
		// The entries keep RaycastAll's order, which is not sorted by distance.
		for(int i =0; i<hits.Length; i++)
			result[i] = hits[i].transform.getInterfaceComponent<ITouchableObject>();
		
		return result;
	}

	void OnGUI()
	{
	}
}
