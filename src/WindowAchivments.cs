/*
 * Achievements menu window. Open registers runtime, builds the item grid or refreshes the existing
 * items, replays the slide and scale-in tweens when the panel is at or below its rest height, and
 * writes the completed/total count. Click reverses those tweens when going back, opens the shop,
 * and pays out a collected reward. FillGrid rebuilds one item per AchStatus entry, and FillLable
 * sets each item's texts, progress and collect state.
 */
using System;
using UnityEngine;

public class WindowAchivments : WindowMenu {
    public static WindowAchivments runtime;

    /// <summary>
    /// Cached on the first Open that replays the tweens; the Back branch of Click relies on
    /// tweenScale having been set here.
    /// </summary>
    TweenPosition tweenPos;
    TweenScale[] tweenScale;

    public override void Open() {
        base.Open();
        runtime = this;
        // An empty grid is built from scratch. Otherwise each item is found by child name, which
        // FillGrid sets to the achID.
        if (controller.currentObject.Find("Tween1").FindChild("GunItems").FindChild("Grid").childCount == 0) {
            FillGrid();
        }
        else {
            for (int i = 0; i < AchivmentsController.runtime.AchStatus.Count; i++) {
                var curAch = controller.currentObject.Find("Tween1").FindChild("GunItems").FindChild("Grid").FindChild(AchivmentsController.runtime.AchStatus[i].achID).gameObject;
                FillLable(curAch, AchivmentsController.runtime.AchStatus[i]);
            }
        }

        // Example: with ScaleY 1.2 the panel slides up from y -960 to 0, keeping z at -2.
        if (controller.currentObject.FindChild("Tween1").localPosition.y <= 0) {
            if (tweenPos == null) {
                tweenPos = controller.currentObject.FindChild("Tween1").GetComponent<TweenPosition>();
                tweenScale = controller.currentObject.FindChild("Tween2").GetComponentsInChildren<TweenScale>();
            }

            controller.currentObject.gameObject.SetActive(true);

            tweenPos.from = new Vector3(0, -800 * MenuController.ScaleY, -2f);
            tweenPos.to = new Vector3(0, 0, -2f);
            tweenPos.enabled = true;
            tweenPos.tweenGroup = 0;
            tweenPos.Reset();

            foreach (var tween in tweenScale) {
                // Each scale tween waits one of its own durations before it grows from 0 to full
                // size.
                tween.delay = tween.duration;
                tween.from = new Vector3(0f, 0f, 0f);
                tween.to = new Vector3(1f, 1f, 1f);
                tween.enabled = true;
                tween.Reset();
            }
        }

        // Counts come from achByName, not AchStatus, so the label shows something like "3/10" over
        // every achievement in that dictionary.
        UILabel completedLabel = GameObject.Find("Achivments").transform.FindChild("Tween1").FindChild("LabelCompleted").GetComponent<UILabel>();
        int completedCount = 0;
        int totalCount = 0;
        foreach (Achievment curAch in AchivmentsController.runtime.achByName.Values) {
            totalCount++;
            if (curAch.achComplete) {
                completedCount++;
            }
        }
        completedLabel.text = completedCount.ToString() + "/" + totalCount.ToString();
    }


    protected override void Click(String btnName, BaseButton button) {
        switch (btnName) {
            case "Back_btn":
                // This local tweenPos hides the field and is fetched fresh; group 1 marks the
                // hiding run and group 0 the opening run.
                var tweenPos = controller.currentObject.FindChild("Tween1").GetComponent<TweenPosition>();
                tweenPos.from = new Vector3(0f, 0f, -2f);
                tweenPos.to = new Vector3(0, -800 * MenuController.ScaleY, -2f);
                tweenPos.enabled = true;
                tweenPos.tweenGroup = 1;
                tweenPos.Reset();

                foreach (var tween in tweenScale) {
                    tween.delay = 0f;
                    tween.from = new Vector3(1f, 1f, 1f);
                    tween.to = new Vector3(0f, 0f, 0f);
                    tween.enabled = true;
                    tween.Reset();
                }
                if (controller.currentObject.FindChild("Background") != null) {
                    controller.currentObject.FindChild("Background").collider.enabled = true;
                }

                // The scroll flag is set before the level select opens so that window can act on
                // it.
                WindowLevelSelect.isNeedScrollToLast = true;
                controller.OpenMenu(WindowType.Main, (int)SelectMenuWindows.LevelSelect, true);

                break;
            case "Shop_btn":
                controller.OpenMenu(WindowType.Popup, (int)SelectMenuWindows.Shop, true);
                break;
            case "GameCenter_btn":
                break;
            case "Buy_btn":
                SoundController.SoundPlay("sborzaachiv");
                // The item's GameObject name is the achID, which keys achByName. The reward is
                // added to gold, the star label is refreshed, and the collect button and reward
                // count are swapped for the award.
                var curItem = button.transform.parent.GetComponent<ItemAch>();
                var curAch = AchivmentsController.runtime.achByName[curItem.gameObject.name];
                curAch.achCollect = true;
                GlobalDataKeeper.goldAmount += curAch.reweard;
                LevelSelectContains.runtime.starCount.text = GlobalDataKeeper.goldAmount.ToString();
                curItem.collectBtn.gameObject.SetActive(false);
                curItem.award.SetActive(true);
                curItem.reward.SetActive(false);
                curItem.rewardCount.gameObject.SetActive(false);
                break;
        }
    }

    public void FillGrid() {
        UnityEngine.Object itemPrefab = Resources.Load("Prefabs/Menu/itemAch");
        Transform grid = controller.currentObject.Find("Tween1").FindChild("GunItems").FindChild("Grid");
        int childCount = grid.childCount;
        // DestroyImmediate removes the old items now rather than at frame end, so they are not
        // still present beside the new ones. Counting down keeps each remaining index valid.
        for (int i = childCount - 1; i >= 0; i--) {
            UnityEngine.Object.DestroyImmediate(grid.GetChild(i).gameObject);
        }
        for (int i = 0; i < AchivmentsController.runtime.AchStatus.Count; i++) {
            GameObject curAch = UnityEngine.Object.Instantiate(itemPrefab) as GameObject;
            curAch.transform.parent = grid;
            curAch.transform.localScale = new Vector3(1, 1, 1);
            // Items are stacked 130 units apart; for example, the fourth item (i 3) sits at y
            // -390, z -200.
            curAch.transform.localPosition = new Vector3(0, -130 * i, -200f);
            curAch.name = AchivmentsController.runtime.AchStatus[i].achID;

            FillLable(curAch, AchivmentsController.runtime.AchStatus[i]);
        }

        // Same font rule as the comic: labels on the numbers font are skipped, other labels get
        // vogue for En or Ru and arial for any other language.
        var labels = grid.parent.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            if (label.font == FontContainer.runtime.numbers)
            {
                continue;
            }
            if (GlobalDataKeeper.language == "En" || GlobalDataKeeper.language == "Ru")
            {
                if (label.font != FontContainer.runtime.numbers)
                {
                    label.font = FontContainer.runtime.vogue;
                    continue;
                }
            }
            else
            {
                label.font = FontContainer.runtime.arial;
            }
        }
    }

    /// <summary>
    /// Texts are first set to the raw keys and then replaced by UILocalize. The float cast keeps
    /// the ratio fractional, so 3 of 10 fills 0.3.
    /// </summary>
    void FillLable(GameObject curAch, Achievment ach) {
        ItemAch item = curAch.GetComponent<ItemAch>();
        item.descriptionAch.text = ach.descriptionAch;
        item.nameAch.text = ach.nameAch;

        item.descriptionAch.GetComponent<UILocalize>().key = ach.descriptionAch;
        item.descriptionAch.GetComponent<UILocalize>().Localize();
        
        item.nameAch.GetComponent<UILocalize>().key = ach.nameAch;
        item.nameAch.GetComponent<UILocalize>().Localize();

        item.rewardCount.text = ach.reweard.ToString();
        item.progressBar.sliderValue = ach.currentCount / (float)ach.totalCount;

        if (ach.achComplete) {
            item.progressBar.gameObject.SetActive(false);
            item.statusLable.gameObject.SetActive(false);
            item.back.spriteName = "bck_upgr_gray";
        }

        // A reused item keeps the UIDragPanelContents its first fill gave it.
        var dragContents = item.collectBtn.gameObject.GetComponent<UIDragPanelContents>();
        if (dragContents == null) dragContents = item.collectBtn.gameObject.AddComponent<UIDragPanelContents>();
        // The collect button drags the UIDraggablePanel found on the item's grandparent, the
        // object above the grid.
        dragContents.draggablePanel = item.transform.parent.parent.GetComponent<UIDraggablePanel>();

        // There are three states. Complete but not collected enables a tappable collect button.
        // Collected hides the button and count and shows the award. Incomplete only disables the
        // button component and leaves it visible.
        if (ach.achComplete) {
            if (!ach.achCollect) {
                item.collectBtn.enabled = true;
                item.collectBtn.enabledSpriteName = "rewards_under";
                item.collectBtn.pressedSpriteName = "rewards_under_klick";
                item.collectBtn.ApplySprite();
                item.award.SetActive(false);
            }
            else {
                item.collectBtn.gameObject.SetActive(false);
                item.rewardCount.gameObject.SetActive(false);
                item.award.SetActive(true);
                item.reward.SetActive(false);
            }
        }
        else {
            item.collectBtn.enabled = false;
            item.award.SetActive(false);
        }

        // The status text is always written, even though completed items hide this label above.
        item.statusLable.text = ach.currentCount.ToString() + "/" + ach.totalCount.ToString();
    }
}
