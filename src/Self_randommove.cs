/*
 * Moves an object toward a target at speed, or spins it in place at degreesPerSecond, until
 * FalseAllMoves stops both.
 */
using UnityEngine;

public class Self_randommove : MonoBehaviour
{
	public float speed = 1;
	public float degreesPerSecond;
	Vector3 target;
	bool moving;
	bool circling;

	void Update()
	{
		if (moving)
		{
			transform.position = Vector3.Lerp(transform.position, target, speed * Time.deltaTime * 5);
		}
		else if (circling)
		{
			transform.Rotate(0, 0, degreesPerSecond * Time.deltaTime);
		}
	}

	public void Move(Vector3 Target)
	{
		target = Target;
		circling = false;
		moving = true;
	}

	public void MoveCircle()
	{
		moving = false;
		circling = true;
	}

	public void FalseAllMoves()
	{
		moving = false;
		circling = false;
	}
}
