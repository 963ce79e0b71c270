/*
 * Shows a three-page comic on one UISprite. A page turns when a touch misses every collider or
 * when timeToNext seconds pass; a touch that hits a collider closes the comic instead. NextPage
 * starts the hide tween. ChangeSprite then swaps the sprite and starts the show tween, and
 * EndChanging clears isChanging; the code here calls neither of them. Closing destroys the comic,
 * marks the level select to unload, rebuilds the menu windows and clears the first-launch flag.
 */
using UnityEngine;

public class Comics : BaseObject {
    public UISprite page;
    public Transform skipBtn;

    private int curPage = 1;
    private int timeToNext = 3;

    private UnityEngine.Camera camera;
    private TweenAlpha tweenHide;
    private TweenAlpha tweenShow;
    private string[] spriteNames = new string[] { "page two", "page three" };

    private float curTime;
    private bool isChanging;

    void Start() {
        camera = GameObject.Find("Camera").camera;
        // Tween group 0 becomes the show tween and any other group becomes the hide tween; if
        // several tweens match, the last one wins.
        var tweens = page.GetComponents<TweenAlpha>();
        foreach (var tween in tweens) {
            if (tween.tweenGroup == 0) {
                tweenShow = tween;
            }
            else {
                tweenHide = tween;
            }
        }
        var labels = transform.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels) {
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

    void Update() {
        curTime += Time.deltaTime;
        // && binds tighter than ||, so this fires on an ended touch or once curTime reaches
        // timeToNext. curTime keeps growing while isChanging is set, so a slow page change can be
        // followed at once by another NextPage.
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended || curTime >= timeToNext) {
            if (!isChanging) {
                if (Input.touchCount > 0) {
                    Ray ray = camera.ScreenPointToRay(Input.touches[0].position);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit)) {
                        CloseComics();
                    }
                    else {
                        if (!isChanging) {
                            NextPage();
                        }
                    }
                }
                else {
                    if (!isChanging) {
                        NextPage();
                    }
                }
            }
        }
    }

    void NextPage() {
        isChanging = true;
        curTime = 0;
        curPage++;

        tweenHide.Reset();
        tweenHide.enabled = true;
    }

    /// <summary>
    /// After one or two NextPage calls, curPage is 2 or 3, which maps to spriteNames index 0 or 1;
    /// curPage 4 closes the comic.
    /// </summary>
    public void ChangeSprite() {
        if (curPage <= 3) {
            page.spriteName = spriteNames[curPage - 2];

            tweenShow.Reset();
            tweenShow.enabled = true;
        }
        else {
            CloseComics();
        }
    }

    public void EndChanging() {
        isChanging = false;
    }

    void CloseComics() {
        Destroy(this.gameObject);

        WindowLevelSelect.isNeedUnload = true;
        MenuController.runtime.InitMenuWindows();
        GlobalDataKeeper.isFirstTimeLaunched = false;
    }
}
