/*
 * Presents a newly met enemy in an info window. The constructor fills a table mapping prefab name
 * to display name and description. Open looks up LevelDataKeeper.newMobName in it, sets and
 * localises both labels, and loads the prefab of the same name from Resources. It then disables
 * the prefab's gameplay parts and parents it under the animated Mob root. Clicking btn_Ok
 * unsubscribes, closes the info window and sets Time.timeScale back to 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowNewMob : WindowMenu
{
    /// <summary>
    /// Index 0 holds the display name and index 1 the description, and both are also used as
    /// UILocalize keys. A name missing from this table makes Open throw KeyNotFoundException.
    /// </summary>
    Dictionary<string, string[]> mobStuff;

    UILabel mobDesc;
    UILabel mobName;
    Transform mobRoot;

    /// <summary>
    /// Uniform scale applied to the preview copy of the mob under mobRoot.
    /// </summary>
    float mobScale = 20f;

    public WindowNewMob() : base()
    {
        mobStuff = new Dictionary<string,string[]>();

        mobStuff["Zombie"] = new string[2];
        mobStuff["Zombie"][0] = "Zombie";
        mobStuff["Zombie"][1] = "Usual zombie.";

        mobStuff["Zombie2"] = new string[2];
        mobStuff["Zombie2"][0] = "Clerc";
        mobStuff["Zombie2"][1] = "Zombie clerc. Usual office plankton.";

        mobStuff["Fatty"] = new string[2];
        mobStuff["Fatty"][0] = "Fatty marine";
        mobStuff["Fatty"][1] = "Do not touch it at 2nd of August.";

        mobStuff["Fatty2"] = new string[2];
        mobStuff["Fatty2"][0] = "Fatty Ninja";
        mobStuff["Fatty2"][1] = "Very agile. Do not take damage from falling.";

        mobStuff["Vampire"] = new string[2];
        mobStuff["Vampire"][0] = "Vampire";
        mobStuff["Vampire"][1] = "Shiny vampire. Bloody killer, but very romantic person.";

        mobStuff["Vampire2"] = new string[2];
        mobStuff["Vampire2"][0] = "Vampire graf";
        mobStuff["Vampire2"][1] = "Crazy about virgin blood.";


        mobStuff["Fast"] = new string[2];
        mobStuff["Fast"][0] = "Skeleton";
        mobStuff["Fast"][1] = "Very fast monster.";

        mobStuff["Fast2"] = new string[2];
        mobStuff["Fast2"][0] = "Powerfull skeleton";
        mobStuff["Fast2"][1] = "Very fast monster.";

        mobStuff["Armored"] = new string[2];
        mobStuff["Armored"][0] = "Armored skeleton";
        mobStuff["Armored"][1] = "You can not take it so easy.";

        mobStuff["Armored2"] = new string[2];
        mobStuff["Armored2"][0] = "Armored powerfull skeleton";
        mobStuff["Armored2"][1] = "You can try to kill him, but it is useless.";

    }

    public override void Open()
    {
		Transform tweenObject = GameObject.Find("NewMob").transform.FindChild("TweenObject");
		mobRoot = tweenObject.FindChild("Mob");
		mobName = tweenObject.FindChild("LabelMobName").GetComponent<UILabel>();
		mobDesc = tweenObject.FindChild("LabelMobDescription").GetComponent<UILabel>();
        // Subscribes directly instead of through base.Open; Click removes the subscription again
        // on btn_Ok.
        BaseButton.event_buttonClick += Click;

		mobName.text = mobStuff[LevelDataKeeper.newMobName][0];
		// The English text doubles as the localisation key, so Localize replaces it with the
		// translation for that key.
		mobName.GetComponent<UILocalize>().key = mobName.text;
		mobName.GetComponent<UILocalize>().Localize();
		
		mobDesc.text = mobStuff[LevelDataKeeper.newMobName][1];
		mobDesc.GetComponent<UILocalize>().key = mobDesc.text;
		mobDesc.GetComponent<UILocalize>().Localize();
		// The prefab path uses the same name as the table key, so every key needs a matching
		// prefab in Resources/Prefabs/Mobs.
		GameObject mobObject = Object.Instantiate(Resources.Load("Prefabs/Mobs/" + LevelDataKeeper.newMobName)) as GameObject;
		
		Transform mob = mobObject.transform;
		
		// Turns off the health bar, enemy logic, touch handling, collider and gravity, so the
		// instance is only a static preview.
		mob.FindChild("Healthbar").gameObject.SetActive(false);
		mob.GetComponent<BaseEnemy>().enabled = false;
		mob.GetComponent<TouchableObject>().enabled = false;
		mob.collider.enabled = false;
		mob.rigidbody.useGravity = false;
		
		// The parent is set before the local position, rotation and scale, so those values are
		// relative to mobRoot.
		mob.parent = mobRoot;
		mobRoot.animation.Play();
		mob.localPosition = Vector3.zero;
		mob.localRotation = Quaternion.Euler(0, -90, 0);
		mob.localScale = new Vector3(mobScale, mobScale, mobScale);
		
		// Copies the x scale into z and leaves x and y as they are.
		tweenObject.localScale = new Vector3(tweenObject.localScale.x, tweenObject.localScale.y, tweenObject.localScale.x);
    }


    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "btn_Ok":
                BaseButton.event_buttonClick -= Click;
				MenuController.runtime.CloseInfo(false);
                
				// Resumes normal game time when the window is dismissed.
				Time.timeScale = 1.0f;
                break;
        }
    }

}
