/*
 * Runs one melee skill as a Unity coroutine inside the partial AdvantureControl. MeleeSkills picks
 * attacker and defender from the IsStuff and hitself flags, finds which of two attack slots
 * (ATKmin0, ATKmin1) are live, then branches on skillID into one of several skill families. Each
 * family loops over the live slots, plays MeleeSkillsAnimator, usually rolls Hit, computes damage
 * with AF.fomula.DamageCalculate and passes it to MeleeAttackHitResult, yielding on text, hit
 * effects and timed waits so each step plays in order. State is shared through Mystuff, Myenemy,
 * Stuff, GOs[position] and the critical parameter, which one family changes mid-run. Side effects
 * include particles, weapon outline colours, status effects, heals, self-damage and item theft
 * into the inventory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Data;
public partial class AdvantureControl : MonoBehaviour
{
#region combat control
    /// <summary>
    /// The caller must run this with StartCoroutine and wait on it to keep turn order. IsStuff true
    /// means Mystuff attacks and false means Myenemy attacks; hitself turns the attack on the
    /// attacker itself. critical is a plain parameter that the critical family may overwrite, and
    /// conter is passed unchanged to every MeleeAttackHitResult call. Several branches end the
    /// whole coroutine early with yield break, which also skips any slot not yet swung.
    /// </summary>
    IEnumerator MeleeSkills(bool IsStuff,bool critical, bool hitself, int skillID, bool conter)
    {
        // Both locals are reassigned in every branch below, so attacker and defender always end up
        // as Mystuff or Myenemy.
        StuffClass attacker = new StuffClass();
        StuffClass defender = new StuffClass();
        GameObject attackergo;
        GameObject defendergo;
        // There are four outcomes: player hits enemy, player hits self, enemy hits player and
        // enemy hits self. Mystuff always pairs with the Stuff object and Myenemy with
        // GOs[position]. With hitself, defendergo is the attacker's own object, so misses, shakes
        // and hit effects land on it.
        if (IsStuff)
        {
            attacker = Mystuff;
            attackergo = Stuff;
            if (hitself)
            {
                defender = attacker;
                defendergo = attackergo;
            }
            else
            {
                defender = Myenemy;
                defendergo = GOs[position];
            }
        }
        else
        {
            attacker = Myenemy;
            attackergo = GOs[position];
            if (hitself)
            {
                defender = attacker;
                defendergo = attackergo;
            }
            else
            {
                defender = Mystuff;
                defendergo = Stuff;
            }
        }

        // atk0 and atk1 mark which attack slot has a positive ATKmin. Slot 0 is later passed to
        // DamageCalculate as true and slot 1 as false.
        bool atk0 = false;
        bool atk1 = false;
        if (attacker.ATKmin0 > 0)
        {
            atk0 = true;
        }
        else
        {
            atk0 = false;
        }

        if (attacker.ATKmin1 > 0)
        {
            atk1 = true;
        }
        else
        {
            atk1 = false;
        }

        // Only the player is stopped here when both slots are empty. An enemy with no live slot
        // still takes the else path, but start becomes 1 and end 0, so no loop below runs and only
        // the opening text and wait play.
        if (IsStuff && atk0 == false && atk1 == false)
        {
            yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(68)));
        }
        else
        {
            // The announcement names Mystuff first and Myenemy second, whichever side is
            // attacking.
            yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(69) + Myenemy.Name));
            yield return new WaitForSeconds(0.5f);
            // start and end bound every slot loop below. Both slots live gives 0..1, only slot 0
            // gives 0..0, and only slot 1 gives 1..1.
            int start = 0;
            int end = 0;
            if (atk1)
            {
                end = 1;
            }
            if (!atk0)
            {
                start = 1;
            }
            // Multi-swing family: each live slot swings skillID + 2 times, so the swing count
            // follows these skills' numeric values in AF.SkillList. Unlike the other families,
            // knockouts are checked after every landed swing.
            if (skillID == (int)AF.SkillList.fullforcestrike || skillID == (int)AF.SkillList.defenceforcestrike || skillID == (int)AF.SkillList.powerimpale)
            {
//MeleeSkills0==========================================================================================
                for (var j = start; j <= end; j++)
                {
                    for (int i = 0; i < skillID + 2; i++)
                    {
                        // Each swing plays with a 0.5 duration, against 1 in the other families.
                        MeleeSkillsAnimator(IsStuff, j, 0.5f);
                        // This family and the drain, element and status families pass the real
                        // skillID to Hit. The later families pass -1 or skip Hit entirely.
                        if (!Hit(attacker, defender, skillID))
                        {
                            yield return new WaitForSeconds(0.5f);
                            // A miss spawns the Miss prefab 15 units above the defender, records
                            // it in Prefabs and parents it under UA.AdvantureBase[itemID]. It then
                            // drifts up to 25 units over one second while the defender shakes.
                            // continue skips the knockout checks and the 0.8 second pause, so the
                            // next swing starts at once.
                            GameObject Miss = (GameObject)Instantiate(AF.item.Miss, defendergo.transform.position + new Vector3(0, 15f, 0), Quaternion.identity);
                            Prefabs.Add(Miss);
                            Miss.transform.parent = UA.AdvantureBase[itemID].transform;
                            Miss.GetComponent<Self_moveLerp>().act(defendergo.transform.position + new Vector3(0, 15f, 0), defendergo.transform.position + new Vector3(0, 25f, 0), 1f);
                            defendergo.GetComponent<Self_shaking>().act(0.5f, 1);
                            continue;
                        }
                        // Slot 0 and slot 1 differ only in the flag passed to DamageCalculate.
                        if (j == 0)
                        {
                            yield return StartCoroutine(ShowHits(defendergo, critical));
                            int damage = AF.fomula.DamageCalculate(attacker, defender, critical, true);
                            // A result of zero or less never reaches MeleeAttackHitResult; message
                            // 128 is shown instead.
                            if (damage > 0)
                            {
                                yield return StartCoroutine(MeleeAttackHitResult(IsStuff, hitself, damage, critical, conter));
                            }
                            else
                            {
                                yield return ShowText(AF.MC.GetString(128));
                            }
                        }
                        else
                        {
                            yield return StartCoroutine(ShowHits(defendergo, critical));
                            int damage = AF.fomula.DamageCalculate(attacker, defender, critical, false);
                            if (damage > 0)
                            {

                                yield return StartCoroutine(MeleeAttackHitResult(IsStuff, hitself, damage, critical, conter));
                            }
                            else
                            {
                                yield return ShowText(AF.MC.GetString(128));
                            }
                        }
                        // Both sides are checked after every landed swing, whoever attacked.
                        // Without autorevive the coroutine ends. With it, CheckSkill269 runs and
                        // HP is tested again, so a revive that leaves HP at zero or below still
                        // ends the coroutine.
                        if (Mystuff.HP <= 0)
                        {
                            if (Mystuff.skills.Contains((int)AF.SkillList.autorevive))
                            {
                                yield return StartCoroutine(CheckSkill269(Mystuff, Stuff));
                            }
                            else
                            {
                                yield break;
                            }
                        }
                        if (Mystuff.HP <= 0)
                        {
                            yield break;
                        }
                        if (Myenemy.HP <= 0)
                        {
                            if (Myenemy.skills.Contains((int)AF.SkillList.autorevive))
                            {
                                yield return StartCoroutine(CheckSkill269(Myenemy, GOs[position]));
                            }
                            else
                            {
                                yield break;
                            }
                        }
                        if (Myenemy.HP <= 0)
                        {
                            yield break;
                        }
                        // The pause between swings is only reached when both sides are still above
                        // zero HP.
                        yield return new WaitForSeconds(0.8f);
                    }
                }
            }
//MeleeSkills1==========================================================================================
            else if (skillID == (int)AF.SkillList.focusingstrike || skillID == (int)AF.SkillList.escalatingstrick)
            {
                // Drain family (focusingstrike, escalatingstrick): each live slot gets one swing,
                // and the attacker is healed from the damage it deals. totaldamage and totalheal
                // are reset for each slot, so slot 1 never carries over slot 0's numbers.
                for (var j = start; j <= end; j++)
                {
                    int totaldamage = 0;
                    int totalheal = 0;
                    MeleeSkillsAnimator(IsStuff, j, 1f);
                    if (Hit(attacker, defender, skillID))
                    {
                        if (j == 0)
                        {
                            totaldamage += AF.fomula.DamageCalculate(attacker, defender, critical, true);
                        }
                        else
                        {
                            totaldamage += AF.fomula.DamageCalculate(attacker, defender, critical, false);
                        }
                        // The attacker's HP is tested after damage is computed but before it is
                        // dealt. With autorevive, CheckSkill269 revives the attacker. The second test ends the coroutine if HP is
                        // still zero or below.
                        if (attacker.HP <= 0)
                        {
                            if (attacker.skills.Contains((int)AF.SkillList.autorevive))
                            {
                                yield return StartCoroutine(CheckSkill269(attacker, attackergo));
                            }
                            else
                            {
                                yield break;
                            }
                        }
                        if (attacker.HP <= 0)
                        {
                            yield break;
                        }
                        // focusingstrike heals half the damage, rounded half up: 7 damage gives
                        // (int)(3.5 + 0.5) = 4. escalatingstrick heals the full damage.
                        if (skillID == (int)AF.SkillList.focusingstrike)
                        {
                            totalheal += (int)(totaldamage * 0.5f + 0.5f);
                        }

                        else
                        {
                            totalheal += totaldamage;
                        }
                        // Damage is dealt to the defender before particle 0 and ShowGetHeal play
                        // on the attacker.
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(ShowHits(defendergo, critical));
                        yield return StartCoroutine(MeleeAttackHitResult(IsStuff, hitself, totaldamage, critical, conter));
                        InstanPartical(AF.item.Partical_Advanture[0], attackergo.transform.position + new Vector3(0, 15f, 0));
                        yield return StartCoroutine(ShowGetHeal(attackergo, attacker, totalheal, false));
                    }
                    else
                    {
                        // A miss deals no damage and gives no heal.
                        yield return StartCoroutine(ShowMiss(defendergo, attacker.Name));
                    }
                }
            }
//MeleeSkills2==========================================================================================
            else if (skillID == (int)AF.SkillList.FireWeaponOil || skillID == (int)AF.SkillList.ThunderWeaponWater || skillID == (int)AF.SkillList.wind_soil_cilc || skillID == (int)AF.SkillList.water_fire_cilc || skillID == (int)AF.SkillList.FireWeapon || skillID == (int)AF.SkillList.IceWeapon || skillID == (int)AF.SkillList.ThunderWeapon || skillID == (int)AF.SkillList.SoilWeapon || skillID == (int)AF.SkillList.LightWeapon || skillID == (int)AF.SkillList.DarkWeaponn)
            {
                // Element family: conterattacker is filled from attacker by PutSCinSC and then
                // reshaped per skill. Hit and DamageCalculate below use conterattacker, while
                // ShowMiss still names attacker.
                StuffClass conterattacker = new StuffClass();
                AF.StuffDB.PutSCinSC(ref conterattacker, attacker);
                switch (skillID)
                {
                    // Each element weapon case moves both slots' physical ranges into the magic
                    // ranges, zeroes ATK and writes an element code into magic0 and magic1. Colour
                    // index is code minus one: FireWeapon 1 uses MagicColor[0], IceWeapon 2 uses
                    // [1], ThunderWeapon 3 uses [2], SoilWeapon 4 uses [3], DarkWeaponn 5 uses [4]
                    // and LightWeapon 6 uses [5]. Example: ATK 10-14 with MATK 3-5 becomes MATK
                    // 13-19 with ATK 0-0.
                    case (int)AF.SkillList.FireWeapon:
                        conterattacker.magic0 = 1;
                        conterattacker.MATKmin0 += conterattacker.ATKmin0;
                        conterattacker.MATKmax0 += conterattacker.ATKmax0;
                        conterattacker.magic1 = 1;
                        conterattacker.MATKmin1 += conterattacker.ATKmin1;
                        conterattacker.MATKmax1 += conterattacker.ATKmax1;
                        conterattacker.ATKmin0 = 0;
                        conterattacker.ATKmax0 = 0;
                        conterattacker.ATKmin1 = 0;
                        conterattacker.ATKmax1 = 0;
                        // Outlines on both hand weapons change only when the player attacks. The
                        // AF.MagicColor entry is divided by 255 before it becomes the outline
                        // colour.
                        if (IsStuff)
                        {
                            CA.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled=true;
                            CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                            CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[0] / 255;
                            CA.RightHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[0] / 255;
                        }
                        break;
                    case (int)AF.SkillList.ThunderWeapon:
                        conterattacker.magic0 = 3;
                        conterattacker.MATKmin0 += conterattacker.ATKmin0;
                        conterattacker.MATKmax0 += conterattacker.ATKmax0;
                        conterattacker.magic1 = 3;
                        conterattacker.MATKmin1 += conterattacker.ATKmin1;
                        conterattacker.MATKmax1 += conterattacker.ATKmax1;
                        conterattacker.ATKmin0 = 0;
                        conterattacker.ATKmax0 = 0;
                        conterattacker.ATKmin1 = 0;
                        conterattacker.ATKmax1 = 0;
                        if (IsStuff)
                        {
                            CA.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                            CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                            CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[2] / 255;
                            CA.RightHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[2] / 255;
                        }
                        break;
                    case (int)AF.SkillList.SoilWeapon:
                        conterattacker.magic0 = 4;
                        conterattacker.MATKmin0 += conterattacker.ATKmin0;
                        conterattacker.MATKmax0 += conterattacker.ATKmax0;
                        conterattacker.magic1 = 4;
                        conterattacker.MATKmin1 += conterattacker.ATKmin1;
                        conterattacker.MATKmax1 += conterattacker.ATKmax1;
                        conterattacker.ATKmin0 = 0;
                        conterattacker.ATKmax0 = 0;
                        conterattacker.ATKmin1 = 0;
                        conterattacker.ATKmax1 = 0;
                        if (IsStuff)
                        {
                            CA.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                            CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                            CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[3] / 255;
                            CA.RightHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[3] / 255;
                        }
                        break;
                    case (int)AF.SkillList.IceWeapon:
                        conterattacker.magic0 = 2;
                        conterattacker.MATKmin0 += conterattacker.ATKmin0;
                        conterattacker.MATKmax0 += conterattacker.ATKmax0;
                        conterattacker.magic1 = 2;
                        conterattacker.MATKmin1 += conterattacker.ATKmin1;
                        conterattacker.MATKmax1 += conterattacker.ATKmax1;
                        conterattacker.ATKmin0 = 0;
                        conterattacker.ATKmax0 = 0;
                        conterattacker.ATKmin1 = 0;
                        conterattacker.ATKmax1 = 0;
                        if (IsStuff)
                        {
                            CA.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                            CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                            CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[1] / 255;
                            CA.RightHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[1] / 255;
                        }
                        break;
                    case (int)AF.SkillList.LightWeapon:
                        conterattacker.magic0 = 6;
                        conterattacker.MATKmin0 += conterattacker.ATKmin0;
                        conterattacker.MATKmax0 += conterattacker.ATKmax0;
                        conterattacker.magic1 = 6;
                        conterattacker.MATKmin1 += conterattacker.ATKmin1;
                        conterattacker.MATKmax1 += conterattacker.ATKmax1;
                        conterattacker.ATKmin0 = 0;
                        conterattacker.ATKmax0 = 0;
                        conterattacker.ATKmin1 = 0;
                        conterattacker.ATKmax1 = 0;
                        if (IsStuff)
                        {
                            CA.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                            CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                            CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[5] / 255;
                            CA.RightHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[5] / 255;
                        }
                        break;
                    case (int)AF.SkillList.DarkWeaponn:
                        conterattacker.magic0 = 5;
                        conterattacker.MATKmin0 += conterattacker.ATKmin0;
                        conterattacker.MATKmax0 += conterattacker.ATKmax0;
                        conterattacker.magic1 = 5;
                        conterattacker.MATKmin1 += conterattacker.ATKmin1;
                        conterattacker.MATKmax1 += conterattacker.ATKmax1;
                        conterattacker.ATKmin0 = 0;
                        conterattacker.ATKmax0 = 0;
                        conterattacker.ATKmin1 = 0;
                        conterattacker.ATKmax1 = 0;
                        if (IsStuff)
                        {
                            CA.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                            CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                            CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[4] / 255;
                            CA.RightHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[4] / 255;
                        }
                        break;
                    // FireWeaponOil runs the other way: magic ranges fold into ATK and MATK is
                    // zeroed. magic0 and magic1 stay as they were, and the player's outlines are
                    // switched off.
                    case (int)AF.SkillList.FireWeaponOil:
                        conterattacker.ATKmin0 += conterattacker.MATKmin0;
                        conterattacker.ATKmin1 += conterattacker.MATKmin1;
                        conterattacker.ATKmax0 += conterattacker.MATKmax0;
                        conterattacker.ATKmax1 += conterattacker.MATKmax1;
                        conterattacker.MATKmin0 = 0;
                        conterattacker.MATKmax0 = 0;
                        conterattacker.MATKmin1 = 0;
                        conterattacker.MATKmax1 = 0;
                        if (IsStuff)
                        {
                            CA.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
                            CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
                        }
                        break;
                    // wind_soil_cilc converts only the slots that already have a positive magic
                    // code, and it keeps that code. A slot with magic 0 stays physical.
                    case (int)AF.SkillList.wind_soil_cilc:
                        if (conterattacker.magic0 > 0)
                        {
                            conterattacker.MATKmin0 += conterattacker.ATKmin0;
                            conterattacker.MATKmax0 += conterattacker.ATKmax0;
                            conterattacker.ATKmin0 = 0;
                            conterattacker.ATKmax0 = 0;
                        }

                        if (conterattacker.magic1 > 0)
                        {
                            conterattacker.MATKmin1 += conterattacker.ATKmin1;
                            conterattacker.MATKmax1 += conterattacker.ATKmax1;
                            conterattacker.ATKmin1 = 0;
                            conterattacker.ATKmax1 = 0;
                        }
                        break;
                    // Half of Attribute[2], rounded half up, is added to all four ATK bounds, and
                    // Attribute[2] is then cut to that half. Because the write comes last, all
                    // four additions read the old value. With Attribute[2] = 9, each bound gains
                    // (int)(4.5 + 0.5) = 5 and Attribute[2] becomes 5.
                    case (int)AF.SkillList.ThunderWeaponWater:
                        conterattacker.ATKmin0 += (int)(conterattacker.Attribute[2] * 0.5f + 0.5f);
                        conterattacker.ATKmax0 += (int)(conterattacker.Attribute[2] * 0.5f + 0.5f);
                        conterattacker.ATKmin1 += (int)(conterattacker.Attribute[2] * 0.5f + 0.5f);
                        conterattacker.ATKmax1 += (int)(conterattacker.Attribute[2] * 0.5f + 0.5f);
                        conterattacker.Attribute[2] = (int)(conterattacker.Attribute[2] * 0.5f + 0.5f);
                        break;
                    // The whole of Attribute[2] goes into every ATK bound, and Attribute[2] drops
                    // to 0. With Attribute[2] = 6, ATK 10-14 becomes 16-20.
                    case (int)AF.SkillList.water_fire_cilc:
                        conterattacker.ATKmin0 += conterattacker.Attribute[2];
                        conterattacker.ATKmax0 += conterattacker.Attribute[2];
                        conterattacker.ATKmin1 += conterattacker.Attribute[2];
                        conterattacker.ATKmax1 += conterattacker.Attribute[2];
                        conterattacker.Attribute[2] = 0;
                        break;
                }
                // Each live slot gets one swing, with no knockout checks. dmgcategory keeps the
                // slot's magic code so the particle can be chosen from it.
                for (var j = start; j <= end; j++)
                {
                    int spartdamage = 0;
                    MeleeSkillsAnimator(IsStuff, j, 1f);
                    if (Hit(conterattacker, defender, skillID))
                    {
                        int dmgcategory = 0;
                        if (j == 0)
                        {
                            dmgcategory = conterattacker.magic0;
                            spartdamage += AF.fomula.DamageCalculate(conterattacker, defender, critical, true);
                        }
                        else
                        {
                            dmgcategory = conterattacker.magic1;
                            spartdamage += AF.fomula.DamageCalculate(conterattacker, defender, critical, false);
                        }
                        // Skills whose numeric value lies from FireWeapon to FireWeaponOil
                        // inclusive take their particle at index skillID - 7. This relies on their
                        // order and values in AF.SkillList.
                        if (skillID >= (int)AF.SkillList.FireWeapon && skillID <= (int)AF.SkillList.FireWeaponOil)
                        {
                            InstanPartical(AF.item.Partical_Advanture[skillID - 7], defendergo.transform.position + new Vector3(0, 15f, 0));
                        }
                        else if (skillID == (int)AF.SkillList.wind_soil_cilc)
                        {
                            // A wind_soil_cilc slot with magic code 0 shows no particle. Otherwise
                            // the slot's magic code itself is the particle index.
                            if (dmgcategory != 0)
                            {
                                InstanPartical(AF.item.Partical_Advanture[dmgcategory], defendergo.transform.position + new Vector3(0, 15f, 0));
                            }
                        }
                        else
                        {
                            // Element skills outside that range, other than wind_soil_cilc, use
                            // particle 8.
                            InstanPartical(AF.item.Partical_Advanture[8], defendergo.transform.position + new Vector3(0, 15f, 0));
                        }
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(ShowHits(defendergo, critical));
                        yield return StartCoroutine(MeleeAttackHitResult(IsStuff, hitself, spartdamage, critical, conter));
                    }
                    else
                    {
                        yield return StartCoroutine(ShowMiss(defendergo, attacker.Name));
                    }
                }
                // RenewStuffWeapon runs once, after all slots have hit or missed, and only for the
                // player. That is the same side whose outlines were changed above.
                if (IsStuff)
                {
                    RenewStuffWeapon();
                }
            }
//MeleeSkills3==========================================================================================
            else if (skillID == (int)AF.SkillList.win_gangK || skillID == (int)AF.SkillList.win_darkB || skillID == (int)AF.SkillList.win_airM || skillID == (int)AF.SkillList.kai || skillID == (int)AF.SkillList.kai2 || skillID == (int)AF.SkillList.kai3 || skillID == (int)AF.SkillList.kai4)
            {

                // Status family: each live slot gets one swing. A hit deals damage and may put a
                // status on the defender. Only Hit gates the three win_ skills, while the kai
                // skills need an extra roll as well.
                for (var j = start; j <= end; j++)
                {
                    MeleeSkillsAnimator(IsStuff, j, 1f);
                    if (Hit(attacker, defender, skillID))
                    {
                        int kaidamage = 0;
                        if (j == 0)
                        {
                            kaidamage += AF.fomula.DamageCalculate(attacker, defender, critical, true);
                        }
                        else
                        {
                            kaidamage += AF.fomula.DamageCalculate(attacker, defender, critical, false);
                        }
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(ShowHits(defendergo, critical));
                        // Random.Range with int arguments returns 0 to 99, so kairate < 60 is a
                        // 60% chance and kairate < 50 is a 50% chance. The roll is made on every
                        // hit, including for the win_ skills, which ignore it.
                        float kairate = UnityEngine.Random.Range(0, 100);
                        if (skillID == (int)AF.SkillList.win_gangK)
                        {
                            InstanPartical(AF.item.Partical_Advanture[9], defendergo.transform.position + new Vector3(0, 15f, 0));
                            // The status arguments are fixed pairs per skill: win_gangK 8 and 3,
                            // win_darkB 11 and 3, win_airM 9 and 3, kai 2 and 4, kai2 4 and 3,
                            // kai3 6 and 3, and kai4 6 and 1.
                            AF.RS.PutStatusIntoStuffClass(ref defender, 8, 3);
                        }
                        else if (skillID == (int)AF.SkillList.win_darkB)
                        {
                            InstanPartical(AF.item.Partical_Advanture[9], defendergo.transform.position + new Vector3(0, 15f, 0));
                            AF.RS.PutStatusIntoStuffClass(ref defender, 11, 3);
                        }
                        else if (skillID == (int)AF.SkillList.win_airM)
                        {
                            InstanPartical(AF.item.Partical_Advanture[9], defendergo.transform.position + new Vector3(0, 15f, 0));
                            AF.RS.PutStatusIntoStuffClass(ref defender, 9, 3);
                        }
                        else if (skillID == (int)AF.SkillList.kai)
                        {
                            if (kairate < 60f)
                            {
                                InstanPartical(AF.item.Partical_Advanture[10], defendergo.transform.position + new Vector3(0, 15f, 0));
                                AF.RS.PutStatusIntoStuffClass(ref defender, 2, 4);
                            }
                        }
                        else if (skillID == (int)AF.SkillList.kai2)
                        {
                            if (kairate < 50f)
                            {
                                InstanPartical(AF.item.Partical_Advanture[13], defendergo.transform.position + new Vector3(0, 15f, 0));
                                AF.RS.PutStatusIntoStuffClass(ref defender, 4, 3);
                            }
                        }
                        else if (skillID == (int)AF.SkillList.kai3)
                        {
                            if (kairate < 50f)
                            {
                                InstanPartical(AF.item.Partical_Advanture[12], defendergo.transform.position + new Vector3(0, 15f, 0));
                                AF.RS.PutStatusIntoStuffClass(ref defender, 6, 3);
                            }
                        }
                        else if (skillID == (int)AF.SkillList.kai4 && kairate < 60f)
                        {
                            InstanPartical(AF.item.Partical_Advanture[11], defendergo.transform.position + new Vector3(0, 15f, 0));
                            AF.RS.PutStatusIntoStuffClass(ref defender, 6, 1);
                        }
                        // Damage is dealt after the status is applied. A miss applies neither.
                        yield return StartCoroutine(MeleeAttackHitResult(IsStuff, hitself, kaidamage, critical, conter));
                    }
                    else
                    {
                        yield return StartCoroutine(ShowMiss(defendergo, attacker.Name));
                    }
                }
            }
//MeleeSkills4==========================================================================================
            else if (skillID == (int)AF.SkillList.Redemption || skillID == (int)AF.SkillList.black_hole || skillID == (int)AF.SkillList.earth_Last_Stand)
            {
                // HP-cost family: a hit deals damage taken from the attacker's current HP,
                // ignoring DamageCalculate. Example with attacker HP 90: Redemption deals 22 (22.5
                // truncated), black_hole 45 and earth_Last_Stand 89. attacker.HP is read again for
                // each slot.
                for (var j = start; j <= end; j++)
                {
                    MeleeSkillsAnimator(IsStuff, j, 1f);
                    // From here on, Hit is rolled with -1 instead of the skillID.
                    if (!Hit(attacker, defender, -1))
                    {
                        yield return StartCoroutine(ShowMiss(defendergo, attacker.Name));
                        continue;
                    }
                    int damage = 0;
                    if (skillID == (int)AF.SkillList.Redemption)
                    {
                        damage = (int)(attacker.HP * 0.25f);
                    }
                    else if (skillID == (int)AF.SkillList.black_hole)
                    {
                        damage = (int)(attacker.HP * 0.5f);
                    }
                    else if (skillID == (int)AF.SkillList.earth_Last_Stand)
                    {
                        damage = attacker.HP - 1;
                    }
                    InstanPartical(AF.item.Partical_Advanture[15], attackergo.transform.position + new Vector3(0, 15f, 0));
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowHits(defendergo, critical));
                    // The same amount is first passed to ShowGetHurt with the attacker as both
                    // parties. The defender then takes it through MeleeAttackHitResult.
                    yield return StartCoroutine(ShowGetHurt(attackergo, attacker, attacker, false, damage, false));
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(MeleeAttackHitResult(IsStuff, hitself, damage, critical, conter));
                }
            }
//MeleeSkills5==========================================================================================
            else if (skillID == (int)AF.SkillList.thunder_strick || skillID == (int)AF.SkillList.Critical_Hit)
            {
                // Critical family: Critical_Hit always turns critical on, and thunder_strick turns
                // it on when an int roll of 0 to 99 falls below 60. Because critical is the
                // method's parameter, a value set during slot 0 stays for slot 1 and skips that
                // slot's roll.
                for (var j = start; j <= end; j++)
                {
                    MeleeSkillsAnimator(IsStuff, j, 1f);
                    if (!Hit(attacker, defender, -1))
                    {
                        yield return StartCoroutine(ShowMiss(defendergo, attacker.Name));
                        continue;
                    }
                    if (!critical)
                    {
                        if (skillID == (int)AF.SkillList.Critical_Hit)
                        {
                            critical = true;
                        }
                        else
                        {
                            int thunder = UnityEngine.Random.Range(0, 100);
                            if (thunder < 60)
                            {
                                critical = true;
                            }
                            else
                            {
                                critical = false;
                            }
                        }
                    }
                    // A critical hit adds particle 16 above the attacker. The flag then feeds
                    // DamageCalculate, ShowHits and MeleeAttackHitResult.
                    if (critical)
                    {
                        InstanPartical(AF.item.Partical_Advanture[16], attackergo.transform.position + new Vector3(0, 15f, 0));
                    }
                    int thunderdamage = 0;
                    if (j == 0)
                    {
                        thunderdamage += AF.fomula.DamageCalculate(attacker, defender, critical, true);
                    }
                    else
                    {
                        thunderdamage += AF.fomula.DamageCalculate(attacker, defender, critical, false);
                    }
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowHits(defendergo, critical));
                    yield return StartCoroutine(MeleeAttackHitResult(IsStuff, hitself, thunderdamage, critical, conter));

                }
            }
//MeleeSkills6==========================================================================================
            else if (skillID == (int)AF.SkillList.Bow_volley || skillID == (int)AF.SkillList.Arrow_Rain || skillID == (int)AF.SkillList.Duplicate_volley)
            {
                // Volley family: each live slot fires a random number of arrows. Each arrow is
                // rolled and scaled on its own, and the sum is dealt in one MeleeAttackHitResult.
                for (var j = start; j <= end; j++)
                {
                    // counterattack is assigned on the hit path before each use.
                    float counterattack;
                    MeleeSkillsAnimator(IsStuff, j, 1f);
                    // Waits of 0.3 seconds separate the swing, particle 17 over the defender and
                    // the first arrow roll.
                    yield return new WaitForSeconds(0.3f);
                    int counts = 0;
                    int successcount = 0;
                    int totaldamage = 0;
                    // Int Random.Range excludes its maximum. Bow_volley fires 2 or 3 arrows,
                    // Duplicate_volley 2 to 4, and Arrow_Rain 2 to 5.
                    if (skillID == (int)AF.SkillList.Bow_volley)
                    {
                        counts = UnityEngine.Random.Range(2, 4);
                    }
                    else
                    {
                        if (skillID == (int)AF.SkillList.Duplicate_volley)
                        {
                            counts = UnityEngine.Random.Range(2, 5);
                        }
                        else
                        {
                            counts = UnityEngine.Random.Range(2, 6);
                        }
                    }

                    InstanPartical(AF.item.Partical_Advanture[17], defendergo.transform.position + new Vector3(0, 15f, 0));
                    yield return new WaitForSeconds(0.3f);

                    // Each arrow rolls Hit on its own, and ShowHits plays once for every arrow
                    // that lands.
                    for (var i = 0; i < counts; i += 1)
                    {
                        if (Hit(attacker, defender, -1))
                        {
                            successcount += 1;
                            // Float Random.Range includes both ends. Each landed arrow scales a
                            // fresh DamageCalculate result by 0.4-0.6, 0.5-0.7 or 0.6-0.8, rounded
                            // half up. Example: 20 damage at 0.55 gives (int)(11 + 0.5) = 11.
                            if (skillID == (int)AF.SkillList.Bow_volley)
                            {
                                counterattack = UnityEngine.Random.Range(0.4f, 0.6f);
                            }
                            else if (skillID == (int)AF.SkillList.Duplicate_volley)
                            {
                                counterattack = UnityEngine.Random.Range(0.5f, 0.7f);
                            }
                            else
                            {
                                counterattack = UnityEngine.Random.Range(0.6f, 0.8f);
                            }
                            if (j == 0)
                            {
                                totaldamage = totaldamage + (int)(AF.fomula.DamageCalculate(attacker, defender, critical, true) * counterattack + 0.5f);
                            }
                            else
                            {
                                totaldamage = totaldamage + (int)(AF.fomula.DamageCalculate(attacker, defender, critical, false) * counterattack + 0.5f);
                            }
                            yield return StartCoroutine(ShowHits(defendergo, critical));
                        }
                        else
                        {
                            // A missed arrow shows the same Miss drift and shake as the
                            // multi-swing family and adds nothing to the total.
                            GameObject Miss = (GameObject)Instantiate(AF.item.Miss, defendergo.transform.position + new Vector3(0, 15f, 0), Quaternion.identity);
                            Prefabs.Add(Miss);
                            Miss.transform.parent = UA.AdvantureBase[itemID].transform;
                            Miss.GetComponent<Self_moveLerp>().act(defendergo.transform.position + new Vector3(0, 15f, 0), defendergo.transform.position + new Vector3(0, 25f, 0), 1f);
                            defendergo.GetComponent<Self_shaking>().act(0.5f, 1);
                        }
                    }
                    // The number of landed arrows is announced. The total is dealt even when no
                    // arrow landed, in which case it is 0.
                    yield return StartCoroutine(ShowText(defender.Name + AF.MC.GetString(138) + successcount.ToString() + AF.MC.GetString(139)));
                    yield return StartCoroutine(MeleeAttackHitResult(IsStuff, hitself, totaldamage, critical, conter));
                }
            }
//MeleeSkills7==========================================================================================
            else if (skillID == (int)AF.SkillList.starlight)
            {

                // starlight never rolls Hit. Every live slot deals DamageCalculate damage, with
                // particle 18 over the attacker.
                for (var j = start; j <= end; j++)
                {
                    MeleeSkillsAnimator(IsStuff, j, 1f);
                    InstanPartical(AF.item.Partical_Advanture[18], attackergo.transform.position + new Vector3(0, 15f, 0));
                    int starlightdamage = 0;
                    if (j == 0)
                    {
                        starlightdamage += AF.fomula.DamageCalculate(attacker, defender, critical, true);
                    }
                    else
                    {
                        starlightdamage += AF.fomula.DamageCalculate(attacker, defender, critical, false);
                    }
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowHits(defendergo, critical));
                    yield return StartCoroutine(MeleeAttackHitResult(IsStuff, hitself, starlightdamage, critical, conter));
                }
            }
//MeleeSkills8==========================================================================================
            else if (skillID == (int)AF.SkillList.moon_jumping_cut)
            {
                // moon_jumping_cut computes damage against bedefended, which is filled from
                // defender by PutSCinSC with DEFmin and DEFmax set to 0. Hit is still rolled
                // against the real defender.
                StuffClass bedefended = new StuffClass();
                AF.StuffDB.PutSCinSC(ref bedefended, defender);
                bedefended.DEFmax = 0;
                bedefended.DEFmin = 0;
                for (var j = start; j <= end; j++)
                {
                    MeleeSkillsAnimator(IsStuff, j, 1f);
                    if (!Hit(attacker, defender, -1))
                    {
                        yield return StartCoroutine(ShowMiss(defendergo, attacker.Name));
                        continue;
                    }
                    int moondamage = 0;
                    if (j == 0)
                    {
                        moondamage += AF.fomula.DamageCalculate(attacker, bedefended, critical, true);
                    }
                    else
                    {
                        moondamage += AF.fomula.DamageCalculate(attacker, bedefended, critical, false);
                    }
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowHits(defendergo, critical));
                    InstanPartical(AF.item.Partical_Advanture[8], defendergo.transform.position + new Vector3(0, 15f, 0));
                    yield return StartCoroutine(MeleeAttackHitResult(IsStuff, hitself, moondamage, critical, conter));
                }
            }
//MeleeSkills9==========================================================================================
            else if (skillID == (int)AF.SkillList.sun_sweep)
            {
                for (var j = start; j <= end; j++)
                {
                    MeleeSkillsAnimator(IsStuff, j, 1f);
                    if (!Hit(attacker, defender, -1))
                    {
                        yield return StartCoroutine(ShowMiss(defendergo, attacker.Name));
                        continue;
                    }
                    int sundamage = 0;
                    float ShiningScale;
                    // sun_sweep scales damage by HP over Attribute[0]: scale = (1 - ratio) * 2 +
                    // 0.1. Full HP gives 0.1, half gives 1.1, and a tenth left gives 1.9. Example:
                    // 50 damage at half HP becomes (int)(55 + 0.5) = 55.
                    float sunratio = defender.HP / (float)defender.Attribute[0];
                    ShiningScale = ((1 - sunratio) * 2) + 0.1f;
                    if (j == 0)
                    {
                        sundamage = sundamage + (int)(AF.fomula.DamageCalculate(attacker, defender, critical, true) * ShiningScale + 0.5f);
                    }
                    else
                    {
                        sundamage = sundamage + (int)(AF.fomula.DamageCalculate(attacker, defender, critical, false) * ShiningScale + 0.5f);
                    }
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowHits(defendergo, critical));
                    InstanPartical(AF.item.Partical_Advanture[19], defendergo.transform.position + new Vector3(0, 15f, 0));
                    yield return StartCoroutine(MeleeAttackHitResult(IsStuff, hitself, sundamage, critical, conter));
                }
            }
//MeleeSkills10==========================================================================================
            else if (skillID == (int)AF.SkillList.combat_palm)
            {
                // combat_palm never rolls Hit. Each live slot deals damage and then tries to steal
                // from the defender, with no HP check between the damage and the theft.
                for (var j = start; j <= end; j++)
                {
                    MeleeSkillsAnimator(IsStuff, j, 1f);
                    int combatdamage = 0;
                    if (j == 0)
                    {
                        combatdamage += AF.fomula.DamageCalculate(attacker, defender, critical, true);
                    }
                    else
                    {
                        combatdamage += AF.fomula.DamageCalculate(attacker, defender, critical, false);
                    }
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowHits(defendergo, critical));
                    yield return StartCoroutine(MeleeAttackHitResult(IsStuff, hitself, combatdamage, critical, conter));
                    // When defender.Stuff is set, the coroutine ends at once, so no theft happens
                    // and a second slot never swings.
                    if (defender.Stuff)
                    {
                        yield break;
                    }
                    // Particle 58 plays over the defender and then over the attacker, half a
                    // second apart, before the theft is resolved.
                    InstanPartical(AF.item.Partical_Advanture[58], defendergo.transform.position + new Vector3(0, 15f, 0));
                    yield return new WaitForSeconds(0.5f);
                    InstanPartical(AF.item.Partical_Advanture[58], attackergo.transform.position + new Vector3(0, 15f, 0));
                    yield return new WaitForSeconds(0.5f);
                    // steal is set on defender after an attempt, so a second slot in the same run
                    // shows message 159 instead of stealing again.
                    if (!defender.steal)
                    {
                        List<int> itemid = new List<int>();
                        // The enemy's item0 is always taken. When Mystuff.StuffID is 10, one more
                        // entry from item0 to item2 is added at random (int range 0 to 2), and it
                        // can repeat an id already in the list.
                        itemid.Add(AF.Sys.ReadInt("enemy", "item" + 0.ToString(), defender.StuffID));
                        if (Mystuff.StuffID == 10)
                        {
                            itemid.Add(AF.Sys.ReadInt("enemy", "item" + UnityEngine.Random.Range(0,3).ToString(), defender.StuffID));
                        }
                        // EnemyAvailable holds string flags per enemy id. Entry 1 pairs with item0
                        // and entry 1 + i with item i, and each flag is raised from "0" to "1"
                        // when its item is taken.
                        if (AF.User.EnemyAvailable[defender.StuffID][1] == 0.ToString())
                        {
                            AF.User.EnemyAvailable[defender.StuffID][1] = 1.ToString();
                        }
                        // item1 and item2 each roll 0 to 99 against AF.EnemyDropRate[i], so a rate
                        // of 30 passes on rolls 0 to 29.
                        for (var i = 1; i < 3; i += 1)
                        {
                            float rate = UnityEngine.Random.Range(0, 100);
                            if (rate < AF.EnemyDropRate[i])
                            {
                                itemid.Add(AF.Sys.ReadInt("enemy", "item" + i.ToString(), defender.StuffID));
                                if (AF.User.EnemyAvailable[defender.StuffID][1 + i] == 0.ToString())
                                {
                                    AF.User.EnemyAvailable[defender.StuffID][1 + i] = 1.ToString();
                                }
                            }
                        }
                        // All gathered ids go to AdditemIntoInventory in one call, before steal is
                        // set.
                        AdditemIntoInventory(itemid);
                        yield return new WaitForSeconds(0.5f);
                        defender.steal = true;
                    }
                    else
                    {
                        // When steal is already set, only message 159 is shown; the damage from
                        // this slot has already been dealt.
                        yield return StartCoroutine(ShowText(AF.MC.GetString(159)));
                    }
                }
            }
        }
    }
#endregion
}
