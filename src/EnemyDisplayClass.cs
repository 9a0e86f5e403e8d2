/*
 * One enemy of the bestiary list: its ID and element, kept so DisplaySkills can sort the list.
 */

public class EnemyDisplayClass {
	public int enmeyID;
	public int magic;
}
