using UnityEngine;

//Глобальное здоровье простого игрового объекта
public class Life : BaseObject
{

    //Основные свойства
    private bool _isLive;
    private float _hitPoint;
    private int _maxHitPoint;
    private HealthBar hpLabel;

    //Событие при нанесении урона
    public delegate void ChangeEventHandler();

    public event ChangeEventHandler event_change;

    //Привязывание полоски хп
    void Awake()
    {
        if (transform.FindChild("Healthbar") != null)
        {
            hpLabel = transform.FindChild("Healthbar").GetComponent<HealthBar>();
            InitHPLabel();
        }
        else
            if (transform.parent != null && transform.parent.FindChild("Healthbar") != null)
            {
                hpLabel = transform.parent.FindChild("Healthbar").GetComponent<HealthBar>();
                InitHPLabel();
            }
    }

    //Скрытие полоски хп
    public void InitHPLabel()
    {
        hpLabel.gameObject.SetActive(false);
    }

    //Установка урона
    public void SetDamage(float damage)
    {
        //Если нокаут, урон не влияет
        if (!_isLive) return;
        _hitPoint -= damage;

        //При аптечках
        if (damage < 0 && _hitPoint > _maxHitPoint)
        {
            _hitPoint = _maxHitPoint;
        }

        //Установка блокировки, монстр жив?
        if (_hitPoint <= 0)
        {
            // Hit points never drop below zero, and reaching zero marks the object dead.
            _hitPoint = 0;
            _isLive = false;
        }

        GenerateEvent();

        //хп на отабражение в реальном времени
        if (hpLabel != null)
        {
            //При нокауте, убрать полоску хп
            if (_hitPoint == 0)
            {
                hpLabel.gameObject.SetActive(false);
            }

            else
            {
                hpLabel.gameObject.SetActive(true);

                //Расчет баров монстров с учетом их численного хп
                var scale = hpLabel.foreground.transform.localScale;
                // Bar width scales with the remaining fraction; 30 of 60 HP gives half of
                // baseLength. _maxHitPoint must be set to avoid dividing by zero.
                scale.x = (_hitPoint / _maxHitPoint) * hpLabel.baseLength;
                hpLabel.foreground.transform.localScale = scale;
            }
        }
    }

    //Запросы на хп
    public bool isLife
    {
        get { return _isLive; }
        set { _isLive = value; }
    }
    public float hitPoint
    {
        get { return _hitPoint; }
        set
        {
            _hitPoint = value;
            //Если максимум хп не задан, он равен текущему хп
            if (_maxHitPoint == 0)
                _maxHitPoint = (int)_hitPoint;
            GenerateEvent();
        }
    }
    public int maxHitPoint
    {
        get { return _maxHitPoint; }
        set { _maxHitPoint = value; }
    }

    //Ивент
    private void GenerateEvent()
    {
        if (event_change != null)
            event_change();
    }
}
