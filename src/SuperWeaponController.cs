using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

//Контроллер, отвечающий за высылку суперскилов и просчет, куда необходимо высылать
public class SuperWeaponController : MonoBehaviour {

    //Ссылка на объект
    public static SuperWeaponController runtime;
    //Координаты высылаемого скилла
    public Vector3 targetCoords;
    //Цель, куда высылается скилл
    public BaseEnemy target;
    //Дистанция, необходимая для расчета высылки скиллов
    private float distance;
    //Свойства, отвечающие за статус высылки скиллов
    private bool isUpdatePassed, isLaunched;
    //Тип высылаемого способности
    private SuperWeapons weaponType;
    //Расстановка значений позиционирования выброса скиллов
    private float swY;
    /// <summary>
    /// The depth range that wall and mine z is drawn from.
    /// </summary>
    private float swZMin, swZMax;
    //Облако замедления
    private GameObject slow;
    //Направление сил
    private Airstrike.Direction direction;
    //Массив кулдаунов способностей
    private float[] swDelays;
    //Скорость кулдауна
    public float baseDelay = 20f;
    /// <summary>
    /// Non-null while a slow-down is running; a second Slow launch extends this timer instead of
    /// starting a new one.
    /// </summary>
    private Delay slowDelay;
    //Координаты высылаемых скиллов
    private float cobbleY = 60f;
    private float lightningY = 50f; 
    private float dummyY = 60f;
    private float dummyZMin = -18f, dummyZMax = -8f;
    private float mineY = -4f;
    private float mineZMin = -18f, mineZMax = -8f;
    private float wallY = -4f;
    private float wallZMin = -15f, wallZMax = -15f;
    private float airY = -6f;
    /// <summary>
    /// Marker for an unset coordinate slot; any slot still holding it is only read when the camera
    /// direction matches none of the branches.
    /// </summary>
    private float unsetCoord = -1000f;

    //Оперделение критических точек смещения высылаемых скиллов 
    public enum SWPositioning {
        Near,
        Far,
        All
    }

    void Awake()
    {
        // Last instance to wake becomes the static reference, so only one controller should exist
        // per scene.
        runtime = this;
    }

    void Start()
    {
        //Установка кулдаунов способностей
        swDelays = new float[(int)SuperWeapons.Last];
        for (int i = 0; i < swDelays.Length; i++)
            swDelays[i] = 0f;
        isUpdatePassed = false;
        isLaunched = false;
    }

    //Инициализация высылки скиллов
    public bool LaunchSW(SuperWeapons weapon)
    {
        weaponType = weapon;
        switch (weapon)
        {
            //В случае метеорита:
            case SuperWeapons.Cobble:
                // Cobble aims in two steps: it arms the detection colliders now and fires from
                // Update on the second frame after this call.
                isLaunched = true;
                isUpdatePassed = false;
                //Поиск цели, при отсутствии - не высылать
                if (FindTarget())
                {
                    return true;
                }
                isLaunched = false;
                return false;
            //В случае кокаина:
            case SuperWeapons.Slow:
                //Если нет другого кокаина - высылать
                if (slow == null)
                {
                    // Default spot for a centred camera; the two checks below override it for a
                    // side camera.
                    targetCoords = new Vector3(0, 25, -20);
                    //Расставить координаты высылки по направлениям
                    if (CameraController.runtime.Direction == CameraDirection.Left)
                    {
                        targetCoords = new Vector3(-40, 25, -20);
                    }
                    if (CameraController.runtime.Direction == CameraDirection.Right)
                    {
                        targetCoords = new Vector3(45, 25, -20);
                    }
                    Shoot();
                }
                //Высылка облака - замедление врагов
                float slowTime = UpgradeController.SWItem[(int)SuperWeapons.Slow].duration[UpgradeController.UpgradeStatus["Slow"] >= 0 ? UpgradeController.UpgradeStatus["Slow"] : 0];
                //При отсутствии задержки, высылать 
                if (slowDelay == null)
                {
                    // The game runs at half speed until SlowEnd restores 1; the cloud itself is
                    // created only when no other cloud exists.
                    Time.timeScale = 0.5f;
                    slowDelay = gameObject.AddComponent<Delay>();
                    slowDelay.addOperation(slowTime, SlowEnd);
                    // Shoot only sets the cooldown when a cloud is spawned, so it is set here too
                    // for the timer path.
                    swDelays[(int)weaponType] = baseDelay;

                }
                else
                {
                    // Repeat casts stack: a 5 s slow cast again with 3 s left on the timer now
                    // ends after 8 s.
                    slowDelay.addTime(slowTime);

                }
                return true;
            //В случае мины:
            case SuperWeapons.Mine:
                //Установка координат
                swY = mineY;
                swZMax = mineZMax;
                swZMin = mineZMin;
                //Расчет мин за уровень прокачки
                int minesCount = 1;
                // Levels 1 and 2 give 2 mines and level 3 gives 3; level 0 keeps 1.
                if (UpgradeController.UpgradeStatus[SuperWeapons.Mine.ToString()] >= 1)
                    minesCount = 2;
                if (UpgradeController.UpgradeStatus[SuperWeapons.Mine.ToString()] == 3)
                    minesCount = 3;
                //Установка мин по координатам
                SetMines(SWPositioning.Near, minesCount);
                return true;
            //В случае стим-пакета
            case SuperWeapons.Repair:
                float xOffset = 0;
                //Расставить координаты по направлениям
                if (CameraController.runtime.Direction == CameraDirection.Left)
                {
                    xOffset -= 3;
                }
                if (CameraController.runtime.Direction == CameraDirection.Right)
                {
                    xOffset += 5;
                }
                // The heal drops a few units beside the princess, shifted toward the side the
                // camera is facing.
                targetCoords = new Vector3(BasePrincess.runtime.transform.position.x + xOffset, 25, -20);
                //Высылка
                Shoot();
                //Звук
                SoundController.SoundPlay("Repair", true);
                return true;
            //В случае стены:
            case SuperWeapons.Wall:
                //Установка координат
                swY = wallY;
                swZMax = wallZMax;
                swZMin = wallZMin;
                //Установка стен
                SetWall();
                return true;
            //В случае ледника:
            case SuperWeapons.Freeze:
                //Поиск тагета:
                if (TargetAll())
                {
                    SoundController.SoundPlay("Freeze");
                    return true;
                }
                return false;
            //В случае флэшки
            case SuperWeapons.Airstrike:
                //Установка координат
                float airPosition = 0;
                //Координаты высылки бомбардировщика, и его летные траектории
                if (CameraController.runtime.Direction == CameraDirection.Left)
                {
                    // A centred camera is handled like the left one: the plane starts at the right
                    // wall and flies right.
                    direction = Airstrike.Direction.Right;
                    airPosition = BorderChange.runtime.rightWall.position.x;
                }
                else if (CameraController.runtime.Direction == CameraDirection.Right)
                {
                    direction = Airstrike.Direction.Left;
                    airPosition = BorderChange.runtime.leftWall.position.x;
                }
                else if (CameraController.runtime.Direction == CameraDirection.Center)
                {
                    direction = Airstrike.Direction.Right;
                    airPosition = BorderChange.runtime.rightWall.position.x;
                }
                //Установка координат
                targetCoords = new Vector3(airPosition, airY, -10);
                //Высылка
                Shoot();
                // Reset so later launches of other weapons don't look up an Airstrike component in
                // Shoot.
                direction = Airstrike.Direction.None;
                return true;
            //Молния
            case SuperWeapons.Lightning:
                //Установка координат
                targetCoords = new Vector3(-20, 40, -20);
                //Установка координат по направлениям
                if (CameraController.runtime.Direction == CameraDirection.Left)
                {
                    targetCoords = new Vector3(-40, 40, -20);
                }
                if (CameraController.runtime.Direction == CameraDirection.Right)
                {
                    targetCoords = new Vector3(45, 40, -20);
                }
                //Высылка
                Shoot();
                return true;
        }
        // Unknown weapon types launch nothing and report failure.
        return false;
    }

    //Завершение замедления
    public void SlowEnd()
    {
        Time.timeScale = 1f;
        // The cloud is destroyed here, which is why LaunchSW may spawn a new one once slow is
        // null.
        Destroy(slow);
    }

    //Немедленный уход кокаинового облака
    public void CancelSlow()
    {
        if (slowDelay != null)
        {
            // Fires SlowEnd at once and removes the timer, so slowDelay becomes null for the next
            // launch.
            slowDelay.Now();
        }
    }

    //Установка таргета
    public bool FindTarget()
    {
        //Проверка всех монстров на вохможность признания их таргетами
        IEnumerable<BaseEnemy> mobsShallBeTarget = from mob in SpawnController.runtime.mobs where mob.isInGameView == true select mob;
        // Only mobs flagged as in view count; with none, Cobble reports failure and the caller
        // should not charge a cooldown.
        int count = 0;
        //Подсчет монстров
        foreach (BaseEnemy mob in mobsShallBeTarget)
        {
            count++;
        }
        //При отсутствиии монстров, отказать в высылке
        if (count == 0)
        {
            return false;
        }
        //При наличии - активировать высылку
        foreach (BaseEnemy mob in SpawnController.runtime.mobs)
        {
            if (mob.isInGameView == true)
                mob.mobsDetectionCollider.gameObject.SetActive(true);
        }
        return true;
    }

    //Установка таргетов
    private bool TargetAll()
    {
        //Флажок успеха
        bool hasTarget = false;
        foreach (BaseEnemy enemy in SpawnController.runtime.mobs)
        {
            //При наличии заморозки:
            if (weaponType == SuperWeapons.Freeze && enemy.isFreezed)
            {
            }
            else
            {
                //Флажок успеха
                hasTarget = true;
                //Установка цели
                targetCoords = enemy.transform.position;
                // One freeze object is spawned per mob, each tied to its own target.
                Shoot(enemy);

            }
        }
        return hasTarget;
    }

    //Установка стен
    public void SetWall()
    {
        //Массивы значения координат их смещения
        float[] fromX = new float[2] {
            unsetCoord, unsetCoord
        };
        float[] toX = new float[2] {
             unsetCoord, unsetCoord
        };
        //При левом направлении камеры:
        if (CameraController.runtime.Direction == CameraDirection.Left)
        {
            //Установка стен по х
            toX[0] = BorderChange.runtime.leftWall.position.x - 70f;
            // fromX and toX are the two x bounds; Random.Range takes them in either order.
            fromX[0] = BorderChange.runtime.rightWall.position.x + 70f;
        }
            //При правом направлении камеры:
        else if (CameraController.runtime.Direction == CameraDirection.Right)
        {
            //Установка стен по х
            fromX[0] = BorderChange.runtime.rightWall.position.x + 70f;
            toX[0] = BorderChange.runtime.leftWall.position.x - 70f;
        }
            //При центральном направлении камеры:
        else if (CameraController.runtime.Direction == CameraDirection.Center)
        {
            //Установка координат каждой из стен
            fromX[0] = 15f;
            // A centred camera has two fixed strips, one each side of the middle; wallSide picks
            // one.
            toX[0] = 20f;
            toX[1] = -15f;
            fromX[1] = -20f;
        }
        //Случайный выбор координат для равного распределения по местности
        int wallSide = 0;
        if (CameraController.runtime.Direction == CameraDirection.Center)
        {
            // Integer Random.Range excludes the upper bound, so this yields 0 or 1.
            wallSide = Random.Range(0, 2);
        }
        // Random x between the two bounds, fixed height swY and depth drawn from the
        // swZMin..swZMax range.
        targetCoords = new Vector3(Random.Range(fromX[wallSide], toX[wallSide]), swY, Random.Range(swZMin, swZMax));
        //Высылка
        Shoot();
    }

    //Установка мин на координаты камеры
    public void SetMines(SWPositioning position, int count = 1)
    {
        //Массивы коорднат для каждой мины 
        float[] fromX = new float[2] { unsetCoord, unsetCoord };
        float[] toX = new float[2] { unsetCoord, unsetCoord };
        //При левом и правом положении камеры
        if (CameraController.runtime.Direction == CameraDirection.Left)
        {
            toX[0] = BorderChange.runtime.leftWall.position.x - 60f;
            fromX[0] = BorderChange.runtime.rightWall.position.x + 40f;
        }
        else if (CameraController.runtime.Direction == CameraDirection.Right)
        {
            fromX[0] = BorderChange.runtime.rightWall.position.x + 60f;
            toX[0] = BorderChange.runtime.leftWall.position.x - 40f;
        }
        //При центральном положении камеры
        else if (CameraController.runtime.Direction == CameraDirection.Center)
        {
            //Координаты для каждой из сторон
            fromX[0] = 40f;
            toX[0] = BorderChange.runtime.leftWall.position.x - 40f;
            toX[1] = -40f;
            fromX[1] = BorderChange.runtime.rightWall.position.x + 40f;
        }
        //Смещение координат в зависимости от позиционирования
        if (position == SWPositioning.Near)
        {
            if (CameraController.runtime.Direction == CameraDirection.Right)
            {
                // Near halves the bound toward the centre; for example a bound of -80 becomes -40,
                // pulling mines closer.
                toX[0] /= 2;
            }
            else if (CameraController.runtime.Direction == CameraDirection.Left)
            {
                fromX[0] /= 2;
            }
            else if (CameraController.runtime.Direction == CameraDirection.Center)
            {
                fromX[0] /= 2;
                toX[1] /= 2;
            }
        }
        else if (position == SWPositioning.Far)
        {
            if (CameraController.runtime.Direction == CameraDirection.Right)
            {
                // Far moves the outer bound halfway toward the other one; for example bounds 100
                // and -40 become 30 and -40.
                fromX[0] += (toX[0] - fromX[0]) / 2;
            }
            else if (CameraController.runtime.Direction == CameraDirection.Left)
            {
                toX[0] += (fromX[0] - toX[0]) / 2;
            }
            else if (CameraController.runtime.Direction == CameraDirection.Center)
            {
                // Dividing by 1 moves the whole gap, so fromX[0] becomes equal to toX[0].
                fromX[0] += (toX[0] - fromX[0]) / 1;
                toX[1] -= (fromX[0] - toX[0]) / 1;
            }
        }
        //Высылка мин
        for (int i = 0; i < count; i++)
        {
            int mineSide = 0;
            if (CameraController.runtime.Direction == CameraDirection.Center)
            {
                // Each mine picks its side independently, so a centred camera can put several
                // mines on one side.
                mineSide = Random.Range(0, 2);
            }
            targetCoords = new Vector3(Random.Range(fromX[mineSide], toX[mineSide]), swY, Random.Range(swZMin, swZMax));
            Shoot();
        }

    }

    //На игровом цикле
    void Update()
    {
        //При наличии высылки после пропуска кадра:
        if (isLaunched && isUpdatePassed)
        {
            //Определяем таргет:

            //Количество целей
            int mobsDetected = 0;
            // Start the closest-mob search from the largest float so any mob beats it.
            distance = float.MaxValue;
            //Проверка на количесто противников
            foreach (BaseEnemy mob in SpawnController.runtime.mobs)
            {
                //Таргет - кто больше
                if (mob.mobsDetectionCollider.mobsDetected > mobsDetected)
                {
                    mobsDetected = mob.mobsDetectionCollider.mobsDetected;
                    target = mob;
                    distance = target.transform.position.magnitude;
                }
                //Таргет - кто ближе
                if (mob.mobsDetectionCollider.mobsDetected == mobsDetected)
                {
                    // Distance is measured from the world origin, not from the princess or camera.
                    if (mob.transform.position.magnitude < distance)
                    {
                        target = mob;
                        distance = target.transform.position.magnitude;
                    }
                }
                //Зачистка
                mob.mobsDetectionCollider.gameObject.SetActive(false);
            }
            //Приведение таргетов к целям

            //При условии наличия целей, спускать мету к противникам
            if (mobsDetected != 0)
            {
                //Установка координат для определенных скиллов
                if (weaponType == SuperWeapons.Cobble)
                    swY = cobbleY;
                if (weaponType == SuperWeapons.Lightning)
                    swY = lightningY;
                //Положение цели
                targetCoords = target.transform.position + new Vector3((target.direction == MobDirection.Left ? -1 : 1) * (target.IsCanMove ? target.speed : 0), swY, -2f);
                //Спуск
                Shoot();
            }

        }
        //Запуск высылки
        if (isLaunched && !isUpdatePassed)
            isUpdatePassed = true;
    }


    //Высылка определенного скила
    private void Shoot()
    {
        string weaponName = weaponType.ToString();
        //Плашки на пятый скилл
        if (weaponType == SuperWeapons.Wall)
        {
            // Wall prefabs are split by upgrade level; for level 2 it loads "Wall_2", and a
            // negative level loads "Wall_0".
            weaponName += "_" + (UpgradeController.UpgradeStatus[weaponName] >= 0 ? UpgradeController.UpgradeStatus[weaponName] : 0);
        }
        //Высылка из префаба
        GameObject weaponItem = Instantiate(Resources.Load("Prefabs/Items/SuperWeapons/" + weaponName)) as GameObject;
        // Each spawn resets the cooldown of the current weapon to the full baseDelay.
        swDelays[(int)weaponType] = baseDelay;
        weaponItem.transform.position = targetCoords;
        weaponItem.name = weaponType.ToString();
        //Стена справа от принцессы разворачивается
        if (targetCoords.x > BasePrincess.runtime.transform.position.x && weaponType == SuperWeapons.Wall)
        {
            // A wall right of the princess is mirrored so it faces the mobs coming from that side.
            weaponItem.transform.localScale = new Vector3(-5, 5, 5);
        }
        //Авиабомба
        if (direction != Airstrike.Direction.None)
        {
            weaponItem.GetComponent<Airstrike>().dir = direction;
        }
        //Добавление к списку текущих скиллов
        SpawnController.runtime.superWeapons.Add(weaponItem);
        // Clears the pending two-frame aiming so Update stops retrying.
        isLaunched = false;
        isUpdatePassed = false;
        //Кокаиновое облако
        if (weaponType == SuperWeapons.Slow)
        {
            slow = weaponItem;
        }
    }

    //Высылка скилов на определенный таргет
    private void Shoot(BaseEnemy enemy)
    {
        //Высылка из префаба
        GameObject weaponItem = Instantiate(Resources.Load("Prefabs/Items/SuperWeapons/" + weaponType.ToString())) as GameObject;
        swDelays[(int)weaponType] = baseDelay;
        weaponItem.transform.position = targetCoords;
        weaponItem.name = weaponType.ToString();
        //На заморозку
        weaponItem.GetComponent<BaseSW>().target = enemy;
        //Добавление к списку текущих скиллов
        SpawnController.runtime.superWeapons.Add(weaponItem);

        isLaunched = false;
        isUpdatePassed = false;
    }
}
