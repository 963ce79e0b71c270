/*
 * References for one achievement entry: name, description, reward and status labels, a progress
 * slider, a collect button, award and reward objects, and a background sprite.
 */
using UnityEngine;

public class ItemAch : MonoBehaviour 
{
    public UILabel descriptionAch;
    public UILabel nameAch;
    public UILabel rewardCount;
    public UISlider progressBar;
    public BaseButton collectBtn;
    public UILabel statusLable;
    public GameObject award;
    public UISprite back;
    public GameObject reward;
}
