/*
 * One work station as MainControl.ResetCraftTables records it: where it stands, its CraftControl,
 * and the worker with that worker's skills (StuffID 0 and no skills when nobody works there).
 */
using System.Collections.Generic;

public class CraftTableClass
{
	public int ItemCode;
	public int ItemID;
	public int StuffID;
	public CraftControl CC;
	public List<int> StuffSkills;
}
