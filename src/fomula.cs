/*
 * The game's formulas: turn order, critical hits and damage in the expedition fights, the name of
 * a made item, the cost of a job and the EXP a level needs.
 */
using UnityEngine;

public class fomula : MonoBehaviour
{
	/// <summary>
	/// The faster unit (Attribute[2]) acts first; on a tie a coin decides.
	/// </summary>
	public bool AttackFirst(StuffClass me, StuffClass enemy)
	{
		if (me.Attribute[2] != enemy.Attribute[2])
			return me.Attribute[2] > enemy.Attribute[2];
		return Random.Range(0, 2) == 0;
	}

	/// <summary>
	/// 5% plus a tenth of the luck (LUK, Attribute[5]) the attacker has over the defender, 1% to
	/// 50%.
	/// </summary>
	public bool CriticalCauculate(StuffClass att, StuffClass def)
	{
		int rate = 5 + (att.Attribute[5] - def.Attribute[5]) / 10;
		rate = Mathf.Clamp(rate, 1, 50);
		return Random.Range(0, 100) < rate;
	}

	/// <summary>
	/// One hand's blow: its attack roll plus STR (Attribute[1]), less a defence roll and VIT
	/// (Attribute[4]), plus its element part through MagicDamageCalculat. A critical
	/// doubles it. Status 25 halves the attack, status 19 halves what the defender takes.
	/// </summary>
	public int DamageCalculate(StuffClass att, StuffClass def, bool critical, bool leftHand)
	{
		int atk, magic, matk;
		if (leftHand) {
			atk = Random.Range(att.ATKmin0, att.ATKmax0 + 1);
			magic = att.magic0;
			matk = Random.Range(att.MATKmin0, att.MATKmax0 + 1);
		} else {
			atk = Random.Range(att.ATKmin1, att.ATKmax1 + 1);
			magic = att.magic1;
			matk = Random.Range(att.MATKmin1, att.MATKmax1 + 1);
		}
		int damage = 0;
		if (atk > 0)
			damage = atk + att.Attribute[1] - Random.Range(def.DEFmin, def.DEFmax + 1) - def.Attribute[4];
		if (damage < 0)
			damage = 0;
		if (magic > 0 && matk > 0)
			damage += MagicDamageCalculat(att, def, magic, matk);
		if (att.Statu[25] > 0)
			damage /= 2;
		if (def.Statu[19] > 0)
			damage /= 2;
		if (critical)
			damage *= 2;
		return damage;
	}

	/// <summary>
	/// power plus INT (Attribute[3]), less the receiver's defence roll for that element.
	/// Elements pair 1-2, 3-4, 5-6: against the opposite element the result is 1.5 times, against
	/// the same 0.5 times. Status 21 halves it.
	/// </summary>
	public int MagicDamageCalculat(StuffClass prov, StuffClass rece, int element, int power)
	{
		int damage = power + prov.Attribute[3];
		if (element > 0) {
			damage -= Random.Range(rece.MDEFmin[element - 1], rece.MDEFmax[element - 1] + 1);
			int opposite = element % 2 == 0 ? element - 1 : element + 1;
			if (rece.magic0 == opposite)
				damage = (int)(damage * 1.5f);
			else if (rece.magic0 == element)
				damage = damage / 2;
		}
		if (rece.Statu[21] > 0)
			damage /= 2;
		if (damage < 0)
			damage = 0;
		return damage;
	}

	/// <summary>
	/// The title for ATKname, the title for MATKname, then the item's name.
	/// </summary>
	public string GearNameGenerater(GearClass g)
	{
		return AF.Sys.ReadString("Nametitle", "ATK" + AF.Lang[AF.LanguageSetting], g.ATKname)
			+ AF.Sys.ReadString("Nametitle", "MATK" + AF.Lang[AF.LanguageSetting], g.MATKname)
			+ AF.Sys.Gear[g.gearID][1 + AF.LanguageSetting];
	}

	/// <summary>
	/// The worker's wage, the sum of its attributes 1-5; making an item adds a tenth of its price,
	/// and the boss skill Frugal takes a share off the whole.
	/// </summary>
	public int CostCalculate(int stuffID, int gearID)
	{
		int cost = 0;
		for (int i = 1; i < 6; i++) {
			cost += int.Parse(AF.User.Stuff[stuffID][1 + i * 2]);
		}
		if (gearID > 0)
			cost = (int)((cost + int.Parse(AF.Sys.Gear[gearID][14]) / 10) * (1 - 0.1f * (AF.User.bossskills[2] + 1)));
		return cost;
	}

	/// <summary>
	/// HP rises in bigger steps, so a level of it needs twice its value; the other attributes
	/// need ten times theirs.
	/// </summary>
	public int HPEXP(int level)
	{
		return level * 2;
	}

	public int Exp(int level)
	{
		return level * 10;
	}
}
