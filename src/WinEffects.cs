using UnityEngine;
using System.Collections.Generic;

public class WinEffects : BaseObject {
    public static WinEffects runtime;

    public Transform[] textLines;
    public Transform[] stars;

    private bool isEffectStarted = false;
    private int maxStar = 0;
    private int curStar = 0;
    private int curLine = 0;
    private int maxLine = 3;
    private int starForNormal = 50;
    private int starForHard = 100;
    private int starForClear = 100;

    /// <summary>
    /// One flag per text line. StartEffects sets indices 1 and 2, while 0 and 3 stay true; Update
    /// skips a line whose flag is false.
    /// </summary>
    private bool[] isShow = { true, true, true, true };

    /// <summary>
    /// The first instance to wake stays as runtime; later instances do not replace it.
    /// </summary>
    void Awake() {
        if (runtime == null) {
            runtime = this;
        }
    }

    // Use this for initialization
    void Start() {
        Init();
    }

    public void Init() {
        // Tiers are set by level: below 13, 13–24, 25–36, and 37 or more. For example, level 12
        // gives clear 10, hard 15 and normal 10, while level 13 gives 20, 25 and 15.
        if (GlobalDataKeeper.currentLevel < 13)
        {
            starForClear = 10;
            starForHard = 15;
            starForNormal = 10;
        }
        else if (GlobalDataKeeper.currentLevel < 25)
        {
            starForClear = 20;
            starForHard = 25;
            starForNormal = 15;
        }
        else if (GlobalDataKeeper.currentLevel < 37)
        {
            starForClear = 30;
            starForHard = 40;
            starForNormal = 25;
        }
        else
        {
            starForClear = 50;
            starForHard = 60;
            starForNormal = 40;
        }

        foreach (Transform line in textLines) {
            if (line != null) {
                line.gameObject.SetActive(false);
            }
        }
        foreach (Transform star in stars) {
            if (star != null) {
                star.gameObject.SetActive(false);
            }
        }
    }

    public void StartEffects() {
        textLines[3].FindChild("Count").GetComponent<TextCounter>().count = LevelDataKeeper.MobCount;
        textLines[3].FindChild("Count").GetComponent<TextCounter>().Restart();
        textLines[0].FindChild("Count").GetComponent<TextCounter>().count = LevelDataKeeper.StarCount;
        textLines[0].FindChild("Count").GetComponent<TextCounter>().Restart();


        if (GlobalDataKeeper.currentLevel == GlobalDataKeeper.openLevel) {
            textLines[1].FindChild("Count").GetComponent<TextCounter>().count = GlobalDataKeeper.complexity == ComplexityLevel.Normal ? starForNormal : starForHard;
            textLines[1].FindChild("Count").GetComponent<TextCounter>().Restart();
            isShow[1] = true;

            if (GameObject.Find("Tower").GetComponent<Life>().hitPoint == GameObject.Find("Tower").GetComponent<BaseTower>().hitPoint) {
                isShow[2] = true;
                textLines[2].FindChild("Count").GetComponent<TextCounter>().count = starForClear;
                textLines[2].FindChild("Count").GetComponent<TextCounter>().Restart();
            }
            else {
                isShow[2] = false;
            }
            // Example: level 20 on hard with the clear bonus adds 25 + 20 = 45 gold.
            GlobalDataKeeper.goldAmount += textLines[1].FindChild("Count").GetComponent<TextCounter>().count + (isShow[2] ? starForClear : 0);
        }
        else {
            isShow[1] = false;
            isShow[2] = false;
        }

        isEffectStarted = true;
        textLines[0].gameObject.SetActive(true);

        var labels = textLines[0].GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            // For En or Ru, labels not on the numbers font get vogue, and labels on the numbers
            // font fall through to arial; every other language gets arial on all labels.
            if (GlobalDataKeeper.language == "En" || GlobalDataKeeper.language == "Ru")
            {
                if (label.font != FontContainer.runtime.numbers)
                {
                    label.font = FontContainer.runtime.vogue;
                    continue;
                }
            }
            label.font = FontContainer.runtime.arial;
        }
        textLines[0].animation.Stop();
        textLines[0].animation.Play();

        // Full health gives 3 stars, a ratio above 0.5 gives 2, and anything else gives 1.
        if (WindowWin.tower.hitPoint == WindowWin.tower.maxHitPoint) {
            maxStar = 3;
        }
        else {
            if (WindowWin.tower.hitPoint / WindowWin.tower.maxHitPoint > 0.5f) {
                maxStar = 2;
            }
            else {
                maxStar = 1;
            }
        }

        var eventParams = new System.Collections.Generic.Dictionary<string,string>();
        eventParams.Add("Star count", maxStar.ToString());
        eventParams.Add("Level", GlobalDataKeeper.currentLevel.ToString());
        // The win is logged with the star count and level number as event parameters.
        FlurryAndroid.logEvent("Level win", eventParams);

        stars[0].gameObject.SetActive(true);
        stars[0].animation.Stop();
        stars[0].animation.Play();

        SoundController.SoundPlay("star01");

        // Star 0 is already playing, so Update starts from index 0 and waits for its animation to
        // end.
        curStar = 0;
    }

    void Update() {
        if (curLine < maxLine) {
            if (!textLines[curLine].animation.isPlaying && isEffectStarted || !isShow[curLine]) {
                curLine++;
                if (isShow[curLine]) {
                    textLines[curLine].gameObject.SetActive(true);
                    var labels = textLines[curLine].GetComponentsInChildren<UILabel>();
                    foreach (UILabel label in labels)
                    {
                        if (GlobalDataKeeper.language == "En" || GlobalDataKeeper.language == "Ru")
                        {
                            if (label.font != FontContainer.runtime.numbers)
                            {
                                label.font = FontContainer.runtime.vogue;
                                continue;
                            }
                        }
                        label.font = FontContainer.runtime.arial;
                    }
                    textLines[curLine].animation.Stop();
                    textLines[curLine].animation.Play();
                }
            }
        }

        // Each star starts when the previous star's animation stops. The sound name is built from
        // the star number, so curStar 1 plays the "star02" clip.
        if (curStar < maxStar && !stars[curStar].animation.isPlaying && isEffectStarted) {
            curStar++;
            if (curStar < maxStar) {
                SoundController.SoundPlay("star0" + (curStar + 1).ToString());
                stars[curStar].gameObject.SetActive(true);
                stars[curStar].animation.Stop();
                stars[curStar].animation.Play();
            }
        }
    }
}
