/*
 * The visitor who walks in from the door to the counter and talks. ShowNewNPC is a customer for a
 * sale: the price (more with the boss skill Bargaining) is paid at once, and a random townsperson
 * comes in, thanks the shop for it in a bubble and leaves. Story events bring in a given person
 * with MoveIn and send them off with MoveOut.
 */
using UnityEngine;
using System.Collections;

public class NPCmoveInAndTalk : MonoBehaviour {
	public SpriteRenderer SR;
	public Vector3 Door;
	public Vector3 Counter;
	/// <summary>
	/// Seconds the walk from the door to the counter takes.
	/// </summary>
	float WalkTime = 1;

	public void ShowNewNPC(int price){
		price = (int)(price * (1 + 0.05f * (AF.User.bossskills[0] + 1)));
		AF.MC.setmoney(AF.MC.getmoney() + price);
		StopAllCoroutines();
		StartCoroutine(Buy(price));
	}

	IEnumerator Buy(int price){
		yield return StartCoroutine(Walk(Random.Range(100, 164), Door, Counter));
		GetComponent<CharacterSpeak>().Speak(AF.MC.GetString(296) + " " + price.ToString() + " G", 0.5f, true);
		yield return new WaitForSeconds(2);
		yield return StartCoroutine(Walk(-1, Counter, Door));
	}

	public void MoveIn(int people){
		StopAllCoroutines();
		StartCoroutine(Walk(people, transform.position, Counter));
	}

	public void MoveOut(){
		StopAllCoroutines();
		StartCoroutine(Walk(-1, transform.position, Door));
	}

	/// <summary>
	/// People -1 keeps the person who is already there.
	/// </summary>
	IEnumerator Walk(int people, Vector3 from, Vector3 to){
		if (people >= 0) {
			SR.sprite = AF.item.Character[people];
		}
		for (float t = 0; t < WalkTime; t += Time.deltaTime) {
			transform.position = Vector3.Lerp(from, to, t / WalkTime);
			yield return null;
		}
		transform.position = to;
	}
}
