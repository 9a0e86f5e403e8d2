/*
 * Plays out one damage, instant-kill or heal event as a coroutine that waits for its popup number,
 * HP change and message in turn. ShowGetHurt adjusts the raw damage for gear, caps it, and then
 * follows the same display path as InstantKill. InstantKill skips the gear and cap steps.
 * ShowGetHurt and ShowGetHeal hand off to each other when Statu[34] is positive. They pass
 * reversed=true on the hand-off, so each redirect happens at most once and the pair cannot
 * recurse. HP only ever changes through ChangeSCHP, which is awaited before the target is tinted
 * and the message is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class AdvantureControl : MonoBehaviour
{
    IEnumerator ShowGetHurt(GameObject receiver, StuffClass ProvSC, StuffClass ReceSC, bool critical, int damage, bool reversed)
    {
        // With Statu[34] active, the damage amount is applied as a heal instead. Passing true
        // stops ShowGetHeal from bouncing it back here, and the yield break skips every damage
        // step below.
        if (ReceSC.Statu[34] > 0 && !reversed)
        {
            yield return StartCoroutine(ShowGetHeal(receiver, ReceSC, damage, true));
            yield break;
        }
        // Gear bonuses apply only when exactly one side has Stuff set; if both sides or neither
        // do, damage passes through unchanged.
        if (ProvSC.Stuff == true && ReceSC.Stuff == false)
        {
            if (ProvSC.StuffID == 45)
            {
                if (ReceSC.BOSS == true)
                {
                    // Adding 0.5 before the int cast rounds to nearest: 15 becomes 13.5 + 0.5,
                    // truncated to 14.
                    damage = (int)(damage * 0.9f + 0.5f);
                }
                else
                {
                    // For example, 15 × 1.1 = 16.5, plus 0.5 gives 17.
                    damage = (int)(damage * 1.1f + 0.5f);
                }
            }
        }
        else if (ReceSC.Stuff == true && ProvSC.Stuff == false)
        {
            if (ReceSC.StuffID == 19)
            {
                damage = (int)(damage * 0.9f + 0.5f);
            }
        }
        // The cap runs after the gear multipliers. A boosted 1500 is shown and dealt as 999 unless
        // the provider has skill 205, which lifts the cap.
        if (damage > 999 && !ProvSC.skills.Contains(205))
        {
            damage = 999;
        }
        GameObject my = Instantiate(AF.item.Damage, receiver.transform.position + new Vector3(0f, 25f, 0f), Quaternion.identity);
        Prefabs.Add(my);
        // SetParent keeps the world position by default, so the number stays where it was spawned
        // above the receiver.
        my.transform.SetParent(UA.Info[itemID].transform.parent.transform);
        my.GetComponent<Text>().text = damage.ToString();
        if (critical == true)
        {
            my.GetComponent<Text>().fontSize = 30;
            my.GetComponent<Outline>().effectColor = Color.red;
        }
        else
        {
            my.GetComponent<Text>().fontSize = 14;
            my.GetComponent<Outline>().effectColor = Color.black;
        }
        // Damage numbers start 25 units above the receiver and drift down to 10 above.
        my.GetComponent<Self_moveLerp>().act(receiver.transform.position + new Vector3(0f, 25f, 0f), receiver.transform.position + new Vector3(0f, 10f, 0f), 1f);
        // The shield save is checked only on a lethal hit, after the number is already on screen.
        // Random.Range(0, 100) returns 0–99, so rng < 30 succeeds 30 times in 100.
        if (damage >= ReceSC.HP)
        {
            if (ReceSC.skills.Contains(260) && (ReceSC.LeftShield || ReceSC.RightShield))
            {
                int rng = UnityEngine.Random.Range(0, 100);
                if (rng < 30)
                {
                    // Both shield branches run the same steps. On a save the method exits before
                    // ChangeSCHP, so HP, shaking and tint are all left untouched.
                    if (ReceSC.LeftShield)
                    {
                        yield return StartCoroutine(ShowSkill(260, ReceSC, receiver));
                        yield return new WaitForSeconds(0.5f);
                        InstanPartical(AF.item.Partical_Advanture[55], receiver.transform.position + new Vector3(0f, 15f, 0f));
                        yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(151)));
                        yield break;
                    }
                    else if (ReceSC.RightShield)
                    {
                        yield return StartCoroutine(ShowSkill(260, ReceSC, receiver));
                        yield return new WaitForSeconds(0.5f);
                        InstanPartical(AF.item.Partical_Advanture[55], receiver.transform.position + new Vector3(0f, 15f, 0f));
                        yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(151)));
                        yield break;
                    }
                }
            }
        }
        // HP is changed by the negated amount, and this coroutine waits until ChangeSCHP finishes
        // before the shake and tint begin.
        yield return StartCoroutine(ChangeSCHP(ReceSC, -damage, receiver));
        receiver.GetComponent<Self_shaking>().act(0.03f, 3);
        // Reading color on a missing SpriteRenderer throws. The catch then tints the UI Image, so
        // one path serves both sprite and UI targets.
        try
        {
            receiver.GetComponent<SpriteRenderer>().color = new Color(1f, 0.5f, 0.5f, 1f);
        }
        catch
        {
            receiver.GetComponent<Image>().color = new Color(1f, 0.5f, 0.5f, 1f);
        }
        if (damage == 0)
        {
            // A matching Name and StuffID means the receiver hit itself. That always happens for a
            // heal reversed through ShowGetHeal, which passes the receiver as provider. Such hits
            // get only the short zero-damage line.
            if (ProvSC.Name == ReceSC.Name && ProvSC.StuffID == ReceSC.StuffID)
            {
                yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(129)));
            }
            else
            {
                // Random.Range with int bounds excludes the upper bound, so the extra line comes
                // from strings 130 to 133.
                yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(129) + "," + ReceSC.Name + AF.MC.GetString(UnityEngine.Random.Range(130, 134))));
            }
        }
        else
        {
            if (!critical)
            {
                // Critical and normal hits share string 83 before the number and differ only in
                // the closing string, 85 or 84.
                yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(83) + damage.ToString() + AF.MC.GetString(84)));
            }
            else
            {
                yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(83) + damage.ToString() + AF.MC.GetString(85)));
            }
        }
        // The tint is cleared only after the message coroutine ends, so the target stays red for
        // as long as the text shows.
        try
        {
            receiver.GetComponent<SpriteRenderer>().color = Color.white;
        }
        catch
        {
            receiver.GetComponent<Image>().color = Color.white;
        }
        damage = 0;
        yield return new WaitForSeconds(0.5f);
        yield break;
    }
    /// <summary>
    /// Runs the same display, shield-save and HP path as ShowGetHurt. It differs in using damage
    /// exactly as given, with no Statu[34] redirect, no gear multipliers and no 999 cap. It is also
    /// not redirected into a heal.
    /// </summary>
    IEnumerator InstantKill(GameObject receiver, StuffClass ProvSC, StuffClass ReceSC, bool critical, int damage)
    {
        GameObject my = Instantiate(AF.item.Damage, receiver.transform.position + new Vector3(0f, 25f, 0f), Quaternion.identity);
        Prefabs.Add(my);
        my.transform.SetParent(UA.Info[itemID].transform.parent.transform);
        my.GetComponent<Text>().text = damage.ToString();
        if (critical == true)
        {
            my.GetComponent<Text>().fontSize = 30;
            my.GetComponent<Outline>().effectColor = Color.red;
        }
        else
        {
            my.GetComponent<Text>().fontSize = 14;
            my.GetComponent<Outline>().effectColor = Color.black;
        }
        my.GetComponent<Self_moveLerp>().act(receiver.transform.position + new Vector3(0f, 25f, 0f), receiver.transform.position + new Vector3(0f, 10f, 0f), 1f);
        if (damage >= ReceSC.HP)
        {
            if (ReceSC.skills.Contains(260) && (ReceSC.LeftShield || ReceSC.RightShield))
            {
                int rng = UnityEngine.Random.Range(0, 100);
                if (rng < 30)
                {
                    // Here the save needs only one shield of either kind, and the 30% chance works
                    // the same way as in ShowGetHurt.
                    yield return StartCoroutine(ShowSkill(260, ReceSC, receiver));
                    yield return new WaitForSeconds(0.5f);
                    InstanPartical(AF.item.Partical_Advanture[55], receiver.transform.position + new Vector3(0f, 15f, 0f));
                    yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(151)));
                    yield break;
                }
            }
        }
        yield return StartCoroutine(ChangeSCHP(ReceSC, -damage, receiver));
        receiver.GetComponent<Self_shaking>().act(0.03f, 3);
        try
        {
            receiver.GetComponent<SpriteRenderer>().color = new Color(1f, 0.5f, 0.5f, 1f);
        }
        catch
        {
            receiver.GetComponent<Image>().color = new Color(1f, 0.5f, 0.5f, 1f);
        }
        // The zero-damage and critical messages match ShowGetHurt, using the same strings 129–133
        // and 83–85.
        if (damage == 0)
        {
            if (ProvSC.Name == ReceSC.Name && ProvSC.StuffID == ReceSC.StuffID)
            {
                yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(129)));
            }
            else
            {
                yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(129) + "," + ReceSC.Name + AF.MC.GetString(UnityEngine.Random.Range(130, 134))));
            }
        }
        else
        {
            if (!critical)
            {
                yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(83) + damage.ToString() + AF.MC.GetString(84)));
            }
            else
            {
                yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(83) + damage.ToString() + AF.MC.GetString(85)));
            }
        }
        try
        {
            receiver.GetComponent<SpriteRenderer>().color = Color.white;
        }
        catch
        {
            receiver.GetComponent<Image>().color = Color.white;
        }
        damage = 0;
        yield return new WaitForSeconds(0.5f);
        yield break;
    }
    /// <summary>
    /// Heals start with the Statu[34] check. Otherwise the number floats upward from 10 to 15 units
    /// above the receiver, with a fixed size of 14 and a green outline.
    /// </summary>
    IEnumerator ShowGetHeal(GameObject receiver, StuffClass ReceSC, int heal, bool reversed)
    {
        if (ReceSC.Statu[34] > 0 && !reversed)
        {
            // The reversed heal goes through ShowGetHurt as non-critical damage from the receiver
            // to itself. So gear bonuses skip it, since both sides share the same Stuff flag,
            // while the 999 cap and the shield save still apply.
            yield return StartCoroutine(ShowGetHurt(receiver, ReceSC, ReceSC, false, heal, true));
            yield break;
        }
        else
        {
            GameObject my = Instantiate(AF.item.Damage, receiver.transform.position + new Vector3(0f, 10f, 0f), Quaternion.identity);
            Prefabs.Add(my);
            my.transform.SetParent(UA.Info[itemID].transform.parent.transform);
            my.GetComponent<Text>().text = heal.ToString();
            my.GetComponent<Text>().fontSize = 14;
            my.GetComponent<Outline>().effectColor = Color.green;
            my.GetComponent<Self_moveLerp>().act(receiver.transform.position + new Vector3(0f, 10f, 0f), receiver.transform.position + new Vector3(0f, 15f, 0f), 1f);
            // The positive amount is passed to ChangeSCHP, the same call that damage uses with a
            // negated value.
            yield return StartCoroutine(ChangeSCHP(ReceSC, heal, receiver));
        }
        try
        {
            // The green tint uses the same SpriteRenderer-then-Image fallback as the damage path,
            // and it is reset to white after the heal message.
            receiver.GetComponent<SpriteRenderer>().color = new Color(0f, 0.5f, 0f, 1f);
        }
        catch
        {
            receiver.GetComponent<Image>().color = new Color(0f, 0.5f, 0f, 1f);
        }
        yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(127) + heal.ToString() + " " + AF.MC.GetString(314) + "!"));
        try
        {
            receiver.GetComponent<SpriteRenderer>().color = Color.white;
        }
        catch
        {
            receiver.GetComponent<Image>().color = Color.white;
        }
        yield return new WaitForSeconds(0.5f);
    }
}
