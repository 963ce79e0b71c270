/*
 * Publishes the most recently awoken ShopCont as runtime so other code can reach its restoreBtn.
 */
using UnityEngine;

public class ShopCont : MonoBehaviour {
    public static ShopCont runtime;

    public GameObject restoreBtn;

    void Awake() {
        runtime = this;
    }
}
