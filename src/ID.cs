/*
 * An enemy or material icon on the expedition detail: MyID is the enemy or gear id shown, -1 while
 * still unknown. A click shows its name and description.
 */
using UnityEngine;

public class ID : MonoBehaviour
{
	public int MyID;
	public bool enemy;

	public void Onclick()
	{
		if (MyID < 0) { return; }
		if (enemy)
		{
			AF.MC.ShowOverallUI(AF.Sys.ReadString("enemy", "name" + AF.Lang[AF.LanguageSetting], MyID), AF.Sys.ReadString("enemy", "detail" + AF.Lang[AF.LanguageSetting], MyID), AF.MC.GetString(18));
		}
		else
		{
			AF.MC.ShowOverallUI(AF.Sys.Gear[MyID][1 + AF.LanguageSetting], AF.Sys.Gear[MyID][5 + AF.LanguageSetting], AF.MC.GetString(18));
		}
	}
}
