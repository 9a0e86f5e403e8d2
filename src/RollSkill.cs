/*
 * Status and passive-skill rules of the expedition fights. Statu holds the turns a status has
 * left; a turn's end counts every one down. The petrify countdown (7) stops at 1, where FightAct
 * ends the unit. Status 18 guards against petrify. Skills 301-306 make enemies, mines, trees,
 * chests, mimics and food twice as likely on the walk.
 */
using UnityEngine;

public class RollSkill : MonoBehaviour
{
	/// <summary>
	/// Puts the status on for that many turns. A status already on, or petrify while status 18
	/// guards, is not applied and gives false.
	/// </summary>
	public bool PutStatusIntoStuffClass(ref StuffClass sc, int statusCode, int turns)
	{
		if (sc.Statu[statusCode] > 0)
			return false;
		if (statusCode == 7 && sc.Statu[18] > 0)
			return false;
		if (statusCode == 18)
			sc.Statu[7] = 0;
		sc.Statu[statusCode] = turns;
		return true;
	}

	public void RenewStatusInStuffClass(ref StuffClass sc)
	{
		for (int i = 0; i < sc.Statu.Length; i++) {
			if (i == 7) {
				if (sc.Statu[7] > 1)
					sc.Statu[7]--;
			} else if (sc.Statu[i] > 0) {
				sc.Statu[i]--;
			}
		}
	}

	/// <summary>
	/// Skills 236 and 237 raise strength and luck as HP runs low (see ChangeSCHP); a unit that
	/// comes in hurt starts the fight with them raised.
	/// </summary>
	public void RenewPassiveSkills(ref StuffClass sc)
	{
		float rate = 1 - (float)sc.HP / sc.Attribute[0];
		if (sc.skills.Contains(236))
			sc.Attribute[1] = (int)(sc.Attribute[1] * (1 + 3 * rate));
		if (sc.skills.Contains(237))
			sc.Attribute[4] = (int)(sc.Attribute[4] * (1 + 1 * rate));
	}

	public void RenewAdvantureControl(AdvantureControl ac, StuffClass hero)
	{
		if (hero.skills.Contains(301))
			ac.enemyrate *= 2;
		if (hero.skills.Contains(302))
			ac.minerate *= 2;
		if (hero.skills.Contains(303))
			ac.treerate *= 2;
		if (hero.skills.Contains(304))
			ac.chestrate *= 2;
		if (hero.skills.Contains(305))
			ac.mimicorate *= 2;
		if (hero.skills.Contains(306))
			ac.foodrate *= 2;
	}
}
