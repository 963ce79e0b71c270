/*
 * Turns contact between a monster and one of the cube's named colliders (Left, Right, UP, Down,
 * Collider) into a bounce, fall damage, waking or a hit animation. On entry, mobs that are kicking
 * or idle on the ground are filtered out, along with slow contacts and, for discrete-mode bodies,
 * every face but Down. Velocity is then mirrored or flattened by face, fall damage is applied
 * above a speed threshold, and Down wakes the mob. Exit switches a mob to Fly, and stay keeps
 * waking, kicking or pushing it sideways, all chosen by the GameObject name.
 */
using UnityEngine;

//Контроллер касания (стоит на триггерах)
public class Hit: BaseObject
{
    void OnCollisionEnter(Collision collision)
    {
        //При установка на монстра кубика
        if (collision.gameObject.tag == "Mob")
        {
            BaseEnemy ctrl = collision.gameObject.GetComponent<BaseEnemy>();
            //Зануление
            if (ctrl == null)
                return;
            //Монстры, которых не нужно бить кубиком
            if (ctrl.GetAnimationState() == ZombieAnimations.Kick || (ctrl.GetAnimationState() == ZombieAnimations.None && !ctrl.isJumping))
                return;

            // Mobs using discrete collision detection only react to the Down face.
            if (ctrl.rigidbody.collisionDetectionMode == CollisionDetectionMode.Discrete && name != "Down")
                return;
            //Используется значение полета брошенного кубика
            float sqrSpeed = collision.rigidbody.velocity.sqrMagnitude;
            // The speed is squared, so 2 means about 1.41; slower contacts are ignored unless the
            // mob has just been blown up, and clearing that flag lets only one such slow contact
            // through.
            if (sqrSpeed < 2f)
            {
                //Нужно обнулить после взрыва
                if (ctrl.isAfterExplode)
                {
                    ctrl.isAfterExplode = false;
                }
                else
                    return;
            }

            // Side faces mirror the x velocity, so the mob bounces back horizontally.
            if ((name == "Left") || (name == "Right") || (name == "Collider"))
            {
                Vector3 v = collision.rigidbody.velocity;
                v.x *= -1;
                collision.rigidbody.velocity = v;
            }

            // Top and bottom faces zero the vertical velocity and keep the horizontal part.
            if ((name == "UP") || (name == "Down"))
            {
                Vector3 v = collision.rigidbody.velocity;
                v.y = 0f;
                collision.rigidbody.velocity = v;
            }

            //Касание справа - дальше не обрабатывается
            if (name == "Right" || (name == "Collider" && transform.position.x < ctrl.transform.position.x))
            {
                // Side hits stop here, after the bounce, so they never cause fall damage or a hit
                // animation.
                return;
            }

            //Касание слева - дальше не обрабатывается
            if (name == "Left" || (name == "Collider" && transform.position.x > ctrl.transform.position.x))
            {
                return;
            }

            //Устранение последствий падения
            if (sqrSpeed > 70f && ctrl.isTakeDamageFromFalling)
            {
                // A squared speed above 70 is a speed over about 8.37; a mob still jumping with no
                // animation is spared the damage.
                if (!ctrl.isJumping || ctrl.GetAnimationState() != ZombieAnimations.None)
                {
                    SoundController.SoundPlay("shmyak");
                    // Damage grows with dropCount: with dropCount 3 and dropModifier 2 it is 1 + 2
                    // * 2 = 5, and the count is then reset.
                    ctrl.Damage(1 + (ctrl.dropCount - 1) * ctrl.dropModifier,
                        MobDeath.None, name != "UP");
                    ctrl.dropCount = 0;
                }
            }

            //Если противник проснулся
            if (name == "Down")
            {
                // Landing on Down wakes the mob and ends handling before any hit animation.
                ctrl.WakeUp();
                ctrl.dropCount = 0;
                return;
            }
            if (name == "UP")
                return;
            // Only contacts that got past the side, top and bottom checks reach the HitH
            // animation.
            ctrl.ChoseAnimation(ZombieAnimations.HitH);
        }

        //Смерть при падении
        else if (collision.gameObject.tag == "Death" && name == "Down")
        {
            // A Death-tagged object landing on Down plays its death animation.
            BaseDeath deathCtrl = collision.gameObject.GetComponent<BaseDeath>();
            deathCtrl.DeathAnimation();
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag == "Mob")
        {

            BaseEnemy ctrl = collision.gameObject.GetComponent<BaseEnemy>();
            if (ctrl == null)
                return;

            if ((name == "Left") || (name == "Right") || (name == "Collider"))
            {
                //При вылете кубика из триггерной зоны включить полет
                if (ctrl.GetAnimationState() != ZombieAnimations.None &&
                    ctrl.GetAnimationState() != ZombieAnimations.Up)
                {
                    // Leaving a side face in any animation other than None or Up switches the mob
                    // to Fly.
                    ctrl.ChoseAnimation(ZombieAnimations.Fly);
                }
            }
        }
    }

    void OnCollisionStay(Collision collision)
    {
        //Вне триггерной зоны
        if (collision.gameObject.tag == "Mob" && name == "Down")
        {
            BaseEnemy ctrl = collision.gameObject.GetComponent<BaseEnemy>();
            if (ctrl == null)
                return;

            // While the mob rests on Down, a flying or held mob is woken.
            if (ctrl._curType == ZombieAnimations.Fly || ctrl._curType == ZombieAnimations.Hold)
                ctrl.WakeUp();
        }
        //Входжение в триггерную зону 
        else if (collision.gameObject.tag == "Mob" && name == "Collider")
        {
            BaseEnemy ctrl = collision.gameObject.GetComponent<BaseEnemy>();
            if (ctrl == null)
                return;

            // Inside Collider an idle mob starts kicking, and a flying, held or dragged one is
            // pushed with 1000 force along x away from this face.
            if (ctrl._curType == ZombieAnimations.None)
                ctrl.ChoseAnimation(ZombieAnimations.Kick);

            if (ctrl._curType == ZombieAnimations.Fly || ctrl._curType == ZombieAnimations.Hold || ctrl._curType == ZombieAnimations.Drag)
                ctrl.rigidbody.AddForce(new Vector3((ctrl.transform.position.x > transform.position.x ? 1000 : -1000), 0f, 0f), ForceMode.Force);
        }
        else if (collision.gameObject.tag == "Mob")
        {
            if (name == "Left" || name == "Right")
            {
                BaseEnemy ctrl = collision.gameObject.GetComponent<BaseEnemy>();
                if (ctrl == null)
                    return;

                // Side faces keep pushing the mob away along x on every physics step while contact
                // lasts.
                ctrl.rigidbody.AddForce(new Vector3((ctrl.transform.position.x > transform.position.x ? 1000 : -1000), 0f, 0f), ForceMode.Force);
            }
        }

    }
}
