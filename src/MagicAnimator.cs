/*
 * Plays an endless enchanting show around a crystal and a gear sprite. reset starts the work
 * coroutine, which moves the crystal through Self_randommove, drives the crafter's
 * CharacterAnimator reached through CraftControl.stuff, toggles the particle objects, plays sounds
 * through AF.MC and recolours the gear outline. Each pass starts the next one, so the loop keeps
 * going until close stops every coroutine and puts the objects back at rest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagicAnimator : MonoBehaviour {

	/// <summary>
	/// Switched on one after the other during a pass, and switched off again at the end of the pass
	/// and in close.
	/// </summary>
	public GameObject Partical0;
	public GameObject Partical1;
	public GameObject Crystal;
	public Transform RotateCenter;
	/// <summary>
	/// Rest position of the crystal: close snaps it here, and each pass glides it back here at the
	/// end.
	/// </summary>
	public Transform MagicDefult;
	public GameObject Gear;

	public AudioSource ASdrak;
	public AudioSource ASice;
	public AudioSource ASLongDark;
	public AudioSource ASFire;

	/// <summary>
	/// Every call starts another loop, because work reschedules itself at its end; only close ends
	/// it.
	/// </summary>
	public void reset(){
		StartCoroutine (work ());
	}

	public void close(){
		StopAllCoroutines ();
		Partical0.SetActive (false);
		Partical1.SetActive (false);
		Gear.SetActive (false);
		Crystal.GetComponent<Self_randommove> ().FalseAllMoves ();
		Crystal.transform.position = MagicDefult.position;
        // A failure while reaching the crafter's animator or weapon sprite, such as a missing
        // CraftControl or stuff, is swallowed so the reset above still counts as done.
        try {
            CharacterAnimator CA = this.GetComponent<CraftControl>().stuff.GetComponent<CharacterAnimator>();

            CA.LeftHandWeapon.GetComponentInChildren<SpriteRenderer>().color = Color.white;

            CA.Animate_start(1, "idle");
        }
        catch {

        }
	}

	IEnumerator work()
	{
		Gear.SetActive (false);
		Partical0.SetActive (false);
		Partical1.SetActive (false);
		Self_randommove SR = Crystal.GetComponent<Self_randommove> ();
		CharacterAnimator CA = GetComponent<CraftControl> ().stuff.GetComponent<CharacterAnimator> ();
		CA.Animate_start (1, "front");
		yield return new WaitForSeconds (1);
		SR.speed = 0.2f;
		SR.Move (RotateCenter.position);
		CA.Animate_start (2, "front");
		AF.MC.PlayAudio(ASdrak);
		yield return new WaitForSeconds (2 + 2);
		CA.Animate_start (0.8f, "front");
		SR.speed = 1;
		SR.Move (RotateCenter.position - new Vector3 (16, 0, 0));
		yield return new WaitForSeconds (1);
		AF.MC.PlayAudio(ASFire);
		Partical0.SetActive (true);
		SR.speed = 1;
		SR.Move (RotateCenter.position + new Vector3 (16, 0, 0));
		yield return new WaitForSeconds (1);
		AF.MC.PlayAudio(ASFire);
		Partical1.SetActive (true);
		yield return new WaitForSeconds (2);
		Gear.SetActive (true);
		AF.MC.PlayAudio(ASice);
		// The gear sprite index is the first field of the user's Temp row for CraftControl.GearID,
		// parsed as an int, so that field must be a valid index into AF.item.GearList.
		Gear.GetComponent<SpriteRenderer> ().sprite = AF.item.GearList[int.Parse(AF.User.Temp[GetComponent<CraftControl>().GearID][0])];
		Gear.GetComponent<SpriteOutline> ().enabled = false;
		Self_randommove SRR = Gear.GetComponent<Self_randommove> ();
		SRR.FalseAllMoves ();
		// The gear appears 16 units left of the centre, where the crystal was just sent. The two
		// then swap sides twice before the gear settles at the centre.
		Gear.transform.position = RotateCenter.position - new Vector3 (16, 0, 0);
		Instantiate (AF.item.Partical_Shop[1], Gear.transform.position, Quaternion.identity);
		yield return new WaitForSeconds (2);
		SR.speed = 1;
		SR.Move (RotateCenter.position - new Vector3 (16, 0, 0));
		SRR.speed = 1;
		SRR.Move (RotateCenter.position + new Vector3 (16, 0, 0));
		yield return new WaitForSeconds (2);
		SR.speed = 1;
		SR.Move (RotateCenter.position + new Vector3 (16, 0, 0));
		SRR.speed = 1;
		SRR.Move (RotateCenter.position - new Vector3 (16, 0, 0));
		yield return new WaitForSeconds (2);
		// Spin rate doubles in three stages, -65, -130 and then -260 degrees per second, while
		// outline recolouring speeds up from once a second to twice a second.
		SR.degreesPerSecond = -65;
		SR.MoveCircle ();
		SRR.speed = 1;
		SRR.Move (RotateCenter.position);
		yield return new WaitForSeconds (1);
		AF.MC.PlayAudio(ASLongDark);
		Gear.GetComponent<SpriteOutline> ().enabled = true;
		Gear.GetComponent<SpriteOutline> ().color = RandomColor ();
		yield return new WaitForSeconds (1);
		Gear.GetComponent<SpriteOutline> ().color = RandomColor ();
		yield return new WaitForSeconds (1);
		Gear.GetComponent<SpriteOutline> ().color = RandomColor ();
		yield return new WaitForSeconds (1);
		Gear.GetComponent<SpriteOutline> ().color = RandomColor ();
		CA.Animate_start (0.5f, "front");
		SR.degreesPerSecond = -130;
		SR.MoveCircle ();
		AF.MC.PlayAudio(ASLongDark);
		yield return new WaitForSeconds (0.5f);
		Gear.GetComponent<SpriteOutline> ().color = RandomColor ();
		yield return new WaitForSeconds (0.5f);
		Gear.GetComponent<SpriteOutline> ().color = RandomColor ();
		yield return new WaitForSeconds (0.5f);
		Gear.GetComponent<SpriteOutline> ().color = RandomColor ();
		yield return new WaitForSeconds (0.5f);
		Gear.GetComponent<SpriteOutline> ().color = RandomColor ();
		CA.Animate_start (0.25f, "front");
		SR.degreesPerSecond = -260;
		SR.MoveCircle ();
		AF.MC.PlayAudio(ASLongDark);
		yield return new WaitForSeconds (0.5f);
		Gear.GetComponent<SpriteOutline> ().color = RandomColor ();
		yield return new WaitForSeconds (0.5f);
		Gear.GetComponent<SpriteOutline> ().color = RandomColor ();
		yield return new WaitForSeconds (0.5f);
		Gear.GetComponent<SpriteOutline> ().color = RandomColor ();
		yield return new WaitForSeconds (0.5f);
		Gear.GetComponent<SpriteOutline> ().color = RandomColor ();
		// A burst at the gear's final spot, then the gear hides and the crystal returns to rest
		// before the two-second pause ahead of the next pass.
		Instantiate (AF.item.Partical_Shop[1], Gear.transform.position, Quaternion.identity);
		Gear.SetActive (false);
		SR.speed = 1;
		SR.Move (MagicDefult.position);
		CA.Animate_start (1, "front");
		Partical0.SetActive (false);
		Partical1.SetActive (false);

		yield return new WaitForSeconds (2);
		// Restarting from inside makes the loop endless; the waits in one pass add up to 25
		// seconds (1+4+1+1+2+2+2+2+1+1+1+1+2+2+2).
		StartCoroutine (work());
	}

	/// <summary>
	/// Picks one of the first six AF.MagicColor entries, since Random.Range with int bounds
	/// excludes 6. Dividing by 255 scales every channel, alpha included, so stored colours are on a
	/// 0–255 scale: (255,128,0,255) becomes about (1,0.5,0,1).
	/// </summary>
	Color RandomColor()
	{
		Color A = new Color ();
		int i = 0;
		i = Random.Range (0, 6);
		A = AF.MagicColor [i] / 255;
		return A;
	}
}
