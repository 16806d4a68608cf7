/*
 * Dims a character's avatar to alpha 128 of 255 once it is picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSelect : MonoBehaviour {

	public string playerName;
	public Image avatar;

	public void Choose()
	{
		Color32 c = avatar.color;
		c.a = 128;
		avatar.color = c;
	}
}
