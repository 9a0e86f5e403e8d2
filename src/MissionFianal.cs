/*
 * The success or failure banner of an expedition lane: Reset plays it again, shrinking it from
 * twice its size to its own in half a second.
 */
using UnityEngine;

public class MissionFianal : MonoBehaviour
{
	float t = 1;

	public void Reset()
	{
		t = 0;
	}

	void Update()
	{
		if (t < 1) {
			t += 2 * Time.deltaTime;
			transform.localScale = Vector3.Lerp(new Vector3(2, 2, 1), new Vector3(1, 1, 1), t);
		}
	}
}
