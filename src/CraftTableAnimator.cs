/*
 * Loops a crafting animation on the worker at the table: reset starts the work coroutine, and
 * close stops it and returns the worker to idle. Each pass reads the crafted gear's row. For each
 * filled ingredient slot it plays grab, saw and bottle steps with sounds and particles, then the
 * pass restarts itself. A CraftControl on the same object must supply stuff and GearID.
 */
using UnityEngine;
using System.Collections;

public class CraftTableAnimator : MonoBehaviour
{
    public GameObject Saw;
    public Sprite Saw_prefab;
    public GameObject Wood;
    public GameObject Box;
    public GameObject Bottle;
    public Sprite Bottle_prefab;
    public AudioSource ASWood;
    public AudioSource ASGrab;
    public AudioSource ASBuble;
    /// <summary>
    /// Each call starts another coroutine, so two calls without close run two loops at once.
    /// </summary>
    public void reset()
    {
        StartCoroutine(work());
    }
    public void close()
    {
        // Stopping all coroutines ends the self-restarting loop; any exception while setting the
        // worker back to idle is swallowed.
        StopAllCoroutines();
        try
        {
            CharacterAnimator C = GetComponent<CraftControl>().stuff.GetComponent<CharacterAnimator>();
            C.Animate_start(1f, "idle");
        }
        catch { }
    }

    IEnumerator work()
    {
        CharacterAnimator _CA = GetComponent<CraftControl>().stuff.GetComponent<CharacterAnimator>();
        int gearID = GetComponent<CraftControl>().GearID;
        for (int i = 0; i < 3; i++)
        {
            // Columns 17, 19 and 21 hold the ingredient gear IDs, and an empty column skips that
            // slot.
            if (!string.IsNullOrEmpty(AF.Sys.Gear[gearID][17 + i * 2]))
            {
                _CA.Animate_start(1f, "front");
                yield return new WaitForSeconds(1f);
                Box.GetComponent<Self_resize>().enabled = true;
                AF.MC.PlayAudio(ASGrab);

                yield return new WaitForSeconds(1f);
                _CA.ItemGrabWave(1f, true, true, false, AF.item.GearList[int.Parse(AF.Sys.Gear[gearID][17 + i * 2])]);
                yield return new WaitForSeconds(0.5f);
                Instantiate(AF.item.Partical_Shop[1], _CA.LeftleftHandWeapon.transform.GetComponentInChildren<SpriteRenderer>().transform.position, Quaternion.identity);
                yield return new WaitForSeconds(1f);
                _CA.Animate_start(1f, "left");

                yield return new WaitForSeconds(1f);
                // The table saw is hidden while the worker swings its sprite in three strikes 1 s
                // apart, then shown again.
                Saw.SetActive(false);
                for (int k = 0; k < 3; k++)
                {
                    AF.MC.PlayAudio(ASWood);
                    _CA.ItemGrabWave(0.5f, true, true, true, Saw_prefab);
                    Instantiate(AF.item.Partical_Shop[6], Wood.transform.position, Quaternion.identity);
                    yield return new WaitForSeconds(1f);
                }
                Saw.SetActive(true);
                _CA.Animate_start(1f, "right");

                Bottle.GetComponent<Self_resize>().enabled = true;
                yield return new WaitForSeconds(1f);
                _CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
                _CA.ItemGrabWave(1f, true, false, false, Bottle_prefab);
                AF.MC.PlayAudio(ASBuble);
                Instantiate(AF.item.Partical_Shop[5], _CA.LeftHandWeapon.transform.GetComponentInChildren<SpriteRenderer>().transform.position, Quaternion.identity);

                yield return new WaitForSeconds(1.5f);
            }
        }
        // Starting a fresh coroutine, a frame later, makes the sequence repeat until close. With
        // all three slots filled, a pass lasts 3 × 10 s = 30 s.
        yield return null;
        StartCoroutine(work());
    }
}
