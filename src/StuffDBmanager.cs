/*
 * Fills StuffClass units for the expedition fights. A hero comes from the save: its record in
 * User.Stuff, the gear in User.Onuse and its skills; an enemy comes from the enemy table. PutSCinSC
 * copies a unit so the copy can be changed on its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class StuffDBmanager : MonoBehaviour
{
	public void PutDBinStuff(ref StuffClass sc, int stuffID)
	{
		List<string> data = AF.User.Stuff[stuffID];
		sc.StuffID = stuffID;
		sc.Stuff = true;
		sc.PlainName = data[0];
		sc.Name = "<color=#00ff00ff>" + data[0] + "</color>";
		// HP sits at column 1 and attributes 1-5 at columns 3, 5, 7, 9 and 11.
		sc.Attribute_o[0] = int.Parse(data[1]);
		for (int i = 1; i < 6; i++) {
			sc.Attribute_o[i] = int.Parse(data[1 + i * 2]);
		}
		for (int i = 0; i < 6; i++) {
			sc.Attribute[i] = sc.Attribute_o[i];
		}
		// Gear slots 0 and 1 are the hands: a weapon (below GearCode[7]) gives that hand its
		// attack and element, armour there is a shield. Other armour gives defence, bonus items
		// (651-700, 801-849) add [4] to attribute [3].
		for (int slot = 0; slot < 5; slot++) {
			List<string> g = AF.User.Onuse[stuffID * 5 + slot];
			if (g == null)
				continue;
			int gearID = int.Parse(g[0]);
			int min = int.Parse(g[3]);
			int max = int.Parse(g[4]);
			int magic = int.Parse(g[5]);
			int mmin = int.Parse(g[6]);
			int mmax = int.Parse(g[7]);
			if ((gearID >= AF.GearCode[10] && gearID < AF.GearCode[11]) || (gearID >= 801 && gearID < 850)) {
				sc.Attribute[min] += max;
				// With an element, mATK_min is the kind of bonus: 0 attack, 1 attack %, 2 defence,
				// 3 defence %, all for that element.
				if (magic > 0) {
					if (mmin == 0) {
						if (sc.magic0 == magic) { sc.MATKmin0 += mmax; sc.MATKmax0 += mmax; }
						if (sc.magic1 == magic) { sc.MATKmin1 += mmax; sc.MATKmax1 += mmax; }
					} else if (mmin == 1) {
						if (sc.magic0 == magic) { sc.MATKmin0 += sc.MATKmin0 * mmax / 100; sc.MATKmax0 += sc.MATKmax0 * mmax / 100; }
						if (sc.magic1 == magic) { sc.MATKmin1 += sc.MATKmin1 * mmax / 100; sc.MATKmax1 += sc.MATKmax1 * mmax / 100; }
					} else if (mmin == 2) {
						sc.MDEFmin[magic - 1] += mmax;
						sc.MDEFmax[magic - 1] += mmax;
					} else {
						sc.MDEFmin[magic - 1] += sc.MDEFmin[magic - 1] * mmax / 100;
						sc.MDEFmax[magic - 1] += sc.MDEFmax[magic - 1] * mmax / 100;
					}
				}
			} else if (gearID < AF.GearCode[7] && slot < 2) {
				if (slot == 0) {
					sc.ATKmin0 += min; sc.ATKmax0 += max;
					sc.magic0 = magic; sc.MATKmin0 += mmin; sc.MATKmax0 += mmax;
				} else {
					sc.ATKmin1 += min; sc.ATKmax1 += max;
					sc.magic1 = magic; sc.MATKmin1 += mmin; sc.MATKmax1 += mmax;
				}
			} else {
				if (slot == 0)
					sc.LeftShield = true;
				else if (slot == 1)
					sc.RightShield = true;
				sc.DEFmin += min;
				sc.DEFmax += max;
				if (magic > 0) {
					sc.MDEFmin[magic - 1] += mmin;
					sc.MDEFmax[magic - 1] += mmax;
				}
			}
		}
		sc.HP = sc.Attribute[0];
		// The skills in the open slots, and those taught by the gear worn.
		sc.skills = new List<int>();
		List<int> slots = StuffSkills(stuffID);
		for (int i = 0; i < int.Parse(data[18]); i++) {
			if (slots[i] != 999)
				sc.skills.Add(slots[i]);
		}
		foreach (int s in AF.UI_s.StuffEquipmentSkill(stuffID)) {
			if (!sc.skills.Contains(s))
				sc.skills.Add(s);
		}
	}

	public void PutDBinEnemy(ref StuffClass sc, int enemyID)
	{
		sc.StuffID = enemyID;
		sc.Stuff = false;
		sc.PlainName = AF.Sys.ReadString("enemy", "name" + AF.Lang[AF.LanguageSetting], enemyID);
		sc.Name = "<color=#ff0000ff>" + sc.PlainName + "</color>";
		string[] att = new string[] { "hp", "str", "spd", "mag", "vit", "luk" };
		for (int i = 0; i < 6; i++) {
			sc.Attribute_o[i] = AF.Sys.ReadInt("enemy", att[i], enemyID);
			sc.Attribute[i] = sc.Attribute_o[i];
		}
		sc.HP = sc.Attribute[0];
		// An enemy strikes with one hand, slot 0, of its own element, and resists that element.
		sc.ATKmin0 = AF.Sys.ReadInt("enemy", "atkmin", enemyID);
		sc.ATKmax0 = AF.Sys.ReadInt("enemy", "atkmax", enemyID);
		sc.magic0 = AF.Sys.ReadInt("enemy", "magic", enemyID);
		sc.MATKmin0 = AF.Sys.ReadInt("enemy", "matkmin", enemyID);
		sc.MATKmax0 = AF.Sys.ReadInt("enemy", "matkmax", enemyID);
		sc.DEFmin = AF.Sys.ReadInt("enemy", "defmin", enemyID);
		sc.DEFmax = AF.Sys.ReadInt("enemy", "defmax", enemyID);
		if (sc.magic0 > 0) {
			sc.MDEFmin[sc.magic0 - 1] = AF.Sys.ReadInt("enemy", "mdefmin", enemyID);
			sc.MDEFmax[sc.magic0 - 1] = AF.Sys.ReadInt("enemy", "mdefmax", enemyID);
		}
		// The skill column is an '@' list of skill ids, empty for none.
		sc.skills = new List<int>();
		string skill = AF.Sys.ReadString("enemy", "skill", enemyID);
		if (!string.IsNullOrEmpty(skill)) {
			foreach (string s in skill.Split('@')) {
				sc.skills.Add(int.Parse(s));
			}
		}
	}

	public void PutSCinSC(ref StuffClass dst, StuffClass src)
	{
		dst.Name = src.Name;
		dst.PlainName = src.PlainName;
		dst.StuffID = src.StuffID;
		dst.Stuff = src.Stuff;
		dst.BOSS = src.BOSS;
		dst.steal = src.steal;
		dst.HP = src.HP;
		dst.Attribute = (int[])src.Attribute.Clone();
		dst.Attribute_o = (int[])src.Attribute_o.Clone();
		dst.ATKmin0 = src.ATKmin0; dst.ATKmax0 = src.ATKmax0; dst.ATKmin1 = src.ATKmin1; dst.ATKmax1 = src.ATKmax1;
		dst.MATKmin0 = src.MATKmin0; dst.MATKmax0 = src.MATKmax0; dst.MATKmin1 = src.MATKmin1; dst.MATKmax1 = src.MATKmax1;
		dst.magic0 = src.magic0;
		dst.magic1 = src.magic1;
		dst.DEFmin = src.DEFmin;
		dst.DEFmax = src.DEFmax;
		dst.MDEFmin = (int[])src.MDEFmin.Clone();
		dst.MDEFmax = (int[])src.MDEFmax.Clone();
		dst.LeftShield = src.LeftShield;
		dst.RightShield = src.RightShield;
		dst.skills = new List<int>(src.skills);
		dst.Statu = (int[])src.Statu.Clone();
	}

	/// <summary>
	/// The five skill slots, User.Stuff columns 13-17, with 999 for an empty slot.
	/// </summary>
	public List<int> StuffSkills(int stuffID)
	{
		List<int> skills = new List<int>();
		for (int i = 13; i <= 17; i++) {
			skills.Add(int.Parse(AF.User.Stuff[stuffID][i]));
		}
		return skills;
	}
}
