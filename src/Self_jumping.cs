/*
 * Bounces the object in place while enabled, like the "End" marker of a speech bubble that has
 * finished its line. Disabling it puts the object back where it started.
 */
using UnityEngine;

public class Self_jumping : MonoBehaviour {
	float height = 3;
	float speed = 8;
	Vector3 origin;
	float time;

	void OnEnable(){
		origin = transform.localPosition;
		time = 0;
	}

	void Update(){
		time += Time.deltaTime;
		transform.localPosition = origin + new Vector3(0, Mathf.Abs(Mathf.Sin(time * speed)) * height, 0);
	}

	void OnDisable(){
		transform.localPosition = origin;
	}
}
