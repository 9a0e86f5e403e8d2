/*
 * Plays an enemy of an expedition: "battle" loops its frames, "attack" lunges it 20 units toward
 * the hero and back, then goes on with "battle". EnemyID is the enemy's full id in the enemy
 * table; a prefab carries the id it stands for, the run sets it for the ids that share a prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyAnimator : MonoBehaviour
{
	public int EnemyID;
	public bool BigBoss;
	public List<Sprite> Sprites;
	/// <summary>
	/// A frame lasts speed * RegulatSpeed seconds, a lunge four frames.
	/// </summary>
	public float RegulatSpeed;
	string Animation;
	float speed;
	float t;
	Vector3 origin;

	public void Animate_start(float speed, string name)
	{
		if (Animation == "attack")
			transform.position = origin;
		this.speed = speed;
		Animation = name;
		t = 0;
		origin = transform.position;
	}

	void Update()
	{
		if (Animation == null)
			return;
		t += Time.deltaTime;
		float frame = t / (speed * RegulatSpeed);
		if (Animation == "attack") {
			if (frame >= 4) {
				transform.position = origin;
				Animate_start(speed, "battle");
				return;
			}
			transform.position = origin + new Vector3(-20 * (1 - Mathf.Abs(frame / 2 - 1)), 0, 0);
		}
		else if (Sprites.Count > 0) {
			GetComponent<SpriteRenderer>().sprite = Sprites[(int)frame % Sprites.Count];
		}
	}
}
