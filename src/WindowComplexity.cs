/*
 * Lets the player pick difficulty and weapons before a level starts. Open caches the slot buttons,
 * checkboxes and level label, builds the weapon grid from UpgradeController.GunItem while the grid
 * is empty, and disables weapons whose availableLevel is above the current level in editor mode or
 * above the opened level otherwise. It then shows the saved GlobalDataKeeper.levelWeapons in the
 * slots and restyles the grid. Clicking a weapon puts it in the first slot whose sprite is
 * "blank", and clicking a numbered slot clears it and re-enables its weapon. Three places must
 * stay in step: the slot sprite names, levelWeapons and chosenWeapons. Start saves the difficulty
 * and loads the game through the "between" scene.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Represents menu for selecting complexity of mission and chosing of suitable weapons
/// </summary>
public class WindowComplexity : WindowMenu
{
    /// <summary>
    /// Slot count: it sizes weapons and chosenWeapons, and slot buttons are looked up as the
    /// children named "1" up to this number.
    /// </summary>
    private int weaponAmount = 2;
    private UICheckbox hard, normal;

    //labels for levl number label in center of mission
    private UILabel levelNumber;

    //data for chosen weapons
    private BaseButton[] weapons, chosenWeapons;
    private Transform dragPanel;
    /// <summary>
    /// Index of the slot SetWeapon fills; GetFreeSlot sets it to the first blank slot, or to -1
    /// when every slot is full.
    /// </summary>
    private int curSlotNumber;
    /// <summary>
    /// Largest local x among grid items whose UpgradeStatus is 0 or more, rebuilt by each CheckGrid
    /// run and read by MoveGridToLast.
    /// </summary>
    private float lastWeaponPosition;
    /// <summary>
    /// Per-instance flag, so MoveGridToLast runs at most once for each window instance.
    /// </summary>
    private bool isMoved;
    /// <summary>
    /// When set, Back leaves for the menu scene through the "between" scene instead of only closing
    /// the popup.
    /// </summary>
    public static bool isFromGame = false;

    public override void Open()
    {
        base.Open();
        weapons = new BaseButton[weaponAmount];
        chosenWeapons = new BaseButton[weaponAmount];
        // The grid holds one child per gun item, each named after the item's nameUp.
        dragPanel = controller.popupObject.Find("Root").Find("WeaponDrag").FindChild("Grid");

        hard = controller.popupObject.Find("Root").Find("GameObject").Find("Puk").FindChild("RadioButtons").Find("Hard_cb").GetComponent<UICheckbox>();
        normal = controller.popupObject.Find("Root").Find("GameObject").Find("Puk").FindChild("RadioButtons").Find("Normal_cb").GetComponent<UICheckbox>();

        //numder of mission
        levelNumber = controller.popupObject.Find("Root").Find("GameObject").Find("Puk").FindChild("LevelNumber").GetComponent<UILabel>();

        levelNumber.text = GlobalDataKeeper.currentLevel.ToString();
        for (int i = 0; i < weaponAmount; i++)
        {
            // The slot buttons are named "1", "2" and so on, matching the slot cases in Click;
            // each starts blank until PrewWeaponSet fills it.
            weapons[i] = controller.popupObject.Find("Root").Find("GameObject").Find("Puk").FindChild((i + 1).ToString()).GetComponent<BaseButton>();
            weapons[i].pictureSprite.spriteName = "blank";
        }

        //create drag panel with wepons

        if (dragPanel.childCount == 0)
        {
            // The grid is built only while it has no children, so reopening the window keeps the
            // existing items.
            FillGrid();
        }
        //if wasnt moved to last pos 

        if (!isMoved)
        {
            MoveGridToLast();
            isMoved = true;
        }

        //Check Availablel weapons
        foreach (Transform curWeap in dragPanel)
        {
            // Each grid item is matched by name to its gun entries, and a match that is not yet
            // available disables the button; this loop never re-enables anything, which is left to
            // CheckGrid.
            var upgrades = from upgrade in UpgradeController.GunItem
                           where upgrade.nameUp == curWeap.name
                           select upgrade;

            foreach (var upgrade in upgrades)
            {
                if (GlobalDataKeeper.isEditorMode)
                {
                    if (upgrade.availableLevel > GlobalDataKeeper.currentLevel)
                    {
                        curWeap.GetComponent<BaseButton>().enabled = false;
                    }
                }
                else
                {
                    if (upgrade.availableLevel > GlobalDataKeeper.openLevel)
                    {
                        curWeap.GetComponent<BaseButton>().enabled = false;
                    }
                }
            }
        }
        // Slot filling starts again from 0; GetFreeSlot overwrites this value before each
        // SetWeapon call.
        curSlotNumber = 0;

        // Order matters: the slots first show the saved weapons, then CheckGrid marks those same
        // weapons as chosen in the grid.
        PrewWeaponSet();
        CheckGrid();

        if (GlobalDataKeeper.TutorialProgress == Tutorial.TutorialProgress.WeaponSelection)
        {
            MenuController.runtime.OpenInfo(InfoWindows.TutorialMenu, false);
        }
    }

    //mark availablrl or unavailable with lock sprite
    private void CheckGrid()
    {
        // For every grid item this resets the sprite to the item's name, widens the scroll bound,
        // and styles the item as chosen, unlocked or locked.
        lastWeaponPosition = 0;
        int slot = 0;

        for (int j = 0; j < dragPanel.childCount; j++)
        {
            BaseButton curButton = dragPanel.GetChild(j).GetComponent<BaseButton>();
            // Setting the sprite back to the plain item name removes any "_grayscale" suffix from
            // an earlier pass, so the locked branch below can add it again.
            curButton.pictureSprite.spriteName = dragPanel.GetChild(j).name;

            // Items with status 0 or more count toward the scroll bound; with grid x values -150,
            // -15, 120, 255, 390 and 525, if only the first five qualify the bound ends at 390.
            if (UpgradeController.UpgradeStatus[dragPanel.GetChild(j).name] >= 0)
            {
                if (curButton.transform.localPosition.x > lastWeaponPosition)
                {
                    lastWeaponPosition = curButton.transform.localPosition.x;
                }
            }

            // Made new for each grid item; it keeps an item already placed in a slot from being
            // handled again on later passes of the weaponAmount loop.
            List<BaseButton> chosen = new List<BaseButton>();

            for (int i = 0; i < weaponAmount; i++)
            {
                if (GlobalDataKeeper.levelWeapons.Contains(dragPanel.GetChild(j).name) && !chosen.Contains(curButton))
                {
                    // Finds the first slot holding this weapon's name: for levelWeapons
                    // {"blank","Uzi"} and the item "Uzi", slot becomes 1.
                    for (int q = 0; q < GlobalDataKeeper.levelWeapons.Length; q++)
                    {
                        if (GlobalDataKeeper.levelWeapons[q] == dragPanel.GetChild(j).name)
                        {
                            slot = q;
                            break;
                        }
                    }

                    chosenWeapons[slot++] = curButton;
                    chosen.Add(curButton);

                    // A chosen weapon is disabled in the grid so it can't be picked twice;
                    // RemoveWeapon enables it again.
                    curButton.enabled = false;

                    var item = curButton.GetComponent<ItemWeapon>();
                    item.lvlLbl.gameObject.SetActive(false);
                    item.lvlLbl_lvl.gameObject.SetActive(false);
                    item.spritelock.SetActive(false);
                    curButton.pictureSprite.spriteName.Replace("_grayscale", string.Empty);
                }
                else
                {
                    var upgrades = from upgrade in UpgradeController.GunItem
                                   where upgrade.nameUp == dragPanel.GetChild(j).name
                                   select upgrade;

                    foreach (var upgrade in upgrades)
                    {
                        if (GlobalDataKeeper.isEditorMode)
                        {
                            if (upgrade.availableLevel <= GlobalDataKeeper.currentLevel)
                            {
                                curButton.enabled = true;
                            }
                        }
                        else
                        {
                            // Outside editor mode an item counts as unlocked only if its name is
                            // in GlobalDataKeeper.newStuff; otherwise it shows the lock and its
                            // unlock level, and its enabled state is left as it is.
                            if (GlobalDataKeeper.newStuff.Contains(upgrade.nameUp) && !chosen.Contains(curButton))
                            {
                                curButton.enabled = true;

                                var item = curButton.GetComponent<ItemWeapon>();
                                item.spritelock.SetActive(false);
                                item.lvlLbl.gameObject.SetActive(false);
                                item.lvlLbl_lvl.gameObject.SetActive(false);

                                curButton.pictureSprite.spriteName.Replace("_grayscale", string.Empty);
                            }
                            else if (!chosen.Contains(curButton))
                            {
                                var item = curButton.GetComponent<ItemWeapon>();

                                item.spritelock.SetActive(true);
                                item.lvlLbl.gameObject.SetActive(true);
                                item.lvlLbl_lvl.gameObject.SetActive(true);

                                item.lvlLbl.text = upgrade.availableLevel.ToString();

                                // An availableLevel of exactly 100 hides both level labels and
                                // moves the lock sprite to (0, 3, 0).
                                if (upgrade.availableLevel == 100)
                                {
                                    item.lvlLbl.gameObject.SetActive(false);
                                    item.lvlLbl_lvl.gameObject.SetActive(false);
                                    item.spritelock.transform.localPosition = new Vector3(0, 3, 0);
                                }
                                // This check keeps the suffix from being added twice when the name
                                // already has it.
                                if (!curButton.pictureSprite.spriteName.Contains("_grayscale"))
                                {
                                    curButton.pictureSprite.spriteName += "_grayscale";
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    //Get all available in this gantry weapons
    private void FillGrid()
    {
        // Creates one ItemWeapon prefab per GunItem entry, in list order, and names each after
        // nameUp so that Click and CheckGrid can match it. Items sit 135 units apart starting at x
        // = -150, so the fourth item (i = 3) lands at 255.
        var itemPrefab = Resources.Load("Prefabs/Menu/ItemWeapon");
        int i = 0;
        foreach (var upgrade in UpgradeController.GunItem)
        {
            GameObject curWeap = UnityEngine.Object.Instantiate(itemPrefab) as GameObject;
            curWeap.transform.parent = dragPanel;
            curWeap.name = upgrade.nameUp;
            // Scale is reset after reparenting so that each item has unit scale relative to the
            // grid.
            curWeap.transform.localScale = new Vector3(1, 1, 1);
            curWeap.transform.localPosition = new Vector3(-150 + 135 * i, 0, 0);

            BaseButton currentButton = curWeap.GetComponent<BaseButton>();
            currentButton.isNeedScaling = true;
            currentButton.pictureSprite.spriteName = upgrade.nameUp;
            i += 1;
        }
    }

    //if last weapon isnt visible on gantry move this
    private void MoveGridToLast()
    {
        // Only a position beyond 390 causes a shift: with lastWeaponPosition 525 and ScaleX 1,
        // endDelta is -135, so the panel moves 135 to the left and the clip range's x grows by 135
        // to follow it.
        if (lastWeaponPosition > 390)
        {
            float endDelta = -(lastWeaponPosition - 390) * MenuController.ScaleX;
            dragPanel.parent.localPosition += new Vector3(endDelta, 0, 0);
            dragPanel.parent.GetComponent<UIPanel>().clipRange -= new Vector4(endDelta / MenuController.ScaleX, 0, 0, 0);
        }
    }

    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            // Grid items are named after their guns, so these names send weapon clicks here; a
            // weapon whose name is not listed does nothing when clicked.
            case "Bazooka":
            case "Uzi":
            case "Revolver":
            case "Slingshot":
            case "Bow":
            case "Grenade":
            case "Boomerang":
            case "TommyGun":
            case "Shotgun":
            case "M60":
            case "GrenadeLauncher":
            case "Bazooka4":
                // GetFreeSlot also sets curSlotNumber, which SetWeapon reads, so it has to run
                // first.
                if (GetFreeSlot())
                {
                    SetWeapon(button);
                    button.enabled = false;
                }
                else
                {
                    Debug.Log("No free slot");
                }

                break;
            // Slot buttons; RemoveWeapon turns the name into a zero-based index.
            case "1":
            case "2":
            case "3":
                RemoveWeapon(btnName);
                break;
            case "Start_btn":
                controller.splashScreen.SetActive(true);
                controller.ChangeCameraClearFlags(true);
                // Difficulty is read only at Start: Hard if that checkbox is checked, otherwise
                // Normal.
                GlobalDataKeeper.complexity = hard.isChecked ? ComplexityLevel.Hard : ComplexityLevel.Normal;
                GlobalDataKeeper.Save();
                controller.CloseAllWindows();
                // Set before LoadLevel, so "game" is the next level name when the "between" scene
                // loads.
                Between.levelNameToLoad = "game";
                Application.LoadLevel("between");
                break;
            case "Back_btn":
                // Back is ignored during the weapon-selection tutorial step.
                if (GlobalDataKeeper.TutorialProgress == Tutorial.TutorialProgress.WeaponSelection) 
                    return;
                if (!GlobalDataKeeper.isEditorMode)
                    {
                        if (isFromGame)
                        {
                            controller.CloseAllWindows();
                            controller.splashScreen.SetActive(true);
                            Between.levelNameToLoad = "menu";
                            Application.LoadLevel("between");
                        }
                        else
                        {
                            controller.ClosePopup(false);
                        }
                        
                        // Set after both branches outside editor mode.
                        WindowLevelSelect.isNeedUnload = true;
                    }
                else
                    {
                        controller.CloseAllWindows();
                        // In editor mode Back returns to the editor window stored in
                        // WindowEditorGame.previous.
                        controller.OpenEditorWindow(WindowEditorGame.previous);
                    }
                break;
        }
    }

    //set weapon to free slot
    void SetWeapon(BaseButton button)
    {
        // Returns early when GetFreeSlot found no blank slot. Grid sprites are named after their
        // weapons, so the sprite name is also the name stored in levelWeapons, which Start saves.
        if (curSlotNumber == -1)
            return;
        weapons[curSlotNumber].pictureSprite.spriteName = button.pictureSprite.spriteName;
        GlobalDataKeeper.levelWeapons[curSlotNumber] = button.pictureSprite.spriteName;
        chosenWeapons[curSlotNumber] = button;
    }

    // Prewiew choosen weapons
    void PrewWeaponSet()
    {
        // Copies saved names into the slots and stops at the slot count; an entry of "blank"
        // leaves its slot empty.
        for (int i = 0; i < GlobalDataKeeper.levelWeapons.Length; i++)
            if (i < weapons.Length)
                weapons[i].pictureSprite.spriteName = GlobalDataKeeper.levelWeapons[i];
    }

    //remove weapon
    void RemoveWeapon(string name)
    {
        // Slot "1" maps to index 0. A slot is cleared only if it is filled, and CheckGrid then
        // restyles the grid so the freed weapon can be picked again.
        int number = int.Parse(name) - 1;
        if (weapons[number].pictureSprite.spriteName != "blank")
        {
            weapons[number].pictureSprite.spriteName = "blank";
            GlobalDataKeeper.levelWeapons[number] = "blank";
            chosenWeapons[number].enabled = true;
            CheckGrid();
        }
    }

    //Check if there are slots
    bool GetFreeSlot()
    {
        // Scans from left to right, so weapons always go into the lowest empty slot: with slot 0
        // filled and slot 1 blank, curSlotNumber becomes 1.
        curSlotNumber = -1;
        for (int i = 0; i < weaponAmount; i++)
        {
            if (weapons[i].pictureSprite.spriteName == "blank")
            {
                curSlotNumber = i;
                return true;
            }
        }
        return false;
    }
}
