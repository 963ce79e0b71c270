/*
 * Sets up a planted wall: Start plays a sound, sets the tower's hit points from the damage value
 * in the upgrade table for the current Wall level, and destroys the parent object after 20
 * seconds. Any BaseEnemy entering the trigger is put back 10 units on the side it came from. A
 * kicking enemy is also switched to walking, made non-aggressive and allowed to move. Update
 * counts two frames and then sets isAwoke.
 */
using UnityEngine;
using System.Collections.Generic;

//Контроллер пятого скилла
public class Wall : MonoBehaviour {

    //Информация о пробуждении
    private bool isAwoke;
    //Счетчик кадров до пробуждения
    private int count;

    private List<BaseEnemy> enemies;

    void Start()
    {
        SoundController.SoundPlay("WallPlant");
        GetComponent<BaseTower>().hitPoint = (int)UpgradeController.SWItem[(int)SuperWeapons.Wall].damage[UpgradeController.UpgradeStatus["Wall"]];
        enemies = new List<BaseEnemy>();
        isAwoke = false;
        count = 0;
        //Очистка на стенах
        Destroy(transform.parent.gameObject, 20);
    }


    
    void OnTriggerEnter(Collider other)
    {
        //При касании, разврот противников от стены
        if (other.GetComponent<BaseEnemy>() != null)
        {
            Vector3 pos = other.transform.position;
            // A mob heading left is placed at the wall's x + 10, and one heading right at x − 10.
            pos.x = other.GetComponent<BaseEnemy>().direction == MobDirection.Left ? transform.position.x + 10f : transform.position.x - 10f;
            other.transform.position = pos;
            if (other.GetComponent<BaseEnemy>().GetAnimationState() == ZombieAnimations.Kick)
            {
                other.GetComponent<BaseEnemy>().ChoseAnimation(ZombieAnimations.Walk);
                other.GetComponent<Attack>().isAggressive = false;
                other.GetComponent<BaseEnemy>().IsCanMove = true;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
    }
	
	//На игровом цикле, пробуждение стены после 2 циклов игрового цикла
	void Update () 
    {
        if (!isAwoke)
        {
            if(count<2)
            {
                count++;
            }
            else
            {
                isAwoke = true;
            }
        }
	}
}
