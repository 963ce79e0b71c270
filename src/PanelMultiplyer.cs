/*
 * References to the xSprite, firstSprite and secondSprite UI sprites.
 */
using UnityEngine;

public class PanelMultiplyer : BaseObject 
{
    public UISprite xSprite;
    public UISprite firstSprite;
    public UISprite secondSprite;
}
