/*
 * Tracks achievement progress and shows a popup when one completes. Awake indexes the AchStatus
 * entries by achID into achByName and publishes the instance through the static runtime field.
 * RiseAchievmentProgress counts up toward totalCount and calls ShowAch when the target is reached.
 * ShowAch logs a Flurry event, then either builds a popup under the "Anchor" object or, if a popup
 * is already on screen, queues the ID. Update shows queued IDs one at a time, each after the
 * previous popup is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchivmentsController : BaseObject
{
    public Transform achWin;
    public List<Achievment> AchStatus;

    /// <summary>
    /// The popup currently on screen, or null when none is shown.
    /// </summary>
    Transform curAchWin;    

    public enum AchievmentNames
    {
        Kill_10,
        Kill_100,
        Kill_500,
        Kill_3000,
        Upgrade_All,
        Kill_superweapon_100,
        Kill_superweapon_1000,
        Kill_weapon_100,
        Kill_weapon_1000,
        Coplete_without_throw,
        Juggle_2,
        Juggle_3,
        No_stars,
        Drop_one_5,
        Drop_one_10,
        Drop_one_30,
        Collect_stars_100,
        Collect_stars_1000,
        Complete_level_8,
        Drop_higth_20,
        Drop_higth_50,
        Mother_dragons,
    }

    string[] achGCFree = { "kill10z_f", "kill100z_f", 
                            "kill500z_f", "kill3000z_f", 
                            "all_upgr_f", "kill100z_SW_f",
                            "kill1000z_SW_f", "kill100z_W_f", 
                            "kill1000z_W_f", "no_throwing_f",
                            "juggle2_f", "juggle3_f", 
                            "zero_coins_f", "flip5z_f", 
                            "flip10z_f", "flip30z_f", 
                            "collect_100c_f", "collect_1000c_f", 
                            "finish_12lvl_f", "highflip20_f", 
                            "highflip50_f", "unlock_dragons_f"};
    string[] achGCPaid = { "kill10z", "kill100z",
                             "kill500z", "kill3000z", 
                             "all_upgr", "kill100z_SW", 
                             "kill1000z_SW", "kill100z_W",
                             "kill1000z_W", "no_throwing",
                             "juggle2", "juggle3",
                             "zero_coins", "flip5z",  
                             "flip10z", "flip30z",
                             "collect_100c", "collect_1000c", 
                             "finish_12lvl", "highflip20",
                             "highflip50", "unlock_dragons" };

    public Dictionary<string, Achievment> achByName = new Dictionary<string, Achievment>();

    public static AchivmentsController runtime;
    public static bool isViewed = true;

    /// <summary>
    /// FIFO of achievement IDs waiting for the current popup to go away.
    /// </summary>
    List<string> achQueue;

    void Awake()
    {
        runtime = this;

        foreach(Achievment ach in AchStatus)
        {
            // A later entry with the same achID overwrites an earlier one.
            achByName[ach.achID] = ach;            
        }

        achQueue = new List<string>();
    }

    public void RiseAchievmentProgress(AchievmentNames achName)
    {
        // The enum name must equal an achID in AchStatus, or the dictionary indexer throws
        // KeyNotFoundException.
        Achievment ach = achByName[achName.ToString()];

        // Progress stops at totalCount, so completion and the popup happen once. With totalCount
        // 10, the tenth call makes currentCount 10 and shows the popup, and an eleventh call does
        // nothing. A totalCount of 0 never completes.
        if (ach.currentCount < ach.totalCount)
        {
            ach.currentCount++;
            if (ach.currentCount == ach.totalCount)
            {
                ach.achComplete = true;
                ShowAch(achName.ToString());
            }
        }
    }

    public void ShowAch(string achName)
    {
        isViewed = false;
        Achievment ach = achByName[achName];

        Dictionary<string, string> achParams = new Dictionary<string, string>();
        achParams.Add("Achievment name", achName);
        achParams.Add("Level num", GlobalDataKeeper.openLevel.ToString());

        FlurryAndroid.logEvent("Achievment", achParams);

        // Unity's overloaded == makes a destroyed popup compare equal to null, so this branch
        // opens again after the Destroy below.
        if (curAchWin == null)
        {
            SoundController.SoundPlay("ach", false);
            curAchWin = Instantiate(achWin) as Transform;
            curAchWin.parent = GameObject.Find("Anchor").transform;

            UILabel[] labels = curAchWin.GetComponentsInChildren<UILabel>();

            foreach (UILabel label in labels)
            {
                // For En and Ru, labels take the vogue font unless they use the numbers font; any
                // other language puts arial on every label.
                if (GlobalDataKeeper.language == "En" || GlobalDataKeeper.language == "Ru")
                {
                    if (label.font != FontContainer.runtime.numbers)
                    {
                        label.font = FontContainer.runtime.vogue;
                    }
                }
                else
                {
                    label.font = FontContainer.runtime.arial;
                }
            }

            UILabel nameLabel = curAchWin.FindChild("Root").FindChild("TweenObject").FindChild("AchName").GetComponent<UILabel>();
            nameLabel.text = ach.nameAch;

            // The name is also the localization key, so Localize replaces the raw text set above
            // with its translation.
            nameLabel.GetComponent<UILocalize>().key = ach.nameAch;
            nameLabel.GetComponent<UILocalize>().Localize();

            curAchWin.localScale = new Vector3(1f, 1f, 1f);
            curAchWin.localPosition = new Vector3(0,150 * MenuController.ScaleY, -300);
            // Destroying after 2 seconds clears curAchWin, which lets Update show the next queued
            // ID.
            Destroy(curAchWin.gameObject, 2f);
        }
        else
        {
            achQueue.Add(achName);
        }
    }

    void Update()
    {
        if(achQueue.Count != 0 && curAchWin == null)
        {                
            // curAchWin is null here, so ShowAch displays this ID rather than queueing it again;
            // the entry is removed afterward.
            ShowAch(achQueue[0]);
            achQueue.RemoveAt(0);
        }
    }    
}
