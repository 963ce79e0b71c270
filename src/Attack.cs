/*
 * Runs one strike against a single target for a monster, tower or border. The target setter
 * resolves a BaseObject and turns the body toward it, isAggressive gates Kick, and Kick chooses
 * the damage path from the GameObject tag and attackType. Mobs hit a tower, fire a bullet prefab
 * carrying target and damage, or deal damage and then explode, while towers and borders damage a
 * BaseEnemy. Update sends a mob back to walking once its target is gone, so damage, target and
 * isAggressive must be set before Kick can act.
 */
using System;
using UnityEngine;

//Контроллер атаки. Здесь закодированы основные атаки монстров.
public class Attack : BaseObject
{
    public enum AttackType:int
    {
        Usual,
        Range,
        Explode
    }

    private BaseObject _target;
    private int _damage;
    private bool _isAggressive, _saveFlag;
    private float _delay;
    private float _animationTime;
    private float _currentDelay;
    private Animator _animator;
    private Animation _anim;


    public AttackType attackType;
    public Transform bulletPrefab;

    void Start()
    {
        _anim = transform.FindChild("body").GetComponent<Animation>();
    }

    void Update()
    {
        // A destroyed Unity object compares equal to null, so when the target dies mid-attack the
        // mob drops aggression and can walk again.
        if (_target == null && _isAggressive)
        {
            _isAggressive = false;
            GetComponent<BaseEnemy>().ChoseAnimation(ZombieAnimations.Walk);
            GetComponent<BaseEnemy>().IsCanMove = true;
        }
    }

    public void Kick()
    {
        if (_isAggressive)
        {
            // The tag text is parsed into ObjectType, so it must match an enum name; the result
            // decides which side is striking.
            switch ((ObjectType)Enum.Parse(typeof(ObjectType), gameObject.tag))
            {
                case ObjectType.Mob:
                    {
                        switch (attackType)
                        {
                            case AttackType.Usual:
                                // A target that is not itself a BaseTower is taken to be a child
                                // of one, so the damage goes to the BaseTower on its parent.
                                if (!(_target is BaseTower))
                                    _target.transform.parent.GetComponent<BaseTower>().Damage(_damage);
                                else
                                    (_target as BaseTower).Damage(_damage);
                                break;
                            case AttackType.Range:
                                // The bullet starts at the enemy's bulletPos and carries target
                                // and damage; landing the hit is left to BaseBullet.
                                Transform bullet = Instantiate(bulletPrefab) as Transform;
                                bullet.position = GetComponent<BaseEnemy>().bulletPos.position;
                                bullet.GetComponent<BaseBullet>().target = _target.transform;
                                bullet.GetComponent<BaseBullet>().damage = _damage;
                                break;
                            case AttackType.Explode:
                                // A target that isn't a tower sits under the tower, as above.
                                (_target as BaseTower ?? _target.transform.parent.GetComponent<BaseTower>()).Damage(_damage);
                                gameObject.GetComponent<BaseEnemy>().Explode();
                                break;
                        }
                        break;
                    }
                // Towers and borders strike mobs, so here the target is cast to BaseEnemy.
                case ObjectType.Tower:
                case ObjectType.Border:
                    {
                        (_target as BaseEnemy).Damage(_damage, true);
                        break;
                    }
            }
        }
    }

    public int damage
    {
        set { _damage = value; }
    }
    public float delay
    {
        set { _delay = value; }
    }

    public GameObject target
    {
        set
        {
            // The object itself is searched first, then its children, so either a root or a nested
            // collider can be passed in.
            _target = value.GetComponent<BaseObject>();
            if (_target == null)
                _target = value.GetComponentInChildren<BaseObject>();

            var targetPosition = _target.transform.position;
            // Using this object's own height keeps the look direction horizontal, so the body
            // turns only about the vertical axis.
            targetPosition.y = transform.position.y;

            // Quaternion.Lerp clamps t to 1, so the factor 100 snaps the body straight to the look
            // rotation, and only the body is turned.
            gameObject.GetComponent<BaseEnemy>().body.rotation = Quaternion.Lerp(transform.rotation,
                    Quaternion.LookRotation(targetPosition - transform.position),100f);
                

        }
    }

    public bool isAggressive
    {
        get {return _isAggressive;}
        set {_isAggressive = value;}
    }
}
