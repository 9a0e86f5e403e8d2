/*
 * One-shot grab effect: enabling the component swells the object and lets it shrink back, after
 * which the component switches itself off again.
 */
using UnityEngine;
using System.Collections;

public class Self_resize : MonoBehaviour
{
	float size = 1.2f;
	Vector3 OriginalScale;
	bool resizing;

	void OnEnable()
	{
		if (!resizing) { OriginalScale = transform.localScale; }
		StartCoroutine(resize());
	}

	IEnumerator resize()
	{
		resizing = true;
		transform.localScale = OriginalScale * size;
		yield return new WaitForSeconds(0.3f);
		transform.localScale = OriginalScale;
		resizing = false;
		enabled = false;
	}
}
