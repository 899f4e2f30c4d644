/*
 * Serializable record pairing a button name with normal and changed sprites.
 */
using UnityEngine;

[System.Serializable]
public class SpriteOnOff {

	public string nameButton;
	public Sprite spr_Normal;
	public Sprite spr_Change;
}
