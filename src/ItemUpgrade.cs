/*
 * References for one upgrade entry: select button and glow, damage, description, name, price and
 * lock labels, picture sprites, the curPlusDamage and curPlusTime sprite arrays, a lock object, a
 * background and a buy button.
 */
using UnityEngine;

public class ItemUpgrade : BaseObject
{


    public GameObject select_btn;
    public GameObject glow;
    public UILabel damage;
    public UILabel description;
    public UILabel nameUpgrade;
    public UISprite picture;
    public UISprite pictureBack;
    public UISprite[] curPlusDamage;
    public UISprite[] curPlusTime;
    public UILabel price;
    public UILabel lockedLabel;
    public UILabel lockedLabel_lvl;
    public GameObject lockLocked;
    public UISprite background;
    public BaseButton btnBuy;
    
}
