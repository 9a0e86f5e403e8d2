/*
 * The element picker of the magic station. For the stored item shown (GearID, its gear id) the
 * element chosen (ElementCode 0-5: fire, ice, wind, earth, light, dark) gives the element gear
 * ElementID = 1001 + 6 * (gear band - 3) + ElementCode, whose recipe (columns 17-22) is shown
 * with what the player holds. The element buttons call DisplayElementAndMaterial(code).
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Element : MonoBehaviour
{
	public int GearID;
	public int ElementCode;
	public int ElementID;
	public List<Button> Elements;
	public List<Image> MaterialDis;
	public List<Text> Material;

	public void DisplayElementAndMaterial(int elementCode)
	{
		ElementCode = elementCode;
		ElementID = AF.GearCode[13] + (AF.MC.GetGearType(GearID) - 3) * 6 + elementCode;
		for (int i = 0; i < Elements.Count; i++)
		{
			Elements[i].interactable = i != elementCode;
		}
		List<string> temp = AF.Sys.Gear[ElementID];
		for (int i = 0; i < Material.Count; i++)
		{
			if (string.IsNullOrEmpty(temp[17 + i * 2]))
			{
				Material[i].transform.parent.gameObject.SetActive(false);
				continue;
			}
			int materialID = int.Parse(temp[17 + i * 2]);
			Material[i].transform.parent.gameObject.SetActive(true);
			MaterialDis[i].sprite = AF.item.GearList[materialID];
			Material[i].text = AF.Sys.Gear[materialID][1 + AF.LanguageSetting] + " " + AF.User.Material[materialID] + "/" + temp[18 + i * 2];
			Material[i].color = AF.User.Material[materialID] < int.Parse(temp[18 + i * 2]) ? Color.gray : Color.white;
		}
	}
}
