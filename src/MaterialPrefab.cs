/*
 * Fills one material row with its gear-list icon, the name in the current language and the user's
 * stock count.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialPrefab : MonoBehaviour {

	public Image material;
	public Text name;
	public Text number;

	public void Reset(int id)
	{
		material.sprite = AF.item.GearList [id];
		name.text = AF.Sys.Gear [id] [1 + AF.LanguageSetting];
		number.text = AF.User.Material [id].ToString();
	}
}
