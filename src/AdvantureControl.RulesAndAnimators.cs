/*
 * The fight's small rules and the hero's looks: the hit roll, the choice of a unit's action, the
 * autorevive skill, where a landed blow or spell goes, the swing and cast animations of both
 * sides, and setting the hero up for a run with its weapons in hand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class AdvantureControl : MonoBehaviour
{
    /// <summary>
    /// Autorevive works once: the skill is used up and the unit comes back with half its HP. A
    /// unit under status 34 takes the heal as damage and stays down.
    /// </summary>
    IEnumerator CheckSkill269(StuffClass unit, GameObject unitGO)
    {
        if (!unit.skills.Contains((int)AF.SkillList.autorevive))
            yield break;
        unit.skills.Remove((int)AF.SkillList.autorevive);
        yield return StartCoroutine(ShowSkill((int)AF.SkillList.autorevive, unit, unitGO));
        InstanPartical(AF.item.Partical_Advanture[53], unitGO.transform.position + new Vector3(0, 15, 0));
        yield return StartCoroutine(ShowGetHeal(unitGO, unit, (int)(unit.Attribute[0] * 0.5f + 0.5f), false));
    }

    /// <summary>
    /// 90% plus half the speed (Attribute[2]) the attacker has over the defender; a skill aims 10
    /// points better than a plain swing, and a transparent defender (status 20) halves the chance.
    /// </summary>
    bool Hit(StuffClass attacker, StuffClass defender, int skillID)
    {
        int rate = 90 + (attacker.Attribute[2] - defender.Attribute[2]) / 2;
        if (skillID >= 0)
            rate += 10;
        if (defender.Statu[20] > 0)
            rate /= 2;
        return Random.Range(0, 100) < rate;
    }

    /// <summary>
    /// The hero swings the weapon of that hand; an enemy lunges.
    /// </summary>
    void MeleeSkillsAnimator(bool IsStuff, int hand, float speed)
    {
        if (IsStuff)
            CA.ItemGrabWave(speed, hand == 0, false, true, null);
        else
            GOs[position].GetComponent<EnemyAnimator>().Animate_start(speed, "attack");
    }

    /// <summary>
    /// Deals a landed blow to the receiver, picked as in MeleeAttack. A receiver under status 24
    /// (skills 415, 416) turns it back on the striker. A receiver that knows shield strike (255)
    /// and holds a shield answers a blow that is not itself a counter with ShieldAttack.
    /// </summary>
    IEnumerator MeleeAttackHitResult(bool IsStuff, bool hitself, int damage, bool critical, bool conter)
    {
        StuffClass Provider = IsStuff ? Mystuff : Myenemy;
        GameObject ProvGO = IsStuff ? Stuff : GOs[position];
        StuffClass Receiver = Provider;
        GameObject ReceGO = ProvGO;
        if (!hitself) {
            Receiver = IsStuff ? Myenemy : Mystuff;
            ReceGO = IsStuff ? GOs[position] : Stuff;
        }
        if (!hitself && Receiver.Statu[24] > 0) {
            yield return StartCoroutine(ShowText(Receiver.Name + AF.MC.GetString(140)));
            yield return StartCoroutine(ShowGetHurt(ProvGO, Receiver, Provider, critical, damage, false));
            yield break;
        }
        yield return StartCoroutine(ShowGetHurt(ReceGO, Provider, Receiver, critical, damage, false));
        if (!conter && !hitself && Receiver.HP > 0 && Provider.HP > 0 && Receiver.LeftShield && Receiver.skills.Contains(255)) {
            yield return StartCoroutine(ShowSkill(255, Receiver, ReceGO));
            yield return StartCoroutine(ShieldAttack(!IsStuff));
        }
    }

    /// <summary>
    /// Healing spells (101-103, 108-112) heal their caster; the others hurt the receiver.
    /// </summary>
    IEnumerator MagicAttackHitResult(GameObject receGO, GameObject provGO, StuffClass prov, StuffClass rece, int amount, int skillID, int ReflectNum)
    {
        if ((skillID >= 101 && skillID <= 103) || (skillID >= 108 && skillID <= 112))
            yield return StartCoroutine(ShowGetHeal(provGO, prov, amount, false));
        else
            yield return StartCoroutine(ShowGetHurt(receGO, prov, rece, false, amount, false));
    }

    /// <summary>
    /// The hero raises its weapon, tinted with the element of an element spell (104-106); an
    /// enemy glows in its element's colour, white when it has none.
    /// </summary>
    void MagicSkillsAnimatorStart(bool IsStuff, float speed, int skillID)
    {
        StuffClass caster = IsStuff ? Mystuff : Myenemy;
        Color c = caster.magic0 > 0 ? AF.MagicColor[caster.magic0 - 1] / 255 : Color.white;
        if (IsStuff) {
            CA.Animate_start(speed, "magic_start");
            if (skillID >= 104 && skillID <= 106)
                CA.LeftHandWeapon.GetComponentInChildren<SpriteRenderer>().color = c;
        }
        else
            GOs[position].GetComponent<SpriteRenderer>().color = c;
    }

    void MagicSkillsAnimatorEnd(bool IsStuff, float speed)
    {
        if (IsStuff)
            CA.Animate_start(speed, "magic_end");
        else
            GOs[position].GetComponent<SpriteRenderer>().color = Color.white;
    }

    void OtherSkillsAnimatorStart(bool IsStuff, float speed)
    {
        if (IsStuff)
            CA.Animate_start(speed, "skill_start");
        else
            GOs[position].GetComponent<EnemyAnimator>().Animate_start(speed, "attack");
    }

    void OtherSkillsAnimatorEnd(bool IsStuff, float speed)
    {
        if (IsStuff)
            CA.Animate_start(speed, "skill_end");
    }

    /// <summary>
    /// Picks the turn's action at random among the unit's active skills (melee and magic below
    /// SkillCode[2], the others from SkillCode[3] to SkillCode[4]) and the plain attack, -1.
    /// </summary>
    int rollSkills(StuffClass unit)
    {
        List<int> act = new List<int>();
        foreach (int s in unit.skills) {
            if (s < AF.SkillCode[2] || (s >= AF.SkillCode[3] && s < AF.SkillCode[4]))
                act.Add(s);
        }
        int r = Random.Range(0, act.Count + 1);
        if (r == act.Count)
            return -1;
        return act[r];
    }

    /// <summary>
    /// Puts the hero at the start of the walk, with its status display and its weapons in hand.
    /// </summary>
    void RenewStuff()
    {
        Stuff.transform.position = UA.AdvantureBase[itemID].transform.position + StuffPosition_origin + ScreenPosition;
        CreateStuffStatusPrefab();
        RenewStuffWeapon();
    }

    /// <summary>
    /// Shows the gear of both hands from User.Onuse, outlined in its element's colour, a shield
    /// pushed rather than swung.
    /// </summary>
    void RenewStuffWeapon()
    {
        GameObject[] hands = new GameObject[] { CA.LeftHandWeapon, CA.RightHandWeapon };
        int[] magic = new int[] { Mystuff.magic0, Mystuff.magic1 };
        bool[] shield = new bool[] { Mystuff.LeftShield, Mystuff.RightShield };
        for (int i = 0; i < 2; i++) {
            List<string> gear = AF.User.Onuse[stuffID * 5 + i];
            hands[i].GetComponentInChildren<SpriteRenderer>().sprite = gear == null ? null : AF.item.GearList[int.Parse(gear[0])];
            hands[i].GetComponent<Weaponwave>().shield = shield[i];
            SpriteOutline outline = hands[i].GetComponentInChildren<SpriteOutline>();
            outline.enabled = magic[i] > 0;
            if (magic[i] > 0)
                outline.color = AF.MagicColor[magic[i] - 1] / 255;
        }
    }
}
