/*
 * Slides its object from one point to another of its parent's space in the given seconds.
 */
using UnityEngine;

public class Self_localLerp : MonoBehaviour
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
		transform.localPosition = from;
	}

	void Update()
	{
		if (t < 0 || t > seconds)
			return;
		t += Time.deltaTime;
		transform.localPosition = Vector3.Lerp(from, to, t / seconds);
	}
}
