/*
 * Holds one promoted game's store link, ids, image and button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreGameClass  {

	public string marketUrl;
	public string gameId;
	public string comId;
	public Texture2D texture;
	public Button button;
}
