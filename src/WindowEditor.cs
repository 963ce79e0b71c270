/*
 * Handles two editor screens: the editor's main menu and an editor play session. The main menu
 * switches to the physics or level editor, or leaves editor mode and rebuilds the main menu. The
 * play session builds the game scene from prefabs, feeds the selected level's waves to the spawner
 * and starts at a chosen wave; WindowWave and WindowPack set the static level, wave and previous
 * fields before it opens. Tower life, star and mob events update its labels, and losing the tower
 * returns to the editor screen it came from.
 */
using UnityEngine;

public class WindowEditorMain : WindowMenu
{

    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "Physics_btn":
                controller.OpenEditorWindow(EditorMenuWindow.PhysicsWindow);
                break;
            case "Waves_btn":
                controller.OpenEditorWindow(EditorMenuWindow.Level);
                break;
            case "Back_btn":
                controller.OpenEditorWindow(EditorMenuWindow.Off);
                GlobalDataKeeper.isEditorMode = false;
                controller.InitMainMenuWindows();
                break;
        }
    }
}

public class WindowEditorGame : WindowGame
{
    public static EditorMenuWindow previous;
    public static int level;
    public static int wave;
    SuperWeaponController swController;
    public override void Open()
    {
        BaseButton.event_buttonClick += Click;

        // Prefabs load from Resources under "Prefabs/Items/", and each instance is named after its
        // path, which the checks below match on.
        _prefabObjects = new GameObject[_prefabNames.Length];
        for (int i = 0; i < _prefabNames.Length; i++)
        {
            // A name with a trailing space is corrected so both the load and the WaveController
            // check below match.
            if (_prefabNames[i] == "Levels/WaveController ")
                _prefabNames[i] = "Levels/WaveController";

            _prefabObjects[i] = Object.Instantiate(Resources.Load("Prefabs/Items/" + _prefabNames[i])) as GameObject;
            _prefabObjects[i].name = _prefabNames[i];

            //	Раздаем данные	
            if (_prefabNames[i] == "Levels/WaveController")
            {
                _prefabObjects[i].GetComponent<SpawnController>().waves = GlobalDataKeeper.levels[level].waves;
                // The spawner created here becomes the shared instance used by the lines below and
                // by bullets.
                SpawnController.runtime = _prefabObjects[i].GetComponent<SpawnController>();
            }
            if (_prefabNames[i] == "Controllers/SWController")
                swController = _prefabObjects[i].GetComponent<SuperWeaponController>();
        }
        SpawnController.runtime.towerColliderLeft = GameObject.Find("ColliderLeft");
        SpawnController.runtime.towerColliderRight = GameObject.Find("ColliderRight");
        SpawnController.runtime.towerColliderCenter = GameObject.Find("ColliderCenter");
        // Depends on prefab order: the second entry in _prefabNames must carry the tower's Life
        // component.
        _towerLife = _prefabObjects[1].GetComponent<Life>();
        _towerLife.event_change += ChangeHP;
        SpawnController.runtime.event_starCollect += ChangeStar;
        SpawnController.runtime.event_mobDie += ChangeMob;
        _starsCount = controller.editorObject.FindChild("Menu").FindChild("Labels").FindChild("Stars").FindChild("HP").GetComponent<UILabel>();
        _mobsCount = controller.editorObject.FindChild("Menu").FindChild("Labels").FindChild("Mobs").FindChild("HP").GetComponent<UILabel>();
        _score = controller.editorObject.FindChild("Menu").FindChild("Labels").FindChild("Score").FindChild("HP").GetComponent<UILabel>();

        //	Запускаем волну
        SpawnController.runtime.LevelStart(wave);
        SpawnController.runtime.isSpawn = true;
    }

    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "Editor_btn":
                controller.OpenEditorWindow(previous);
                break;
            case "WeaponBtn_1":
                swController.LaunchSW(SuperWeapons.Cobble);
                break;
            case "WeaponBtn_2":
                HiResScreenShots.runtime.TakeHiResShot();
                break;
        }
    }
    public override void Close()
    {
        base.Close();
        controller.Open(MenuWindows.Off, false, false);
    }

    protected override void ChangeHP()
    {
        if (!_towerLife.isLife)
        {
            controller.OpenEditorWindow(previous);
        }
    }

    protected bool ChangeStar(GameObject star)
    {
        // The label holds the running star count; e.g. "4" becomes 5 stars and a score of 500.
        int count = int.Parse(_starsCount.text);
        count += 1;
        _score.text = (count * 100).ToString();
        _starsCount.text = count.ToString();

        return true;
    }

    protected override void ChangeMob(bool isSuicide)
    {
        int count = int.Parse(_mobsCount.text);
        _mobsCount.text = (count += 1).ToString();
    }
}
