/*
 * Slides its object from one world point to another in the given seconds.
 */
using UnityEngine;

public class Self_moveLerp : MonoBehaviour
{
	Vector3 from, to;
	float seconds;
	float t = -1;

	public void act(Vector3 from, Vector3 to, float seconds)
	{
		this.from = from;
		this.to = to;
		this.seconds = seconds;
		t = 0;
		transform.position = from;
	}

	void Update()
	{
		if (t < 0 || t > seconds)
			return;
		t += Time.deltaTime;
		transform.position = Vector3.Lerp(from, to, t / seconds);
	}
}
