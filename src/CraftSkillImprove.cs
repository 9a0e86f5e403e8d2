/*
 * The crafting bonuses that reach one station: the skills of its own worker and of the workers at
 * the stations whose skills share with it (MainControl.CheckImprove). CraftControl counts them.
 */
using System.Collections.Generic;

public class CraftSkillImprove
{
	public List<int> Skills = new List<int>();

	public void PutAddIntoCSI(CraftTableClass source)
	{
		if (source.StuffSkills != null)
		{
			Skills.AddRange(source.StuffSkills);
		}
	}

	public int Count(int skillID)
	{
		return Skills.FindAll(s => s == skillID).Count;
	}
}
