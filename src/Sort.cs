/*
 * Re-sorts stored goods by columns 0 and 5 as text, then by column 4 numerically, and redraws from
 * 0.
 */
using UnityEngine;
using System.Linq;

public class Sort : MonoBehaviour {
	public DisplayStorage ds;
	public void Resort(){
		AF.User.Storage=AF.User.Storage.OrderBy(x=>x[0]).ThenBy(x=>x[5]).ThenBy(x=> int.Parse(x[4])).ToList();
		ds.Display(0);
	}
}
