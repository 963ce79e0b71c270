/*
 * Shows an in-between screen. Awake picks the label font by language. LateUpdate then loads the
 * scene named by the static levelNameToLoad.
 */
using UnityEngine;

public class Between : MonoBehaviour {
    public static string levelNameToLoad;
    public UILabel lbl;

    void Awake()
    {
        if (GlobalDataKeeper.language == "En" || GlobalDataKeeper.language == "Ru")
        {
            if (lbl.font != FontContainer.runtime.numbers)
            {
                lbl.font = FontContainer.runtime.vogue;
            }
        }
        else
        {
            lbl.font = FontContainer.runtime.arial;
        }
    }

    void LateUpdate()
    {
        Application.LoadLevel(levelNameToLoad);
    }
}
