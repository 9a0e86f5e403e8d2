/*
 * The status icon above a unit of an expedition fight. Act binds the unit, Renew reads which of
 * its statuses are on; the icon shows them in turn, a second each, and hides when none is.
 */
using UnityEngine;
using System.Collections.Generic;

public class Self_showstatus : MonoBehaviour
{
	/// <summary>
	/// One icon per status id.
	/// </summary>
	public List<Sprite> StatusSprites;
	StuffClass sc;
	List<int> on = new List<int>();
	float t;

	public void Act(StuffClass sc)
	{
		this.sc = sc;
		Renew();
	}

	public void Renew()
	{
		on = new List<int>();
		for (int i = 0; i < sc.Statu.Length; i++) {
			if (sc.Statu[i] > 0)
				on.Add(i);
		}
		GetComponent<SpriteRenderer>().enabled = on.Count > 0;
		t = 0;
	}

	void Update()
	{
		if (on.Count == 0)
			return;
		t += Time.deltaTime;
		GetComponent<SpriteRenderer>().sprite = StatusSprites[on[(int)t % on.Count]];
	}
}
