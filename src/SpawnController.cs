/*
 * Runs a level's enemy schedule: Update plays the waves in order, one pack at a time, and Spawn
 * places each pack's mobs through Add. Add reuses objects from the _cache pool before loading a
 * prefab. Start totals every mob in the level and picks, by spawn ordinal, which mobs carry gold
 * or a super-weapon drop. Mobs report back through Remove, which pools the object, and through
 * DecreaseQuantity, which can finish off the last few mobs and schedules EndGame once spawning has
 * stopped. Star pickups and damage labels are also created here, with their position clamped
 * inside the screen. Events announce game over, mob death and star collection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnController : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the most recently awakened instance, and other classes reach the
    /// controller through it.
    /// </summary>
    public static SpawnController runtime;
    /// <summary>
    /// While true, Update advances the wave and pack schedule. It is cleared after the last pack of
    /// the last wave and by Restart. DecreaseQuantity schedules the level end only once it is
    /// false.
    /// </summary>
    public bool isSpawn;

    /// <summary>
    /// Add increments this for every mob, including resurrected ones, and DecreaseQuantity
    /// decrements it.
    /// </summary>
    public int quantityActive;

    /// <summary>
    /// Seconds Update must exceed before the next step. For the first pack of a wave it is the wave
    /// delay plus the pack delay.
    /// </summary>
    private float _delay;
    /// <summary>
    /// Time accumulated while isSpawn is set. It is reset to 0 after each pack spawns and on each
    /// wave change.
    /// </summary>
    private float _delayCounter;

    private int _waveIndex;
    /// <summary>
    /// When this equals the current wave's pack count, every pack of that wave has spawned.
    /// </summary>
    private int _packIndex;

    private int maxSWPerWave = 3;
    private int minSWDeltaPack = 4;

    private float deltaZ;

    /// <summary>
    /// Live enemies. Add appends to it and Remove takes entries out. A wave only advances once this
    /// list is empty.
    /// </summary>
    public List<BaseEnemy> mobs;

    public List<GameObject> stars;
    public List<GameObject> damages;
    public List<GameObject> superWeapons;
    public List<GameObject> bullets;
    public List<GameObject> effects;

    public GameObject towerColliderLeft;
    public GameObject towerColliderRight;
    public GameObject towerColliderCenter;

    /// <summary>
    /// Pool of inactive objects, keyed by GameObject name: mob type names, "Star", "SuperWeapon"
    /// and "Damage". Entries are taken from index 0, and Remove appends to the end.
    /// </summary>
    public Dictionary<string, List<GameObject>> _cache = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Integer values of the SuperWeapons enum unlocked for this level, filled in Start. Pooled
    /// super-weapon stars draw their type from this list.
    /// </summary>
    private List<int> swAvailable;
    private Delay _endDelay;

    public delegate void GameOverEventHandler();
    public event GameOverEventHandler event_gameOver;

    public delegate void MobDieEventDelegate( bool isSuicide );
    public event MobDieEventDelegate event_mobDie;

    /// <summary>
    /// RemoveStar only hides and destroys the star when the handler returns true. With several
    /// subscribers, the multicast call yields the last handler's result.
    /// </summary>
    public delegate bool StarCollectDelegate( GameObject go );
    public event StarCollectDelegate event_starCollect;

    [System.Serializable]
    public class Pack
    {
        public MobDirection direction;
        /// <summary>
        /// Seconds to wait after the previous pack spawns. For a wave's first pack, the wave delay
        /// is added on top.
        /// </summary>
        public float delay;
        public Mob type;
        public int quantity;
    }

    [System.Serializable]
    public class Wave
    {
        /// <summary>
        /// Chooses which tower collider Update activates, and which way the camera and princess
        /// face for this wave.
        /// </summary>
        public CameraDirection direction;
        public float delay;

        public List<Pack> packs = new List<Pack>();
    }

    public List<Wave> waves = new List<Wave>();

    [System.Serializable]
    public class LevelSW
    {
        public string swName;
        public int count;

        public LevelSW()
        {
            
        }

        public LevelSW( string name )
        {
            swName = name;
            count = 0;
        }
            
    }

    /// <summary>
    /// Start replaces this with info.levelSW itself, not a copy, so the count decrements in AddStar
    /// change that list too.
    /// </summary>
    public List<LevelSW> levelSW;

    private void Awake()
    {
        // Spawn sets timeScale to 0 for tutorial windows, so a freshly loaded scene starts running
        // again here.
        Time.timeScale = 1;
        runtime = this;
    }

    private int curSWInWave = 0;
    private int curSWDeltaPack = 0;

    /// <summary>
    /// Sum of every pack's quantity across all waves. Start accumulates it with += and never resets
    /// it.
    /// </summary>
    public int mobQuantityAll = 0;

    /// <summary>
    /// Spawn ordinals (values of curMobNum) whose mob is flagged isGold.
    /// </summary>
    private List<int> goldMobNum = new List<int>();
    /// <summary>
    /// Spawn ordinals whose mob is flagged isSW. This list never shares a value with goldMobNum,
    /// because Start redraws any colliding pick.
    /// </summary>
    private List<int> swMobNum = new List<int>();


    public int goldCount = 1;

    public LevelInfo info;

    /// <summary>
    /// Makes EndGame one-shot, since DecreaseQuantity can schedule it more than once.
    /// </summary>
    private bool isEnded = false;

    private void Start()
    {
        isEnded = false;

        if ( waves.Count != 0 )
        {
            stars = new List<GameObject>();
            damages = new List<GameObject>();

            mobs = new List<BaseEnemy>();

            // For example, a wave delay of 3 and a first-pack delay of 2 make the first pack spawn
            // once the counter exceeds 5 seconds. _waveIndex is whatever LevelStart set before
            // Start, and that wave needs at least one pack.
            _delay = waves[_waveIndex].delay + waves[_waveIndex].packs[_packIndex].delay;
            CameraController.runtime.Direction = waves[_waveIndex].direction;
            // Casts the camera enum to the princess enum, so both must share numeric values.
            BasePrincess.runtime.Direction = ( BasePrincess.PrincessDirection ) CameraController.runtime.Direction;
        }


        swAvailable = new List<int>();

        for ( int i = 0; i < Common.swAvailableAfter.Count; i++ )
        {
            // In normal play a weapon unlocks against openLevel, and in editor mode against
            // currentLevel. Casting i to SuperWeapons assumes the dictionary keys run 0 to
            // Count-1.
            if ( !GlobalDataKeeper.isEditorMode && Common.swAvailableAfter[ ( SuperWeapons ) i ] <= GlobalDataKeeper.openLevel )
            {
                swAvailable.Add( i );
            }
            else if ( GlobalDataKeeper.isEditorMode && Common.swAvailableAfter[ ( SuperWeapons ) i ] <= GlobalDataKeeper.currentLevel )
            {
                swAvailable.Add( i );
            }
        }

        // These values from info override anything set in the inspector.
        goldCount = info.goldCount;
        levelSW = info.levelSW;

        // считаем общее кол-во мобов на локации
        for ( int i = 0; i < waves.Count; i++ )
        {
            for ( int j = 0; j < waves[ i ].packs.Count; j++ )
            {
                mobQuantityAll += waves[ i ].packs[ j ].quantity;
            }
        }

        // разбиваем их на равные группы по кол-ву монет
        // и выбираем случайный моб для монет в каждой группе
        int deltaMobQuantity = 0;
        if ( goldCount != 0 )
        {
            // Integer division makes equal slices, and one gold ordinal is drawn from each slice
            // (the upper bound is exclusive). With 23 mobs and 5 gold, the slices are [0,4)
            // through [16,20), so ordinals 20 to 22 never get gold. If goldCount exceeds the mob
            // total, the width is 0 and every pick is 0.
            deltaMobQuantity = mobQuantityAll / goldCount;

            for ( int i = 0; i < goldCount; i++ )
            {
                int randGoldMob = UnityEngine.Random.Range( i * deltaMobQuantity, ( i + 1 ) * deltaMobQuantity );

                goldMobNum.Add( randGoldMob );
            }
        }

        for ( int i = 0; i < levelSW.Count; i++ )
        {
            // swCount is also decremented later, each time AddStar awards a super-weapon type.
            swCount += levelSW[ i ].count;
        }

        // и суперзащиты аналогично
        if ( swCount != 0 )
        {
            // Super-weapon ordinals are sliced the same way, but a pick that lands on a gold
            // ordinal is redrawn. After 31 redraws the pick is abandoned, so fewer mobs than
            // swCount may carry a super-weapon.
            deltaMobQuantity = mobQuantityAll / swCount;

            for ( int i = 0; i < swCount; i++ )
            {
                int randMob = UnityEngine.Random.Range( i * deltaMobQuantity, ( i + 1 ) * deltaMobQuantity );

                int maxRandCnt = 30;
                bool isFind = true;

                while ( goldMobNum.Contains( randMob ) )
                {
                    randMob = UnityEngine.Random.Range( i * deltaMobQuantity, ( i + 1 ) * deltaMobQuantity );

                    maxRandCnt--;
                    if ( maxRandCnt < 0 )
                    {
                        isFind = false;
                        break;
                    }
                }

                if ( isFind )
                {
                    swMobNum.Add( randMob );

                } // if
            }
        }


        WindowGame.runtime.InitMobLabel();
    }


    private void Update()
    {
        if ( isSpawn )
        {
            // The comparison is strict, and the counter only grows while isSpawn is set.
            if ( _delayCounter > _delay ) // дождаться заполнения дел. на _delay секунд для спавна нового моба
            {
                _delay = 0; // нужно для правильного отсчёта паузы перед спавном НОВОГО МОБА, 
                            // а не перед спавном пака мобов к текущему кол-ву

                if ( _packIndex == 0 )
                {
                    // While a wave's first pack is pending, the two colliders off the wave's
                    // direction get side names and are disabled. The one in the wave's direction
                    // is named "Collider" and enabled. This runs every frame until that pack
                    // spawns.
                    towerColliderLeft.name = "ColliderLeft";
                    towerColliderRight.name = "ColliderRight";
                    towerColliderCenter.name = "ColliderCenter";

                    towerColliderCenter.SetActive( false );
                    towerColliderRight.SetActive( false );
                    towerColliderLeft.SetActive( false );

                    switch ( waves[ _waveIndex ].direction )
                    {
                        case CameraDirection.Center:
                            towerColliderCenter.name = "Collider";
                            towerColliderCenter.SetActive( true );
                            break;

                        case CameraDirection.Left:
                            towerColliderLeft.name = "Collider";
                            towerColliderLeft.SetActive( true );
                            break;

                        case CameraDirection.Right:
                            towerColliderRight.name = "Collider";
                            towerColliderRight.SetActive( true );
                            break;
                    }
                }

                // проверка:
                // если есть текущий пак
                if ( _waveIndex < waves.Count && _packIndex < waves[ _waveIndex ].packs.Count )
                {
                    // Spawning waits for the camera to arrive. Spawn reads the current indexes, so
                    // _packIndex must only be incremented after the call.
                    if ( CameraController.runtime.isCameToNextPoint )
                    {
                        BasePrincess.runtime.OpenMenu();
                        Spawn();
                        _delayCounter = 0;
                        _packIndex++;

                        curSWDeltaPack++;

                        // After the last pack the delay becomes 0, so the next frame goes straight
                        // to the wave-change branch. That branch waits until every mob is gone.
                        _delay = _packIndex == waves[ _waveIndex ].packs.Count ? 0 : waves[ _waveIndex ].packs[ _packIndex ].delay;
                    } // if

                } // if
                  // иначе
                else if ( _waveIndex < waves.Count - 1 )
                {
                    // A wave advances only when the active count is at most 0 and the mobs list is
                    // empty.
                    if ( quantityActive <= 0 && mobs.Count == 0 )
                    {
                        CameraController.runtime.Direction = waves[ _waveIndex ].direction;

                        _delayCounter = 0;
                        _packIndex = 0;

                        _waveIndex++;

                        curSWInWave = 0;

                        // The next wave must have at least one pack, or this index throws.
                        _delay = waves[ _waveIndex ].delay + waves[ _waveIndex ].packs[ _packIndex ].delay;
                        CameraController.runtime.Direction = waves[ _waveIndex ].direction;
                        BasePrincess.runtime.Direction = ( BasePrincess.PrincessDirection ) CameraController.runtime.Direction;
                    }
                    else // ждём до убийства всех монстров
                    {
                        _delayCounter += Time.deltaTime;
                        // The early return skips the increment at the end of Update, so the
                        // counter does not grow twice in one frame.
                        return;
                    } // if
                }
                else
                {
                    // чтобы при победе принцесса не продолжала идти !

                    if ( _waveIndex < waves.Count - 1 )
                    {
                        CameraController.runtime.Direction = waves[ _waveIndex ].direction;
                    }

                    // Once this is false, DecreaseQuantity can schedule EndGame when the last mob
                    // is counted down.
                    isSpawn = false;
                } // if

            } // if (_delayCounter > _delay...

            // увеличиваем счётчик на время кадра
            // от кадра к кадру
            _delayCounter += Time.deltaTime;

        } // if (isSpawn)
    }

    /// <summary>
    /// Start reads _waveIndex for the first delay and direction, so a start index only affects
    /// those if it is set before Start runs.
    /// </summary>
    public void LevelStart( int index = 0 )
    {
        _waveIndex = index;
        _packIndex = 0;
    }

    private void Spawn()
    {
        // The first pack of level 1 pauses the game and opens the tutorial window while progress
        // is at DamageZombies.
        if ( GlobalDataKeeper.currentLevel == 1 && _waveIndex == 0 && _packIndex == 0 && GlobalDataKeeper.TutorialProgress == Tutorial.TutorialProgress.DamageZombies )
        {
            Time.timeScale = 0;
            MenuController.runtime.OpenInfo( InfoWindows.TutorialGame, false );
        }

        // On level 1, the pack at index weaponTutorialPack of the first wave enables the weapon.
        // It also opens the weapon tutorial while progress is at WeaponUsing.
        if ( GlobalDataKeeper.currentLevel == 1 && _waveIndex == 0 && _packIndex == weaponTutorialPack )
        {
            WindowGame.EnableWeapon();
            if ( GlobalDataKeeper.TutorialProgress == Tutorial.TutorialProgress.WeaponUsing )
            {
                Time.timeScale = 0;
                MenuController.runtime.OpenInfo( InfoWindows.TutorialGame, false );
            }
        }

        // спавн пакета мобов
        string type = waves[ _waveIndex ].packs[ _packIndex ].type.ToString(); // с текущим мобом
        int quantity = waves[ _waveIndex ].packs[ _packIndex ].quantity; // кол-во спавнимых
        // The spawn point is the GameObject named after the pack's direction. Find returns null
        // when no active object has that name, and .transform then throws.
        Transform start = GameObject.Find( waves[ _waveIndex ].packs[ _packIndex ].direction.ToString() ).transform; // точка спавна

        List<int> positions = new List<int>();
        // A pack can use five lateral slots, and each slot is taken once before any is reused.
        for ( int i = 0; i < 5; i++ )
        {
            positions.Add( i );
        }

        for ( int i = 0; i < quantity; i++ )
        {
            if ( isSpawnMob )
            {
                // With quantity 7, slots 0 to 4 are each used once in random order, then two come
                // from a refilled set.
                if ( positions.Count == 0 ) for ( int j = 0; j < 5; j++ ) positions.Add( j );
                int slot = positions[ UnityEngine.Random.Range( 0, positions.Count ) ];


                // Add receives the slot as mobNumber and turns it into a depth offset.
                Add( type, start, slot, waves[ _waveIndex ].packs[ _packIndex ].direction );

                positions.Remove( slot );
            }

        } // for
    }

    int weaponTutorialPack = 5;
    bool isSpawnMob = true;

    bool flag;

    int swCount = 0;

    public void Next()
    {
        Transform start = GameObject.Find( flag ? MobDirection.Left.ToString() : MobDirection.Right.ToString() ).transform;
    }

    /// <summary>
    /// Places one mob at a position derived from start. It takes the first pooled object of mobName
    /// or instantiates Prefabs/Mobs/mobName, then flags it gold or super-weapon if curMobNum was
    /// picked in Start. curMobNum increments on every call, so resurrected mobs use up ordinals as
    /// well.
    /// </summary>
    public void Add( string mobName, Transform start, int mobNumber, MobDirection direction, bool isResurrect = false )
    {
        quantityActive++;

        GameObject mob;

        Vector3 position = start.position;
        // This y only applies at instantiation and is overwritten below with the top of downWall.
        position.y = -10;

        float depthOffset = UnityEngine.Random.Range( 20f, 23f );

        if ( !isResurrect )
        {
            // Left pushes the spawn 20 to 29 units toward -x, and Right toward +x. Resurrected
            // mobs keep the given x.
            if ( direction == MobDirection.Left )
            {
                position.x -= UnityEngine.Random.Range( 20, 30 );
            }
            else
            {
                position.x += UnityEngine.Random.Range( 20, 30 );
            }
        }

        // Slot 0 gives z from -23 to -20. Slot 4 gives 17.2–19.2 minus 20–23, which is -5.8 to
        // -0.8.
        position.z = mobNumber * UnityEngine.Random.Range( 4.30f, 4.80f ) - depthOffset;

        if ( !_cache.ContainsKey( mobName ) || _cache[ mobName ].Count == 0 )
        {
            mob = Instantiate( Resources.Load( "Prefabs/Mobs/" + mobName ), position, start.rotation ) as GameObject;

            // The top face of downWall: its centre y plus half its local y scale.
            position.y = BorderChange.runtime.downWall.position.y + BorderChange.runtime.downWall.transform.localScale.y / 2;
            mob.transform.position = position;

            // Renaming drops Unity's "(Clone)" suffix, so Remove pools the object under the same
            // key this method looks up.
            mob.name = mobName;
            mobs.Add( mob.GetComponent<BaseEnemy>() );

            mob.GetComponent<BaseEnemy>().direction = direction;
            mob.GetComponent<BaseEnemy>().isResurrected = isResurrect;

            if ( goldMobNum.Contains( curMobNum ) )
            {
                mob.GetComponent<BaseEnemy>().isGold = true;
            }
            if ( swMobNum.Contains( curMobNum ) )
            {
                mob.GetComponent<BaseEnemy>().isSW = true;
            }
            curMobNum++;
        }
        else
        {
            // Reused objects get their rotation reset and Init called, which newly instantiated
            // ones skip.
            mob = _cache[ mobName ][ 0 ];
            _cache[ mobName ].RemoveAt( 0 );

            position.y = BorderChange.runtime.downWall.position.y + BorderChange.runtime.downWall.transform.localScale.y / 2;
            mob.transform.position = position;
            mob.transform.rotation = start.rotation;

            mob.SetActive( true );
            mob.GetComponent<BaseEnemy>().Init();
            mob.GetComponent<BaseEnemy>().direction = direction;
            mobs.Add( mob.GetComponent<BaseEnemy>() );
            mob.GetComponent<BaseEnemy>().isResurrected = isResurrect;

            // Pooled objects keep the flags from their earlier life, so both true and false are
            // written here.
            if ( goldMobNum.Contains( curMobNum ) )
            {
                mob.GetComponent<BaseEnemy>().isGold = true;
            }
            else
            {
                mob.GetComponent<BaseEnemy>().isGold = false;
            }

            // необходимо для пула !
            if ( swMobNum.Contains( curMobNum ) )
            {
                mob.GetComponent<BaseEnemy>().isSW = true;
            }
            else
            {
                mob.GetComponent<BaseEnemy>().isSW = false;
            }

            curMobNum++;
        }
    }

    /// <summary>
    /// Places a floating damage label with its x clamped inside the screen. A new object is built
    /// only when the "Damage" pool is empty; it tweens upward and is destroyed after 1 second. A
    /// damage of 0 hides the text.
    /// </summary>
    public void AddDamageLabel( Vector3 position, float damage )
    {
        Vector3 pos = position;
        GameObject dmg;


        Vector3 screenPos = CameraController.runtime.camera.WorldToScreenPoint( pos );
        Vector3 edgeWorldPos = CameraController.runtime.camera.ScreenToWorldPoint( new Vector3( 0, 0, pos.z ) );
        edgeWorldPos = edgeWorldPos + new Vector3( 4, 0, -2 );
        Vector3 edgeScreenPos = CameraController.runtime.camera.WorldToScreenPoint( edgeWorldPos );
        // Half of this width is the margin kept from each screen edge. It is measured from a point
        // 4 world units right of the bottom-left screen corner at the label's depth.
        float width = edgeScreenPos.x + Screen.width / 2;

        // Clamps x to the range [width/2, Screen.width - width/2].
        if ( screenPos.x < ( width ) / 2 )
        {
            screenPos.x = ( width ) / 2;
        }
        if ( screenPos.x + ( width ) / 2 > Screen.width )
        {
            screenPos.x = Screen.width - ( width ) / 2;
        }

        pos = CameraController.runtime.camera.ScreenToWorldPoint( screenPos );


        if ( !_cache.ContainsKey( "Damage" ) || _cache[ "Damage" ].Count == 0 )
        {
            dmg = Instantiate( Resources.Load( "Prefabs/Items/Damage" ) ) as GameObject;
            dmg.transform.position = pos;
            dmg.name = "Damage";

            dmg.GetComponent<TweenPosition>().from = new Vector3( pos.x, pos.y, pos.z );
            // The horizontal drift is 2 × (half width − x) / half width. That is +2 at the left
            // edge, 0 at the centre and −2 at the right edge. The label rises to y 20.
            dmg.GetComponent<TweenPosition>().to = new Vector3( pos.x + 2 * ( ( ( Screen.width / 2 ) - CameraController.runtime.camera.WorldToScreenPoint( pos ).x ) / ( Screen.width / 2 ) ), 20, pos.z );

            if ( damage == 0 )
            {
                dmg.GetComponentInChildren<UILabel>().gameObject.SetActive( false );
            }
            else
            {
                dmg.GetComponentInChildren<UILabel>().text = "-" + damage;
            }

            Destroy( dmg, 1f );
        }
    }

    public void AddStar( Vector3 position, bool isSW = false )
    {
        // The integer Range excludes its maximum, so the x and y offsets are whole numbers from -4
        // to 3.
        Vector3 pos = position + new Vector3( UnityEngine.Random.Range( -4, 4 ), UnityEngine.Random.Range( -4, 4 ), 0 );
        float time = UnityEngine.Random.Range( 0, 1f );
        string starType = string.Empty;

        if ( isSW )
        {
            starType = "SuperWeapon";
        }
        else
        {
            starType = "Star";
        }

        GameObject star;


        Vector3 screenPos = CameraController.runtime.camera.WorldToScreenPoint( pos );

        Vector3 edgeWorldPos = CameraController.runtime.camera.ScreenToWorldPoint( new Vector3( 0, 0, pos.z ) );
        // A super-weapon star measures its margin 1 unit nearer in z than a plain star does.
        edgeWorldPos = edgeWorldPos + new Vector3( 4, 0, starType == "Star" ? 0 : -1 );

        Vector3 edgeScreenPos = CameraController.runtime.camera.WorldToScreenPoint( edgeWorldPos );
        float width = edgeScreenPos.x + Screen.width / 2;


        if ( screenPos.x < ( width ) / 2 )
        {
            screenPos.x = ( width ) / 2;
        }
        if ( screenPos.x + ( width ) / 2 > Screen.width )
        {
            screenPos.x = Screen.width - ( width ) / 2;
        }

        pos = CameraController.runtime.camera.ScreenToWorldPoint( screenPos );


        if ( !_cache.ContainsKey( starType ) || _cache[ starType ].Count == 0 )
        {
            star = Instantiate( Resources.Load( "Prefabs/Items/" + starType ) ) as GameObject;
            star.transform.position = pos;
            star.name = starType;
            star.GetComponent<TweenPosition>().from = new Vector3( pos.x, pos.y, pos.z );
            // New stars rise to y 32, while pooled ones rise 30 above their start.
            star.GetComponent<TweenPosition>().to = new Vector3( pos.x + 2 * ( ( ( Screen.width / 2 ) - CameraController.runtime.camera.WorldToScreenPoint( pos ).x ) / ( Screen.width / 2 ) ), 32, pos.z );

            if ( star.name == "Star" )
            {
                star.GetComponent<Star>().rotationSpeed = UnityEngine.Random.Range( 1f, 3f );
            }

            if ( star.name == "SuperWeapon" )
            {
                int curCnt = 0;
                // Walks the level's super-weapon types in order and counts those with stock in
                // curCnt. A type is taken on a coin flip, or if it has more than one left, or if
                // curCnt reaches swCount. With counts [1,0,1] and swCount 2, index 0 wins half the
                // time; otherwise index 2 is taken. If no type is taken, swType keeps the prefab's
                // value.
                for ( int i = 0; i < levelSW.Count; i++ )
                {
                    if ( levelSW[ i ].count > 0 )
                    {
                        curCnt++;

                        int rand = UnityEngine.Random.Range( 0, 2 );

                        if ( rand == 1 || levelSW[ i ].count > 1 || curCnt == swCount )
                        {
                            star.GetComponent<Star>().swType = ( SuperWeapons ) i;

                            star.GetComponent<Star>().picture.spriteName = star.GetComponent<Star>().swType.ToString();

                            levelSW[ i ].count--;
                            swCount--;
                            break;

                        } // if

                    } // if

                } // for

            } // if

            stars.Add( star );


            // A star starting below y -5, after clamping, is destroyed at once.
            if ( star.GetComponent<TweenPosition>().from.y < -5 )
            {
                Destroy( star );
                stars.Remove( star );
            }
        }
        else
        {
            star = _cache[ starType ][ 0 ];
            _cache[ starType ].RemoveAt( 0 );
            star.transform.position = pos;
            star.name = starType;
            star.SetActive( true );

            star.GetComponent<TweenPosition>().from = new Vector3( pos.x, pos.y, pos.z );
            star.GetComponent<TweenPosition>().to = new Vector3( pos.x + 2 * ( ( ( Screen.width / 2 ) - CameraController.runtime.camera.WorldToScreenPoint( pos ).x ) / ( Screen.width / 2 ) ), pos.y + 30, pos.z );

            star.GetComponent<TweenPosition>().enabled = true;

            if ( star.name == "Star" )
            {
                star.GetComponent<Star>().rotationSpeed = UnityEngine.Random.Range( 1f, 3f );
            }

            if ( star.name == "SuperWeapon" )
            {
                // Pooled super-weapon stars take a random unlocked type from swAvailable instead
                // of levelSW, and show it in PictureLabel rather than the sprite.
                star.GetComponent<Star>().swType = ( SuperWeapons ) swAvailable[ UnityEngine.Random.Range( 0, swAvailable.Count ) ];
                star.GetComponent<Star>().PictureLabel.text = star.GetComponent<Star>().swType.ToString();
            }

            stars.Add( star );


            if ( star.GetComponent<TweenPosition>().from.y < -5 )
            {
                Destroy( star );
                stars.Remove( star );
            }

        }
    }

    /// <summary>
    /// Asks event_starCollect whether to collect the star. Only a true result hides the star,
    /// removes it from stars and destroys it. With no subscriber the star stays.
    /// </summary>
    public void RemoveStar( GameObject star )
    {
        bool isHandMode = false;

        if ( event_starCollect != null )
        {
            isHandMode = event_starCollect( star );
        }


        if ( isHandMode )
        {
            star.SetActive( false );

            if ( !_cache.ContainsKey( star.name ) )
            {
                _cache.Add( star.name, new List<GameObject>() );
            }


            stars.Remove( star );
            Destroy( star );
        }
    }

    /// <summary>
    /// Hides the label, drops it from damages and destroys it.
    /// </summary>
    public void RemoveDamage( GameObject damage )
    {
        damage.SetActive( false );

        if ( !_cache.ContainsKey( damage.name ) )
        {
            _cache.Add( damage.name, new List<GameObject>() );
        }

        damages.Remove( damage );
        Destroy( damage );
    }

    public void MobDeath( bool isSuicide )
    {
        if ( event_mobDie != null )
        {
            event_mobDie( isSuicide );
        }
    }

    /// <summary>
    /// Ordinal of the next mob Add places, matched against goldMobNum and swMobNum. Restart resets
    /// it.
    /// </summary>
    int curMobNum = 0;

    /// <summary>
    /// Returns a mob to the pool: it leaves mobs, is parked at (1000,1000,1000), deactivated and
    /// appended to _cache under its name. The second removal covers a mob listed twice.
    /// quantityActive is left to DecreaseQuantity.
    /// </summary>
    public void Remove( GameObject mob )
    {
        mobs.Remove( mob.GetComponent<BaseEnemy>() );

        if ( mobs.Contains( mob.GetComponent<BaseEnemy>() ) )
        {
            mobs.Remove( mob.GetComponent<BaseEnemy>() );
        }

        mob.transform.position = Vector3.one * 1000;
        mob.SetActive( false );

        if ( !_cache.ContainsKey( mob.name ) )
        {
            _cache.Add( mob.name, new List<GameObject>() );
        }

        _cache[ mob.name ].Add( mob );
    }

    public void DecreaseQuantity()
    {
        quantityActive--;

        // Once the wave's last pack has spawned and at most two mobs are active, all remaining
        // mobs take 1000 damage. This is skipped for this call if any of them is currently
        // falling.
        if ( quantityActive <= 2 && _packIndex == waves[ _waveIndex ].packs.Count )
        {
            foreach ( BaseEnemy item in mobs )
            {
                if ( item.isTakeDamageFromFalling )
                {
                    return;
                }
            }

            // Iterates from the end so the loop stays valid if Damage removes entries from mobs.
            for ( int i = mobs.Count - 1; i >= 0; i-- )
            {
                mobs[i].Damage( 1000, true );
            }
        }

        if ( quantityActive <= 0 && !isSpawn )
        {
            // Unity's null check is false once this component is destroyed, so no Delay is added
            // then.
            if ( this != null )
            {
                _endDelay = gameObject.AddComponent<Delay>();
                // EndGame runs after 2 seconds if any stars remain, otherwise after 0.1 seconds.
                // Each call reaching here adds another Delay, which isEnded makes harmless.
                _endDelay.addOperation( stars.Count != 0 ? 2 : 0.1f, EndGame );
            }
        } // check for level ends
    }

    public void EndGame() // когда уровень завершён
    {
        if ( !isEnded )
        {
            isEnded = true;

            // Pooled objects are destroyed, but the _cache keys stay with empty lists.
            foreach ( var item in _cache.Values )
            {
                ClearList( item );
            }
            ClearList( stars );
            ClearList( damages );

            Time.timeScale = 1f;
            // Restores normal time before opening the Win popup, in case a tutorial left it
            // paused.
            MenuController.runtime.OpenMenu( WindowType.Popup, ( int ) GameWindows.Win );
        }
    }

    private void ClearList( List<GameObject> list )
    {
        foreach ( GameObject item in list )
        {
            Destroy( item );
        }
        list.Clear();
    }

    /// <summary>
    /// Raises event_gameOver, rewinds to the first pack of wave 0 with spawning stopped, and
    /// destroys pooled and tracked objects. Wave 0 needs at least one pack for the delay reset.
    /// </summary>
    public void Restart()
    {
        if ( event_gameOver != null )
        {
            event_gameOver();
        }

        _waveIndex = _packIndex = 0;
        curMobNum = 0;

        isSpawn = false;

        if ( _waveIndex < waves.Count ) //обновляем задержку (слепок), т.е. оставляем то значение делай, 
                                        //которое было при первоначальном запуске 
        {
            _delay = waves[ _waveIndex ].delay + waves[ _waveIndex ].packs[ _packIndex ].delay;
        }

        ClearLists();
    }


    /// <summary>
    /// Unlike EndGame, this also removes the pool keys and clears superWeapons, bullets and
    /// effects. damages is left as it is.
    /// </summary>
    public void ClearLists()
    {
        foreach ( var item in _cache.Values )
        {
            for ( int i = 0; i < item.Count; i++ )
            {
                Destroy( item[ i ] );
            }
        }
        _cache.Clear();

        foreach ( GameObject item in stars )
        {
            Destroy( item );
        }
        stars.Clear();

        foreach ( GameObject item in superWeapons )
        {
            Destroy( item );
        }
        superWeapons.Clear();

        foreach ( GameObject item in bullets )
        {
            Destroy( item );
        }
        bullets.Clear();

        foreach ( GameObject item in effects )
        {
            Destroy( item );
        }
        effects.Clear();
    }
}
