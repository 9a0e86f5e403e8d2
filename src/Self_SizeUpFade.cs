/*
 * A popping icon: act grows it to one and a half times its size while it fades out over a
 * second, then it is gone.
 */
using UnityEngine;

public class Self_SizeUpFade : MonoBehaviour
{
	float t = -1;
	Vector3 size;

	public void act()
	{
		t = 0;
		size = transform.localScale;
	}

	void Update()
	{
		if (t < 0)
			return;
		t += Time.deltaTime;
		transform.localScale = size * (1 + 0.5f * Mathf.Min(t, 1));
		Color c = GetComponent<SpriteRenderer>().color;
		GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, 1 - Mathf.Min(t, 1));
		if (t >= 1)
			Destroy(gameObject);
	}
}
