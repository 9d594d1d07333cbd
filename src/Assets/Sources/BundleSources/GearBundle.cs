/*
 * Sprites and objects for one skin's play gear, looked up by skin in ResourceBundle.
 */
using System;
using UnityEngine;

[Serializable]
public class GearBundle
{
    public GearBack gearBasement;
    public RectTransform gearBase;
    public Sprite judgeBarNormal;
    public Sprite judgeBarCircle;
    public Sprite previewLine;
    public Sprite noteNormal;
    public Sprite noteCircle;
}
