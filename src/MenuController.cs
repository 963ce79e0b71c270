/*
 * Runs the game's menus across the preloader, menu and game scenes. Start sets up analytics,
 * social and billing plugins, loads saved data, builds the window set for the loaded scene and
 * opens its first window. Two window systems exist side by side. Open, OpenGameWindow and
 * OpenEditorWindow use enum values as indices into their own prefab and logic arrays. OpenMenu
 * uses the active set chosen by the Init*Windows methods, holding a main window, a popup and an
 * info window at once, and the Close* methods hide them one layer at a time. Update handles the
 * delayed level load, idle music and the back key.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	public GameObject Anchor;
	
	/// <summary>
	/// Assigned in Start after the helper controllers are created. Until then it is null, or it
	/// still points to an earlier instance.
	/// </summary>
	public static MenuController runtime;
	
	public UIFont [] font;
	
	//prefabs
	public Transform [] windowPrefabs;
	/// <summary>
	/// Instances built by InitAllWindow, where index i holds the copy of windowPrefabs[i]. Open
	/// reads this array by (int)MenuWindows, so the enum order must match the prefab order.
	/// </summary>
	Transform [] windowPrefabsCurrent;
	
	public Transform[] windowMainMenuPrefabs;
	public Transform[] windowMenuPrefabs;
	public Transform[] windowGamePrefabs;
	
	/// <summary>
	/// Live instances of the matching prefab arrays, filled in the same index order. Each
	/// Init*Windows method destroys the entries of other sets before it builds its own.
	/// </summary>
	public Transform[] windowMainMenuPrefabsCurrent;
	public Transform[] windowMenuPrefabsCurrent;
	public Transform[] windowGamePrefabsCurrent;
	public Transform[] windowInfoPrefabsCurrent;
	
	/// <summary>
	/// The active set's window objects. OpenMenu reads index windowNum here and in curWindows, so
	/// both arrays must describe the same window at every index. Each Init*Windows method reassigns
	/// it.
	/// </summary>
	public Transform[] curWindowsTrans;
	
	/// <summary>
	/// Logic objects for each set. They are indexed by MainMenuWindows, SelectMenuWindows,
	/// GameWindows and InfoWindows values respectively.
	/// </summary>
	WindowMenu[] windowsMainMenu;
	WindowMenu[] windowsMenu;
	WindowMenu[] windowsGame;
	WindowMenu[] windowsInfo;
	WindowMenu[] curWindows;
	
	/// <summary>
	/// The logic objects of the three OpenMenu layers. Outside a game, the back key checks the info
	/// layer before the popup layer, and the popup layer before the main one.
	/// </summary>
	public WindowMenu _curWindow;
	public WindowMenu _curPopupWindow;
	public WindowMenu _curInfoWindow;
	
	Transform _curWindowTrans;
	Transform _curPopupWindowTrans;
	Transform _curInfoWindowTrans;
	
	public Transform[] gamemenuPrefabs;
	public Transform[] editorPrefabs;
	
	public Transform nextWindow;
	
	//windows
	WindowMenu [] _windows;
	WindowMenu _current;
	WindowMenu _popup;
	/// <summary>
	/// Starts at Off, so the first Open call for any window passes the same-window check.
	/// </summary>
	MenuWindows _currentName = MenuWindows.Off;
	MenuWindows _popupName = MenuWindows.Off;
	MenuWindows _previousName;
	
	Transform _currentObject;
	Transform _popupObject;
	/// <summary>
	/// Holds the last window whose close was tweened. It stays active until DestroyWindow hides it,
	/// and a later tweened close overwrites it.
	/// </summary>
	Transform _currentObjectTween;
	
	WindowMenu[] _windowsGame;
	WindowMenu _second;
	GameMenuWindows _secondName = GameMenuWindows.Off;
	Transform _secondObject;
	
	
	WindowMenu[] _windowsEditor;
	WindowMenu _editor;
	EditorMenuWindow _editorName = EditorMenuWindow.Off;
	Transform _editorObject;
	
	//ScaleProvider
	public static float ScaleX;
	public static float ScaleY;
	public static float ScaleRatio;
	
	public bool isButtonClicked; //if button was clicked, do not call any other click event
	
	public bool isInGame;
	
	bool isFirstStart = true;
	
    /// <summary>
    /// Static, so it survives scene loads. Only the first menu load calls Common.init and opens the
    /// main menu; later menu loads open level select instead.
    /// </summary>
    public static bool isLaunch = true;
	//GameObjects
	public GameObject splashScreen;
	public Transform comics;
	
	//tweenStuff
	[System.NonSerialized]
	public bool isLoadLevel = false;
	[System.NonSerialized]
	public int levelNumber = 0;
	private int updatesCount = 0;
	
	/// <summary>
	/// Seconds until the next idle track plays. It starts at 3, and after each track it is redrawn
	/// between 7 and 15.
	/// </summary>
	float delayForIdle = 3.0f;
	
	/// <summary>
	/// The pending asset unload. Update clears it as soon as it is done, so LoadLevel runs once per
	/// unload.
	/// </summary>
	AsyncOperation oper;
	
	
	
	/// <summary>
	/// Update grows curRateTime up to rateTime, which is 2400 seconds (40 minutes). It only grows
	/// while rateCount is below 4 and the game hasn't been rated.
	/// </summary>
	public static int rateCount = 0;
	public static float curRateTime = 0.0f;
	public static float rateTime = 40.0f * 60.0f;
	
	/// <summary>
	/// Makes Escape act once per press: on the first frame it is held. It rearms only after a frame
	/// where the key is released.
	/// </summary>
	private bool wasEscapePressed = false;
	
	// Use this for initialization
	void Start () {
		// Plugin setup is skipped in the preloader scene and runs once per instance. The paid and
		// free branches differ only in the keys they pass.
		if(isFirstStart && Application.loadedLevelName!="Preloader") {
			if(GlobalDataKeeper.isPaid) { //paid
				FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY_PAID",false,false,false);
				
				FacebookAndroid.init(true);
				FacebookAndroid.setSessionLoginBehavior(FacebookSessionLoginBehavior.SSO_ONLY);
				
				TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY_PAID", "YOUR_TWITTER_CONSUMER_SECRET_PAID");
				
				GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY_PAID");
				GoogleIAB.enableLogging(true);
				// Each billing handler unsubscribes itself when it fires. Only the supported
				// result sets GlobalDataKeeper.isBillingSupported.
				GoogleIABManager.billingSupportedEvent += SupportBilling;
				GoogleIABManager.billingNotSupportedEvent += NotSupportBilling;
			}else { //not Paid
				//Flurry
				FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY_FREE",false,false,false);
				//Facebook
				FacebookAndroid.init(true);
				FacebookAndroid.setSessionLoginBehavior(FacebookSessionLoginBehavior.SSO_ONLY);
				//Twitter
				TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY_FREE", "YOUR_TWITTER_CONSUMER_SECRET_FREE");
				
				GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY_FREE");
				GoogleIAB.enableLogging(true);
				GoogleIABManager.billingSupportedEvent += SupportBilling;
				GoogleIABManager.billingNotSupportedEvent += NotSupportBilling;
			}
			isFirstStart = false;
		}
		// Every Start restores normal speed. The in-game Escape handling treats a time scale of
		// zero as paused.
		Time.timeScale = 1.0f;
		// The live-instance arrays are sized to their prefab arrays, so index i of each can hold
		// the copy of prefab i.
		windowPrefabsCurrent = new Transform[ windowPrefabs.Length ];
		
		windowMainMenuPrefabsCurrent = new Transform[ windowMainMenuPrefabs.Length ];
		windowMenuPrefabsCurrent = new Transform[ windowMenuPrefabs.Length ];
		windowGamePrefabsCurrent = new Transform[ windowGamePrefabs.Length ];
		
		// New upgrade and achievement controllers are instantiated on every Start. They are
		// renamed to drop the "(Clone)" suffix that Instantiate adds.
		Object prefab = Resources.Load("Prefabs/Menu/UpgradeController");
		GameObject upgradeController = Instantiate(prefab) as GameObject;
		upgradeController.name = "UpgradeController";
		
		prefab= Resources.Load("Prefabs/Menu/AchivmentsController");
		GameObject achivmentsController = Instantiate(prefab) as GameObject;
		achivmentsController.name = "AchivmentsController";
		
		runtime = this;
		
		SaveToXML.LoadXML(SaveToXML.fileNameXML);
		
		// Logic objects for the Open path, ordered to match the MenuWindows values used as indices
		// here and in windowPrefabsCurrent.
		_windows = new WindowMenu[] { new WindowMain() ,new WindowShop(),new WindowLevelSelect(), new WindowOptions(),
			new WindowComplexity(),new WindowGame(),new WindowFreeStars(),new WindowCredits(),new WindowLanguage(),
			new WindowUpgrades(),new WindowWin(),new WindowLoss(), new WindowAchivments(), new WindowNewStuff(), new WindowInfo(),
			new WindowConfirm(),new WindowNotEnoughStars()};
		_windowsGame = new WindowMenu[] { new WindowPause(),new WindowSocial(),new WindowWeapon(),new WindowTutorial(), new WindowNewMob(), new WindowNewAchivments()};
		_windowsEditor = new WindowMenu [] { new WindowEditorMain(),new WindowPhysics(),new WindowLevel(),new WindowWave(),
			new WindowPack(),new WindowPackEditor(),new WindowEditorGame()};
		
		windowsMainMenu = new WindowMenu [] {
			new WindowMain(),new WindowOptions(),new WindowCredits(),new WindowComplexity(),new WindowConfirm()
		};
		
		windowsMenu = new WindowMenu [] {
			new WindowShop(),new WindowLevelSelect(),new WindowComplexity(),new WindowFreeStars(),new WindowUpgrades(),
			new WindowAchivments(), new WindowNotEnoughStars(), new WindowConfirm(), new WindowUpgradesDragons(),
			new WindowBuyFull(), new WindowInfo()
		};
		
		windowsGame = new WindowMenu [] {
			new WindowGame(),new WindowPause(),new WindowComplexity(),new WindowWin(),new WindowLoss()
		};
		
		// The last two entries are separate tutorial instances, so two info indices open the same
		// window type.
		windowsInfo = new WindowMenu [] {
			new WindowInfo(), new WindowConfirm(),new WindowNewMob(),new WindowNewAchivments(),
			new WindowNewStuff(),new WindowTutorial(), new WindowTutorial()
		};
		
		isButtonClicked = false;
		
		GlobalDataKeeper.Load();
		if(Application.loadedLevelName.ToLower()=="preloader") {
			ScaleX = Screen.width/1024.0f;
			ScaleY = Screen.height/768.0f;
			ScaleRatio = ScaleY/ScaleX;
		}
		// In the menu scene, editor mode reopens the editor window it came from. It still builds
		// the main-menu set, but InitMainMenuWindows does not open a window in editor mode.
		if(Application.loadedLevelName.ToLower()=="menu") {
			if(GlobalDataKeeper.isEditorMode) {
				OpenEditorWindow(WindowEditorGame.previous);
				InitMainMenuWindows();
			}else {
				if(isLaunch) {
					Common.init();
					InitMainMenuWindows();
					isLaunch = false;
				}else {
					InitMenuWindows();
				}
			}
		}else if(Application.loadedLevelName == "game") {
			InitGameWindows();
		}
	}
	
	void SupportBilling() {
		GoogleIABManager.billingSupportedEvent -= SupportBilling;
		GlobalDataKeeper.isBillingSupported = true;
		Debug.Log("SUPPORT");
	}
	
	void NotSupportBilling(string str) {
		GoogleIABManager.billingNotSupportedEvent -= NotSupportBilling;
		Debug.Log("NOT SUPPORT  "+str);
	}
	// Update is called once per frame
	void Update () {
		if(curRateTime<rateTime && rateCount<4 && !GlobalDataKeeper.wasRated)
			curRateTime += Time.deltaTime;
		// The level load waits while updatesCount counts from 0 to 5. The sixth frame closes the
		// windows and starts the unload.
		if(isLoadLevel) {
			if(updatesCount<5)
				updatesCount++;
			else {
				CloseAllWindows();
				oper = Resources.UnloadUnusedAssets();
				isLoadLevel = false;
				updatesCount = 0;
			}
		}
		// LoadLevel rebuilds the game window set on the first frame the unload reports done.
		if(oper != null && oper.isDone) {
				oper = null;
				LoadLevel();
			}
		
	delayForIdle -= Time.deltaTime;
	if(delayForIdle<=0) {
		PlayIdleMusic();
		delayForIdle = Random.Range(7.0f,15.0f);
	}
		
	if(isInGame) {
		if(Input.GetKey(KeyCode.Escape) && !wasEscapePressed) {
			wasEscapePressed = true;
			// A running game (timeScale not zero) opens the pause popup of the game window set; a
			// paused one closes it through the same window's Back.
			if(Time.timeScale != 0) {
				// Clears the drag target before pausing. OnApplicationPause makes the same pair of
				// calls.
				DragController.runtime.TargetNull(true);
				OpenMenu(WindowType.Popup,(int)GameWindows.Pause);
			}else {
				windowsGame[(int)GameWindows.Pause].Back();
			}
		}else if(!Input.GetKey(KeyCode.Escape) && wasEscapePressed) {
			wasEscapePressed = false;
		}
	}else {
		// Outside a game the back key closes the front-most layer. The order is the legacy popup,
		// then the info window, then the popup, then any main window other than the main menu. On
		// the main menu it quits the app.
		if(Input.GetKey(KeyCode.Escape) && !wasEscapePressed) {
			wasEscapePressed = true;
			if(_popup != null) {
				_popup.Back();
			}else if(_curInfoWindow != null) {
				_curInfoWindow.Back();
			}else if(_curPopupWindow != null) {
				_curPopupWindow.Back();
			}else if(_curWindow != null && !(_curWindow is WindowMain)) {
				_curWindow.Back();
			}else {
				Application.Quit();
			}
		}else if(!Input.GetKey(KeyCode.Escape) && wasEscapePressed) {
			wasEscapePressed = false;
		}
	}
		
	}
	
	/// <summary>
	/// Legacy switch between windows from windowPrefabsCurrent, shown either as the main window or
	/// as a popup. InitAllWindow must have filled the array first. For example, Open(Shop) while
	/// Main is shown with no popup hides and closes Main, stores Main as previous, plays the menu
	/// theme, then activates Shop and calls its Open.
	/// </summary>
	public void Open(MenuWindows nextName, bool isPopup = false, bool isTween = false) {
		
		//check conditions for not to open window
		if(_currentName == nextName && !isPopup && _currentName != MenuWindows.NewStuff && nextName != MenuWindows.Off){
			return;
		}
		if(_popupName == nextName && isPopup)
			return;
		
		//Hide Current window
		if(_current != null && !isPopup) {			
			// The main window stays visible under an open popup unless the request is Off. With
			// isTween it is left active and recorded for DestroyWindow to hide later.
			if(_popupObject == null ||  nextName == MenuWindows.Off) {
				if(!isTween) {
					_currentObject.gameObject.SetActive(false);
				}else {
					_currentObjectTween = windowPrefabsCurrent[ (int)_currentName];
				}
				_current.Close();
			}
		}
		//Hide Popup Window
		if(_popupObject!=null) {
			_popupObject.gameObject.SetActive(false);
			_popupObject = null;
			_popup.Close();
		}
		
		//Save Previous Name
		if(_currentName!=MenuWindows.Complexity)
			_previousName = _currentName;
		//Set Current based on opened window type
		if(!isPopup) {
			_currentName = nextName;
		}else {
			_popupName = nextName;
		}
		
		//Detroy Current or Popup window
		
		if(_currentName == MenuWindows.Off && !isPopup) {
			_current = null;
			_popup = null;
			_popupName = MenuWindows.Off;
			return;
		}
		if(_popupName == MenuWindows.Off && isPopup) {
			_popup = null;
			_popupName = MenuWindows.Off;
			return;
		}
		
		
		//Play music
		if(nextName==MenuWindows.Game || nextName==MenuWindows.NewStuff) {
			SoundController.MusicPlay(SoundController.musicName.mainTheme);
		}else if(nextName==MenuWindows.Loss) {
			SoundController.MusicPlay(SoundController.musicName.loose);
		}else if(nextName==MenuWindows.Win) {
			SoundController.MusicPlay(SoundController.musicName.win);
		}else {
			SoundController.MusicPlay(SoundController.musicName.menuTheme);
		}
		
		//Open Window by chosen type
		if(!isPopup)
		{
			int i = (int)_currentName;
			
			foreach(Transform t in windowPrefabsCurrent) {
				Debug.Log(t);
			}
			
			_currentObject = windowPrefabsCurrent[i];
			_currentObject.gameObject.SetActive(true);
			_current = _windows[i];
			_current.Open();
		}else
		{
			int i = (int)_popupName;
			foreach(Transform t in windowPrefabsCurrent) {
				Debug.Log(t);
			}
			_popupObject = windowPrefabsCurrent[i];
			_popupObject.gameObject.SetActive(true);
			// Popups are moved to z -100, in front of main windows, which InitAllWindow places at
			// z 0.
			_popupObject.localPosition = new Vector3(_popupObject.localPosition.x,_popupObject.localPosition.y,-100f);
			_popup = _windows[i];
			_popup.Open();
		}	
	}
	
	/// <summary>
	/// Opens entry windowNum of the active set in one of three layers. Each layer first closes what
	/// it held (tweened if asked), then activates the object and calls its Open. An Init*Windows
	/// call must come first to fill curWindowsTrans and curWindows.
	/// </summary>
	public void OpenMenu(WindowType menuType, int windowNum, bool isTween = false) {
		Transform windowTrans = curWindowsTrans[windowNum];
		
		switch(menuType) {
			case WindowType.Main:
				CloseMain(isTween);
				_curWindow = curWindows[windowNum];
				_curWindowTrans = windowTrans;
				_curWindowTrans.gameObject.SetActive(true);
				// In English or Russian, labels switch to the vogue font unless they use the
				// numbers font. In other languages, every label, including numbers ones, uses
				// arial.
				foreach(UILabel label in _curWindowTrans.GetComponentsInChildren<UILabel>()) {
					if(GlobalDataKeeper.language == "En" || GlobalDataKeeper.language == "Ru") {
						if(label.font != FontContainer.runtime.numbers) {
							label.font = FontContainer.runtime.vogue;
						}
					}else {
						label.font = FontContainer.runtime.arial;
					}
				}
				_curWindow.Open();
			break;
			case WindowType.Popup:
				ClosePopup(isTween);
				_curPopupWindow = curWindows[windowNum];
				_curPopupWindowTrans = windowTrans;
				_curPopupWindowTrans.gameObject.SetActive(true);
				// Popups sit at z -300 and info windows at z -450, so info stays in front of
				// popups and popups in front of main windows.
				_curPopupWindowTrans.localPosition = new Vector3(_curPopupWindowTrans.localPosition.x,_curPopupWindowTrans.localPosition.y,-300f);
				_curPopupWindow.Open();
				foreach(UILabel label in _curPopupWindowTrans.GetComponentsInChildren<UILabel>()) {
					if(GlobalDataKeeper.language == "En" || GlobalDataKeeper.language == "Ru") {
						if(label.font != FontContainer.runtime.numbers) {
							label.font = FontContainer.runtime.vogue;
						}
					}else {
						label.font = FontContainer.runtime.arial;
					}
				}
			break;
			case WindowType.Info:
				CloseInfo(isTween);
				_curInfoWindow = curWindows[windowNum];
				_curInfoWindowTrans = windowTrans;
				_curInfoWindowTrans.gameObject.SetActive(true);
				_curInfoWindowTrans.localPosition = new Vector3(_curInfoWindowTrans.localPosition.x,_curInfoWindowTrans.localPosition.y,-450f);
				_curInfoWindow.Open();
				foreach(UILabel label in _curInfoWindowTrans.GetComponentsInChildren<UILabel>()) {
					if(GlobalDataKeeper.language == "En" || GlobalDataKeeper.language == "Ru") {
						if(label.font != FontContainer.runtime.numbers) {
							label.font = FontContainer.runtime.vogue;
						}
					}else {
						label.font = FontContainer.runtime.arial;
					}
				}
			break;
		}
	}
	
	/// <summary>
	/// Instantiates a fresh copy from Resources at Prefabs/Menu/MainMenu/ plus the enum name, so
	/// each prefab's name must match its InfoWindows value. The copy sits at z -400 under this
	/// object and is paired with windowsInfo at the enum's index.
	/// </summary>
	public void OpenInfo(InfoWindows windowNum, bool isTween = false) {
		CloseInfo();
		GameObject window = Instantiate(Resources.Load("Prefabs/Menu/MainMenu/"+windowNum.ToString())) as GameObject;
		Transform instance = window.transform;
		instance.parent = transform;
		instance.localScale = Vector3.one;
		instance.localPosition = new Vector3(0.0f,0.0f,-400f);
		instance.name = windowNum.ToString();
		_curInfoWindowTrans = instance;
		_curInfoWindow = windowsInfo[(int)windowNum];
		_curInfoWindow.Open();
		// Unlike OpenMenu, labels in the numbers font are left as they are in every language.
		foreach(UILabel label in _curInfoWindowTrans.GetComponentsInChildren<UILabel>()) {
			if(label.font == FontContainer.runtime.numbers) {
				continue;
			}
			if(GlobalDataKeeper.language == "En" || GlobalDataKeeper.language == "Ru") {
				if(label.font != FontContainer.runtime.numbers) {
					label.font = FontContainer.runtime.vogue;
					continue;
				}
			}
			label.font = FontContainer.runtime.arial;
		}
	}
	
	/// <summary>
	/// Reapplies the font rule from OpenInfo to each shown layer, so labels follow the current
	/// GlobalDataKeeper.language.
	/// </summary>
	public void ChangeFont() {
		if(_curInfoWindowTrans != null) {
			foreach(UILabel label in _curInfoWindowTrans.GetComponentsInChildren<UILabel>()) {
				if(label.font == FontContainer.runtime.numbers) {
					continue;
				}
				if(GlobalDataKeeper.language == "En" || GlobalDataKeeper.language == "Ru") {
					if(label.font != FontContainer.runtime.numbers) {
						label.font = FontContainer.runtime.vogue;
						continue;
					}
				}
				label.font = FontContainer.runtime.arial;
			}
		}
		if(_curPopupWindowTrans != null) {
			foreach(UILabel label in _curPopupWindowTrans.GetComponentsInChildren<UILabel>()) {
				if(label.font == FontContainer.runtime.numbers) {
					continue;
				}
				if(GlobalDataKeeper.language == "En" || GlobalDataKeeper.language == "Ru") {
					if(label.font != FontContainer.runtime.numbers) {
						label.font = FontContainer.runtime.vogue;
						continue;
					}
				}
					label.font = FontContainer.runtime.arial;
			}		
		}
		if(_curWindowTrans != null) {
			foreach(UILabel label in _curWindowTrans.GetComponentsInChildren<UILabel>()) {
				if(label.font == FontContainer.runtime.numbers) {
					continue;
				}
				if(GlobalDataKeeper.language == "En" || GlobalDataKeeper.language == "Ru") {
					if(label.font != FontContainer.runtime.numbers) {
						label.font = FontContainer.runtime.vogue;
						continue;
					}
				}
				label.font = FontContainer.runtime.arial;
			}
		}
	}
	
	
	/// <summary>
	/// Closes every layer without tweening, so all three objects are hidden at once.
	/// </summary>
	public void CloseAllWindows() {
		CloseMain();
		ClosePopup();
		CloseInfo();
	}
	
	/// <summary>
	/// Does nothing when no info window is shown. The logic object's Close runs after the object
	/// reference is cleared.
	/// </summary>
	public void CloseInfo(bool isTween = false) {
		if(_curInfoWindowTrans!=null) {
			if(isTween) {
				_currentObjectTween = _curInfoWindowTrans;
			}else {
				_curInfoWindowTrans.gameObject.SetActive(false);
				// Info windows from OpenInfo are created per opening, so closing one destroys its
				// object; the active set's windows, popups and main windows are only deactivated
				// and reused, and a tweened one is hidden by DestroyWindow.
				if(System.Array.IndexOf(curWindowsTrans, _curInfoWindowTrans) < 0) Destroy(_curInfoWindowTrans.gameObject);
			}
			_curInfoWindowTrans = null;
			_curInfoWindow.Close();
			_curInfoWindow = null;
		}
	}
	
	public void ClosePopup(bool isTween = false) {
		if(_curPopupWindowTrans!=null) {
			if(isTween) {
				_currentObjectTween = _curPopupWindowTrans;
			}else {
				_curPopupWindowTrans.gameObject.SetActive(false);
			}
			_curPopupWindowTrans = null;
			_curPopupWindow.Close();
			// The popup reference is cleared so the back key no longer targets a closed popup, as
			// the info reference is; the main reference stays set after closing.
			_curPopupWindow = null;
		}
	}
	
	/// <summary>
	/// Clearing _curWindowTrans marks the main layer empty, so a second call does nothing.
	/// </summary>
	public void CloseMain(bool isTween = false) {
		if(_curWindowTrans!=null) {
			
			if(isTween) {
				_currentObjectTween = _curWindowTrans;
			}else {
				_curWindowTrans.gameObject.SetActive(false);
			}
			_curWindowTrans = null;
			_curWindow.Close();
		}
	}
	
	/// <summary>
	/// Switches the active set to the main-menu windows. It closes all layers, destroys the
	/// level-menu instances, and builds one inactive copy of each main-menu prefab at this object's
	/// origin. The main window opens only in the menu scene outside editor mode.
	/// </summary>
	public void InitMainMenuWindows() {
		CloseAllWindows();
		for(int i = 0; i<windowMenuPrefabsCurrent.Length;i++) {
			if(windowMenuPrefabsCurrent[i]!=null) {
				Destroy(windowMenuPrefabsCurrent[i].gameObject);
			}
		}
		for(int i = 0; i<windowMainMenuPrefabs.Length;i++) {
			_currentObject = Instantiate( windowMainMenuPrefabs[i] ) as Transform;
			windowMainMenuPrefabsCurrent[i] = _currentObject;
			_currentObject.parent = transform;
			_currentObject.localPosition = Vector3.zero;
			_currentObject.localScale = Vector3.one;
			_currentObject.name = windowMainMenuPrefabs[i].name;
			_currentObject.gameObject.SetActive(false);
		}
		curWindowsTrans = windowMainMenuPrefabsCurrent;
		curWindows = windowsMainMenu;
		if(Application.loadedLevelName == "menu" && !GlobalDataKeeper.isEditorMode)
			OpenMenu(WindowType.Main, (int)MainMenuWindows.Main);
	}
	
	/// <summary>
	/// Switches the active set to the level-menu windows. It destroys the instances of all three
	/// sets, starts an asset unload, builds the level-menu copies, and opens level select in the
	/// menu scene outside editor mode.
	/// </summary>
	public void InitMenuWindows() {
		CloseAllWindows();
		for(int i = 0; i<windowMenuPrefabsCurrent.Length;i++) {
			if(windowMenuPrefabsCurrent[i]!=null) {
				Destroy(windowMenuPrefabsCurrent[i].gameObject);
			}
		}
		for(int i = 0; i<windowMainMenuPrefabsCurrent.Length;i++) {
			if(windowMainMenuPrefabsCurrent[i]!=null) {
				Destroy(windowMainMenuPrefabsCurrent[i].gameObject);
			}
		}
		for(int i = 0; i<windowGamePrefabsCurrent.Length;i++) {
			if(windowGamePrefabsCurrent[i]!=null) {
				Destroy(windowGamePrefabsCurrent[i].gameObject);
			}
		}
		Resources.UnloadUnusedAssets();
		for(int i = 0; i<windowMenuPrefabs.Length;i++) {
			_currentObject = Instantiate( windowMenuPrefabs[i] ) as Transform;
			windowMenuPrefabsCurrent[i] = _currentObject;
			_currentObject.parent = transform;
			_currentObject.localPosition = Vector3.zero;
			_currentObject.localScale = Vector3.one;
			_currentObject.name = windowMenuPrefabs[i].name;
			_currentObject.gameObject.SetActive(false);
		}
		curWindowsTrans = windowMenuPrefabsCurrent;
		curWindows = windowsMenu;
		if(Application.loadedLevelName == "menu" && !GlobalDataKeeper.isEditorMode)
			OpenMenu(WindowType.Main, (int)SelectMenuWindows.LevelSelect);
	}
	
	public void InitInfoWindows() {
	}
	
	/// <summary>
	/// Switches the active set to the game windows. It destroys the game and level-menu instances,
	/// builds fresh game copies and opens the game window. Start runs it in the game scene, and
	/// LoadLevel runs it after a level load's unload.
	/// </summary>
	public void InitGameWindows() {
		CloseAllWindows();
		for(int i = 0; i<windowGamePrefabsCurrent.Length;i++) {
			if(windowGamePrefabsCurrent[i]!=null) {
				Destroy(windowGamePrefabsCurrent[i].gameObject);
			}
		}
		for(int i = 0; i<windowMenuPrefabsCurrent.Length;i++) {
			if(windowMenuPrefabsCurrent[i]!=null) {
				Destroy(windowMenuPrefabsCurrent[i].gameObject);
			}
		}
		for(int i = 0; i<windowGamePrefabs.Length;i++) {
			_currentObject = Instantiate( windowGamePrefabs[i] ) as Transform;
			windowGamePrefabsCurrent[i] = _currentObject;
			_currentObject.parent = transform;
			_currentObject.localPosition = Vector3.zero;
			_currentObject.localScale = Vector3.one;
			_currentObject.name = windowGamePrefabs[i].name;
			_currentObject.gameObject.SetActive(false);
		}
		curWindowsTrans = windowGamePrefabsCurrent;
		curWindows = windowsGame;
		
		// The game window opens in the menu scene, or in a scene named game in any letter case.
		if(Application.loadedLevelName == "menu" || Application.loadedLevelName.ToLower() == "game") {
			OpenMenu(WindowType.Main, (int)GameWindows.Game);
		}
	}
	
	/// <summary>
	/// Builds the legacy set into windowPrefabsCurrent at matching indices and opens Main in the
	/// menu scene. Open depends on this having run.
	/// </summary>
	public void InitAllWindow() {
		for(int i = 0; i<windowPrefabs.Length;i++) {
			_currentObject = Instantiate( windowPrefabs[i] ) as Transform;
			windowPrefabsCurrent[i] = _currentObject;
			_currentObject.parent = transform;
			_currentObject.localPosition = Vector3.zero;
			_currentObject.localScale = Vector3.one;
			_currentObject.name = windowPrefabs[i].name;
			_currentObject.gameObject.SetActive(false);
		}
		
		if(Application.loadedLevelName == "menu") {
			Open(MenuWindows.Main);
		}
	}
	
	/// <summary>
	/// Destroys each legacy instance, so every entry must have been filled by InitAllWindow, then
	/// starts an unload of unreferenced assets.
	/// </summary>
	public void ClearMenu() {
		for(int i = 0; i<windowPrefabsCurrent.Length; i++){
			Destroy(windowPrefabsCurrent[i].gameObject);
		}
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Opens a game overlay only while the legacy current window is Game. Each opening destroys the
	/// previous copy and instantiates a fresh one from gamemenuPrefabs at the enum's index, at z
	/// -1. Off restores time scale 1.
	/// </summary>
	public void OpenGameWindow(GameMenuWindows nextName) {
		//check conditions for not to open window
		if(_currentName != MenuWindows.Game){
			return;
		}
		if(_secondName == nextName)
			return;
		
		//Detroy Current window
		if(_second != null) {
			Destroy( _secondObject.gameObject );
			_second.Close();
		}
		
		//Set Current based on opened window type
		_secondName = nextName;
		
		if(_secondName == GameMenuWindows.Off) {
			_second = null;
			Time.timeScale = 1.0f;
			return;
		}
		
		//Open Window by chosen type
		int i = (int)_secondName;
		
		_secondObject = Instantiate( gamemenuPrefabs[i] ) as Transform;
		_secondObject.parent = transform;
		_secondObject.localPosition = new Vector3(0.0f,0.0f,-1.0f);
		_secondObject.localScale = Vector3.one;
		_secondObject.name = _secondName.ToString();
		_second = _windowsGame[i];
		_second.Open();
	}
	
	/// <summary>
	/// Same pattern for editor windows, with no check on the current window. Instances are named
	/// after the enum value plus "Window", at this object's origin.
	/// </summary>
	public void OpenEditorWindow(EditorMenuWindow nextName) {
		//check conditions for not to open window
		
		if(_editorName == nextName)
			return;
		
		//Detroy Current window
		if(_editor != null) {
			Destroy( _editorObject.gameObject );
			// Leaving an editor window destroys every BaseEnemy object found in the scene.
			Object[] objs = FindObjectsOfType(typeof(BaseEnemy));
			if(objs.Length>0) {
				foreach(Object o in objs) {
					Destroy(((BaseEnemy)o).gameObject);
				}
			}
			_editor.Close();
		}
		
		//Set Current based on opened window type
		_editorName = nextName;
		
		if(_editorName == EditorMenuWindow.Off) {
			_editor = null;
			return;
		}
		
		//Open Window by chosen type
		int i = (int)_editorName;
		
		_editorObject = Instantiate( editorPrefabs[i] ) as Transform;
		_editorObject.parent = transform;
		_editorObject.localPosition = Vector3.zero;
		_editorObject.localScale = Vector3.one;
		_editorObject.name = _editorName.ToString()+"Window";
		_editor = _windowsEditor[i];
		_editor.Open();
	}
	
	/// <summary>
	/// Closes all layers and places a comics copy under this object at z -1. No reference to the
	/// copy is kept here.
	/// </summary>
	public void LaunchComics() {
		CloseAllWindows();
		Transform comic = Instantiate(comics) as Transform;
		comic.parent = transform;
		comic.localPosition = new Vector3(0.0f,0.0f,-1.0f);
		comic.localScale = Vector3.one;
	}
	
	public MenuWindows previous{ 
		get{return _previousName;}
	}
	public Transform currentObject {
		get {
			return _curWindowTrans;
		}
	}
	/// <summary>
	/// secondObject and popupObject both return the popup layer of the OpenMenu path, not the
	/// legacy overlay.
	/// </summary>
	public Transform secondObject {
		get {
			return _curPopupWindowTrans;
		}
	}
	public Transform popupObject {
		get {
			return _curPopupWindowTrans;
		}
	}
	public Transform infoObject {
		get {
			return _curInfoWindowTrans;
		}
	}
	public Transform editorObject {
		get {
			return _editorObject;
		}
	}
	
	/// <summary>
	/// Data is saved on quit, and also whenever the app is paused.
	/// </summary>
	void OnApplicationQuit() {
		GlobalDataKeeper.Save();
	}
	
	/// <summary>
	/// When the app is paused during a game, the pause popup opens as it does for Escape. Data is
	/// saved whether in a game or not. Resuming does nothing here.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if(pause) {
			if(isInGame) {
				DragController.runtime.TargetNull(true);
				OpenMenu(WindowType.Popup,(int)GameWindows.Pause);
			}
			GlobalDataKeeper.Save();
		}
	}
	
	/// <summary>
	/// The parent must carry a Camera. Depth clears only the depth buffer, so earlier cameras'
	/// images stay; Skybox clears to the skybox.
	/// </summary>
	public void ChangeCameraClearFlags(bool isDepthOnly) {
		if(isDepthOnly) {
			transform.parent.camera.clearFlags = CameraClearFlags.Depth;
		}else {
			transform.parent.camera.clearFlags = CameraClearFlags.Skybox;
		}
	}
	/// <summary>
	/// Hides the window left visible by the last tweened close. The object is only deactivated, not
	/// destroyed.
	/// </summary>
	public void DestroyWindow() {
		_currentObjectTween.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Starts an unload of unreferenced assets without waiting for it to finish.
	/// </summary>
	void ClearMemory() {
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// Called from Update once the unload started for a level load is done.
	/// </summary>
	void LoadLevel() {
		InitGameWindows();
	}
	
	/// <summary>
	/// Random.Range with integers excludes the upper bound, so the track is idle_1 to idle_4; for
	/// example, a roll of 3 plays idle_3.
	/// </summary>
	public void PlayIdleMusic() {
		int idleIndex  = Random.Range(1,5);
		SoundController.MusicPlay("idle_"+idleIndex.ToString(),false);
	}
}
