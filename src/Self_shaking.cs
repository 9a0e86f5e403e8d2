/*
 * Shakes its object: act(seconds, times) moves it 2 units right and left, each move lasting that
 * many seconds, then puts it back where it stood.
 */
using UnityEngine;

public class Self_shaking : MonoBehaviour
{
	float seconds;
	int times;
	float t;
	Vector3 origin;

	public void act(float seconds, int times)
	{
		if (this.times == 0)
			origin = transform.position;
		this.seconds = seconds;
		this.times = times;
		t = 0;
	}

	void Update()
	{
		if (times == 0)
			return;
		t += Time.deltaTime;
		if (t >= seconds) {
			t = 0;
			times--;
		}
		transform.position = times == 0 ? origin : origin + new Vector3(times % 2 == 0 ? 2 : -2, 0, 0);
	}
}
