/*
 * One unit of an expedition fight, the hired hero or an enemy. StuffDBmanager fills it from the
 * save and the tables, the fight code changes it in place. Attribute holds HP, STR, DEX (speed),
 * INT, VIT and LUK (0 to 5), Attribute_o the same without gear. Slot 0 is the left hand,
 * slot 1 the right. Statu counts the turns left of each status id.
 */
using System.Collections.Generic;

public class StuffClass
{
	public string Name;
	public string PlainName;
	public int StuffID;
	public bool Stuff;
	public bool BOSS;
	public bool steal;
	public int HP;
	public int[] Attribute = new int[6];
	public int[] Attribute_o = new int[6];
	public int ATKmin0, ATKmax0, ATKmin1, ATKmax1;
	public int MATKmin0, MATKmax0, MATKmin1, MATKmax1;
	public int magic0, magic1;
	public int DEFmin, DEFmax;
	public int[] MDEFmin = new int[6];
	public int[] MDEFmax = new int[6];
	public bool LeftShield, RightShield;
	public List<int> skills = new List<int>();
	public int[] Statu = new int[35];
}
