/*
 * Plain data record for one gear item, holding attack ranges, magic values, crafter and price as
 * integers.
 */
using UnityEngine;

public class GearClass
{
	public int gearID;
	public int ATKname;
	public int MATKname;
	public int ATKmin;
	public int ATKmax ;
	
	public int magic ;
	public int mATK_min ;
	public int mATK_max ;
	public int crafter ;
	public int price ;
}
