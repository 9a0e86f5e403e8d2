/*
 * Runs one hero's actions in the adventure slot chosen by itemID: harvesting trees and ore,
 * opening chests, eating food and the healing skills. Each step is paced through ShowText, which
 * keeps every line on screen for 0.8 seconds. Harvest, chest and kill results are rolled into item
 * IDs by the Put...IntoInventory methods and passed to AdditemIntoInventory, which adds them to
 * the shared Inventory list and animates an icon for each. HP changes go through ChangeSCHP, which
 * clamps the value, applies the HP-linked skills and redraws both bars with RenewHPbar. Each
 * action coroutine first checks the pullout flag; when it is set, the coroutine stops all
 * coroutines on this component and hands control to PullOut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine.UI;

public partial class AdvantureControl : MonoBehaviour
{
    /// <summary>
    /// Runs each healing skill the stuff owns in the order 270, 271, 272, so a stuff with all three
    /// heals three times. They heal 5%, 10% and 30% of Attribute[0], rounded half up, with a floor
    /// of 1. Example: Attribute[0] of 100 with skill 270 gives 5.5, truncated to 5; Attribute[0] of
    /// 9 gives 0.95, truncated to 0 and raised to 1.
    /// </summary>
    private IEnumerator CheckSkill270(StuffClass SC,GameObject SCGO) {
        if (SC.skills.Contains(270)) {
            yield return StartCoroutine(ShowSkill(270, SC, SCGO));
            yield return new WaitForSeconds(0.5f);
            InstanPartical(AF.item.Partical_Advanture[0], SCGO.transform.position + new Vector3(0, 15, 0));
            int heal = (int)(SC.Attribute[0]*0.05f + 0.5f);
            if (heal == 0)
                heal = 1;
            yield return StartCoroutine(ShowGetHeal(SCGO, SC, heal,false)); ;
        }
        if (SC.skills.Contains(271)) {
            yield return StartCoroutine(ShowSkill(271, SC, SCGO));
            yield return new WaitForSeconds(0.5f);
            InstanPartical(AF.item.Partical_Advanture[0], SCGO.transform.position + new Vector3(0, 15, 0));
            int heal = (int)(SC.Attribute[0]*0.1f + 0.5f);
            if (heal == 0)
                heal = 1;
            yield return StartCoroutine(ShowGetHeal(SCGO, SC, heal, false));
        }
        if (SC.skills.Contains(272)) {
            yield return StartCoroutine(ShowSkill(272, SC, SCGO));
            yield return new WaitForSeconds(0.5f);
            InstanPartical(AF.item.Partical_Advanture[0], SCGO.transform.position + new Vector3(0, 15, 0));
            int heal = (int)(SC.Attribute[0] * 0.3f + 0.5f);
            if (heal == 0)
                heal = 1;
            yield return StartCoroutine(ShowGetHeal(SCGO, SC, heal, false));
        }
    }
    /// <summary>
    /// Spawns an effect under this slot's Advanture object and records it in Prefabs. When the
    /// adventure page is not showing, it returns without creating anything, so callers can call it
    /// unconditionally.
    /// </summary>
    private void InstanPartical(GameObject P,Vector3 Position) {
        if (!AF.OnAdvanturePage)
            return;
        GameObject Par = Instantiate(P,Position, Quaternion.identity);
        Par.transform.SetParent(UA.Advanture[itemID].transform);
        Prefabs.Add(Par);
    }
    /// <summary>
    /// Redraws both HP bars from HP divided by Attribute[0], with negative ratios clamped to 0. A
    /// shown bar is scaled on x by the ratio and coloured red at 25% or less, yellow at 50% or less
    /// and green above. Example: 30 of 100 HP gives scale 0.3 and yellow.
    /// </summary>
    private void RenewHPbar() {
        float hp0 = (float)Mystuff.HP / (float)Mystuff.Attribute[0];
        float hp1 = (float)Myenemy.HP / (float)Myenemy.Attribute[0];
        if (hp0 < 0)
            hp0 = 0;
        if (hp1 < 0)
            hp1 = 0;
        // The hero bar is hidden at exactly full health, so it appears only after the first change
        // below full.
        if (hp0 == 1)
            UA.HPbar0[itemID].transform.parent.gameObject.SetActive(false);
        else
        {
            UA.HPbar0[itemID].transform.parent.gameObject.SetActive(true);
            UA.HPbar0[itemID].transform.parent.transform.position = UA.AdvantureBase[itemID].transform.position + StuffPosition_normal + ScreenPosition + new Vector3(0, -5, 0);
            UA.HPbar0[itemID].transform.localScale = new Vector3(hp0, 1, 1);

            // The CraftControl bar1_rate on the same GameObject mirrors the hero bar's scale and
            // colour; it is left untouched while the hero is at full health.
            GetComponent<CraftControl>().bar1_rate.transform.localScale = new Vector3(hp0, 1, 1);
            if (hp0 <= 0.25f) {
                UA.HPbar0[itemID].GetComponent<SpriteRenderer>().color = Color.red;
                GetComponent<CraftControl>().bar1_rate.GetComponent<SpriteRenderer>().color = Color.red;
            }
            else if (hp0 <= 0.5f) {
                UA.HPbar0[itemID].GetComponent<SpriteRenderer>().color = Color.yellow;
                GetComponent<CraftControl>().bar1_rate.GetComponent<SpriteRenderer>().color = Color.yellow;
            }
            else {
                UA.HPbar0[itemID].GetComponent<SpriteRenderer>().color = Color.green;
                GetComponent<CraftControl>().bar1_rate.GetComponent<SpriteRenderer>().color = Color.green;
            }
        }
        // An enemy at zero HP does not have its bar hidden at once: HPbar1delay empties it and
        // hides it half a second later.
        if (hp1 == 0)
            StartCoroutine(HPbar1delay());
        else
        {
            UA.HPbar1[itemID].transform.parent.gameObject.SetActive(true);
            // The enemy bar follows ItemLocations[2], while the hero bar uses
            // StuffPosition_normal; both sit 5 units below their anchor.
            UA.HPbar1[itemID].transform.parent.transform.position = UA.AdvantureBase[itemID].transform.position + ItemLocations[2] + ScreenPosition + new Vector3(0, -5, 0);
            UA.HPbar1[itemID].transform.localScale = new Vector3(hp1, 1, 1);

            if (hp1 <= 0.25f)
                UA.HPbar1[itemID].GetComponent<SpriteRenderer>().color = Color.red;
            else if (hp1 <= 0.5f)
                UA.HPbar1[itemID].GetComponent<SpriteRenderer>().color = Color.yellow;
            else
                UA.HPbar1[itemID].GetComponent<SpriteRenderer>().color = Color.green;
        }

    }
    /// <summary>
    /// Spawns hit sparks on the receiver, two for a normal hit and four for a critical, 0.2 seconds
    /// apart. Each is jittered by a whole-number offset from -5 to 4 on x and y, since Random.Range
    /// with ints excludes the upper bound.
    /// </summary>
    private IEnumerator ShowHits(GameObject receiver,bool critical)
    {
        int i = 2;
        if (critical)
            i = 4;
        for (int j = 0; j < i; j++)
        {
            GameObject hits = Instantiate(AF.item.Hit, receiver.transform.position + new Vector3(0, 15, 0) + new Vector3(Random.Range(-5, 5), Random.Range(-5, 5), 0), Quaternion.identity);
            Prefabs.Add(hits);
            hits.transform.parent = UA.AdvantureBase[itemID].transform;
            yield return new WaitForSeconds(0.2f);
        }
    }
    /// <summary>
    /// Pops the skill icon above the user and shows the user's name, string 126 and the skill name
    /// in orange; the caller waits out the 0.8-second text. The name is read with the skillID as
    /// passed in, before the icon remap below.
    /// </summary>
    private IEnumerator ShowSkill(int skillID, StuffClass User,GameObject UserGO)
    {
        string skillName = "<color=#ffa500ff>" + AF.Sys.ReadString("Skill", "name" + AF.Lang[AF.LanguageSetting], skillID) + "</color>";
        GameObject g = Instantiate(AF.item.Status_prefab, UserGO.transform.position + new Vector3(0, 15, 0), Quaternion.identity);
        Prefabs.Add(g);
        // Skills 104 to 106 take their icon from the user's magic0. A value of 0 maps them to 101
        // to 103; any other value a maps them into a block of three starting at 150 + (a - 1) * 3.
        // Example: skill 105 with magic0 of 2 gives 1 + 3 + 150 = 154.
        if (skillID == 104 || skillID == 105 || skillID == 106) {
            int a = User.magic0;
            if (a == 0)
                skillID = skillID - 104 + 101;
            else
                skillID = skillID - 104 + (a - 1) * 3 + 150;
        }
        g.GetComponent<SpriteRenderer>().sprite = AF.item.Skills[skillID];
        g.GetComponent<Self_SizeUpFade>().act();
        yield return StartCoroutine(ShowText(User.Name + AF.MC.GetString(126) + skillName));
    }
    /// <summary>
    /// Waits half a second, floats a miss marker from 15 to 25 units above the receiver and shows
    /// one of four random lines (strings 134 to 137). The receiver is shaken only after the text
    /// delay has passed.
    /// </summary>
    private IEnumerator ShowMiss(GameObject receiver, string RecvName)
    {
        yield return new WaitForSeconds(0.5f);
        GameObject miss = Instantiate(AF.item.Miss, receiver.transform.position + new Vector3(0, 15, 0), Quaternion.identity);
        Prefabs.Add(miss);
        miss.transform.SetParent(UA.AdvantureBase[itemID].transform);
        miss.GetComponent<Self_moveLerp>().act(receiver.transform.position + new Vector3(0, 15, 0), receiver.transform.position + new Vector3(0, 25, 0), 1);
        yield return StartCoroutine(ShowText(RecvName + AF.MC.GetString(Random.Range(134,138))));
        receiver.GetComponent<Self_shaking>().act(0.5f, 1);
    }
    /// <summary>
    /// Applies the status through AF.RS, then announces it by wrapping the status name in strings
    /// 141 and 142.
    /// </summary>
    private IEnumerator PutStatusIntoSC(StuffClass SC,int statusCode,int Last)
    {
        AF.RS.PutStatusIntoStuffClass(ref SC, statusCode, Last);
        yield return StartCoroutine(ShowText(SC.Name + AF.MC.GetString(141) + AF.Sys.ReadString("Status", AF.Language[AF.LanguageSetting], statusCode) + AF.MC.GetString(142)));
    }
    /// <summary>
    /// Adds HP to the stuff (negative for damage), clamps the result between 0 and Attribute[0] and
    /// redraws the bars. Skill 268 then gives a chance to survive a drop to 0 with 1 HP.
    /// </summary>
    private IEnumerator ChangeSCHP(StuffClass SC,int HP,GameObject SCGO)
    {
        // Skills 236 and 237 scale Attribute[1] and Attribute[4] by the share of HP missing, so
        // this block must run before SC.HP changes. It divides out the factor for the old HP and
        // multiplies in the factor for the clamped new HP. Example with Attribute[0] of 100 and
        // skill 236: going from 100 to 50 HP moves the factor from 1 to 2.5, so Attribute[1] of 40
        // becomes 100; healing back to 100 divides by 2.5 and gives 40 again.
        if (SC.skills.Contains(236) || SC.skills.Contains(237)) {
            int newhp = 0;
            if (SC.HP + HP <= 0) {
                newhp = 0;
            }
            else if (SC.HP + HP > SC.Attribute[0]) {
                newhp = SC.Attribute[0];
            }
            else
                newhp = SC.HP + HP;
            float originRate = 1 - (float)SC.HP / SC.Attribute[0];
            float newRate = 1 - (float)newhp / SC.Attribute[0];
            if (SC.skills.Contains(236)) {
                SC.Attribute[1] = (int)(SC.Attribute[1] / (1 + 3 * originRate) * (1 + 3 * newRate));
            }if (SC.skills.Contains(237)) {
                SC.Attribute[4] = (int)(SC.Attribute[4] / (1 + 1 * originRate) * (1 + 1 * newRate));
            }
            
        }
        if (SC.HP + HP <= 0) {
            SC.HP = 0;
        }else if (SC.HP + HP > SC.Attribute[0]) {
            SC.HP = SC.Attribute[0];
        }else
            SC.HP += HP;
        RenewHPbar();

        if (SC.HP == 0 && SC.skills.Contains(268))
        {
            // The roll runs from 0 to 99 and triggers below 50, so half the knockouts are undone.
            // The bars are redrawn a second time so the hero bar shows the single HP.
            int skill268rate = Random.Range(0, 100);
            if (skill268rate < 50)
            {
                yield return StartCoroutine(ShowSkill(268, SC, SCGO));
                InstanPartical(AF.item.Partical_Advanture[53], SCGO.transform.position + new Vector3(0, 15, 0));
                SC.HP = 1;
                RenewHPbar();
            }
        }

    }
    /// <summary>
    /// Shows the emptied enemy bar for half a second before hiding its parent.
    /// </summary>
    private IEnumerator HPbar1delay() {
        UA.HPbar1[itemID].transform.localScale = new Vector3(0, 1, 1);
        yield return new WaitForSeconds(0.5f);
        UA.HPbar1[itemID].transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Mining shows the flavour line, then plays Sprites.Count - 1 rounds of three tool swings on
    /// the node at GOs[position]. After each round it advances the node's MineAndTree state. It
    /// then applies skill 267 and rolls the mine drops. Example: a node with four sprites takes
    /// three rounds, nine swings.
    /// </summary>
    private IEnumerator mineAct() {

        // A pending withdrawal stops every coroutine running on this component and starts PullOut
        // in place of the action.
        if (pullout)
        {
            StopAllCoroutines();
            StartCoroutine(PullOut());
            yield break;
        }

        yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(67) + AF.MC.GetString(78)));

        for (int i = 0; i < GOs[position].GetComponent<MineAndTree>().Sprites.Count - 1; i++) {//怪物的樹減一(因為animator動畫會播放"已死亡")
            for (int j = 0; j < 3; j++) {//攻擊
                yield return new WaitForSeconds(0.5f);
                //產生ITEM工具特效
                CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
                CA.LeftHandWeapon.GetComponentInChildren<Weaponwave>().shield = false;
                Sprite s = new Sprite();
                // The swing shows gear 738 or 739 when that is the assist item, otherwise gear
                // 737.
                if (assistItem == 738)
                    s = AF.item.GearList[738];
                else if (assistItem == 739)
                    s = AF.item.GearList[739];
                else
                    s = AF.item.GearList[737];
                CA.ItemGrabWave(0.4f, true, false, true, s);

                yield return new WaitForSeconds(0.2f);
                // Each swing spawns the mining sound at the hero and gives the node a short shake.
                GameObject Audio = Instantiate(AF.item.AudioAdvanture[3], Stuff.transform.position, Quaternion.identity);
                AF.MC.PlayAudioAdvanture(Audio.GetComponent<AudioSource>());
                GOs[position].GetComponent<Self_shaking>().act(0.03f, 3);
            }
            yield return new WaitForSeconds(0.5f);
            GOs[position].GetComponent<MineAndTree>().act();//有死亡動畫
        }
        //--------------------------------------------------
        if (Mystuff.skills.Contains(267))
        {
            // Skill 267 hands out 25 single points, each to a random Attribute index from 1 to 5,
            // and tallies them in add with the index shifted down by one. Each raised attribute is
            // then listed with strings 315 to 319. Example: 6 points landing on Attribute[2] add
            // string 316 followed by "+6".
            string addText = null;
            int[] add = new int[5];
            for (int i = 0; i < 25; i++)
            {
                int a = Random.Range(1, 6);
                Mystuff.Attribute[a] += 1;
                add[a - 1] += 1;
            }
            for (int i = 0; i < 5; i++)
            {
                if (add[i] > 0) {
                    addText += AF.MC.GetString(314 + i+1) + "+" + add[i] + " ";
                }
            }
            yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(121)+ addText));
        }
        // The mine loot is rolled only after every round is done; the final half-second wait keeps
        // the loot line on screen.
        PutTreeMineChestIntoInventory("mine");
        yield return new WaitForSeconds(0.5f);
        
    }
    /// <summary>
    /// Tree cutting follows the same pattern as mining, but uses the tree sound and gears 740 to
    /// 742 as the held tool, and ends with the tree drop roll.
    /// </summary>
    private IEnumerator treeAct() {
        if (pullout)
        {
            StopAllCoroutines();
            StartCoroutine(PullOut());
            yield break;
        }
        yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(67) + AF.MC.GetString(79)));
        
        for (int i = 0; i < GOs[position].GetComponent<MineAndTree>().Sprites.Count - 1; i++) {//怪物的樹減一(因為animator動畫會播放"已死亡")
            for (int j = 0; j < 3; j++) {//攻擊
                yield return new WaitForSeconds(0.5f);
                CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
                CA.LeftHandWeapon.GetComponentInChildren<Weaponwave>().shield = false;
                Sprite s = new Sprite();
                // Gear 741 or 742 is shown when it is the assist item, otherwise gear 740.
                if (assistItem == 741)
                    s = AF.item.GearList[741];
                else if (assistItem == 742)
                    s = AF.item.GearList[742];
                else
                    s = AF.item.GearList[740];
                CA.ItemGrabWave(0.4f, true, false, true, s);
                yield return new WaitForSeconds(0.2f);
                GameObject Audio = Instantiate(AF.item.AudioAdvanture[4], Stuff.transform.position, Quaternion.identity);
                AF.MC.PlayAudioAdvanture(Audio.GetComponent<AudioSource>());
                GOs[position].GetComponent<Self_shaking>().act(0.03f, 3);
            }
            yield return new WaitForSeconds(0.5f);
            GOs[position].GetComponent<MineAndTree>().act();//有死亡動畫
        }
        //--------------------------------------------------
        if (Mystuff.skills.Contains(267)) {
            // Same 25-point random spread as in mining.
            string addText = null;
            int[] add=new int[5];
            for (int i = 0; i < 25;i++) {
                int a = Random.Range(1, 6);
                Mystuff.Attribute[a] += 1;
                add[a - 1] += 1;
            }
            for (int i = 0; i < 5; i++) {
                if (add[i]>0) {
                    addText += AF.MC.GetString(314 + i+1) + "+" + add[i] + " ";
                }
            }
            yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(121) + addText));
        }
        PutTreeMineChestIntoInventory("tree");
        yield return new WaitForSeconds(0.5f);
        
    }
    /// <summary>
    /// Opening a chest posts the line to both this slot's text and AF.MC's info feed, using
    /// PlainName for the feed. It plays the chest's own animation for two seconds, then rolls the
    /// chest drops while the hero laughs.
    /// </summary>
    private IEnumerator chestAct() {
        if (pullout) {
            StopAllCoroutines();
            StartCoroutine(PullOut());
            yield break;
        }
        yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(67) + AF.MC.GetString(80)));
        AF.MC.RenewInfo(Mystuff.PlainName + AF.MC.GetString(67) + AF.MC.GetString(80));
        CA.Animate_start(1, "right_hand");
        GOs[position].GetComponent<Chest_Adv>().act();
        yield return new WaitForSeconds(2);
        CA.Animate_start(1, "laugh");//慶祝高興
        PutTreeMineChestIntoInventory("chest");
        yield return new WaitForSeconds(1);
    }
    /// <summary>
    /// Eating found food: the food named by its FoodID is moved to the hero's hand, its effect is
    /// rolled by PutFoodAffectToStuff, and the food object is destroyed at the end.
    /// </summary>
    private IEnumerator foodAct() {
        if (pullout)
        {
            StopAllCoroutines();
            StartCoroutine(PullOut());
            yield break;
        }
        yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(67) + AF.MC.GetString(81) + AF.Sys.ReadString("Food", "name" + AF.Lang[AF.LanguageSetting],GOs[position].GetComponent<FoodID>().ID)));
        // Skill 261 refuses the food with string 106 and leaves the food object in place.
        if (Mystuff.skills.Contains(261)) {
            yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(106)));
            yield break;
        }
        // Skill 262 eats twice, so the effect roll and the skill 265 boost each happen two times.
        int airx = 1;
        if (Mystuff.skills.Contains(262))
            airx = 2;
        for (int i = 1; i <= airx; i++) {
            CA.Animate_start(1, "right_hand");//拿東西
            // Raising the sorting order draws the food in front before it is moved next to the
            // hand.
            GOs[position].GetComponent<SpriteRenderer>().sortingOrder = 3;
            GOs[position].transform.position = CA.LeftHandWeapon.transform.position + new Vector3(4, -5, 0);
            GOs[position].GetComponent<Self_shaking>().act(0.5f, 3);
            GameObject Audio = Instantiate(AF.item.AudioAdvanture[5], Stuff.transform.position, Quaternion.identity);
            AF.MC.PlayAudioAdvanture(Audio.GetComponent<AudioSource>());
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutFoodAffectToStuff());
            if (Mystuff.skills.Contains(265))
            {
                yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(105)));
                // Skill 265 raises Attribute[1] to Attribute[5] by 10% per bite, truncating each
                // time. Example: 25 becomes 27, and 9 stays 9 because 9.9 truncates.
                for (int w = 1; w < 6; w++)
                {
                    Mystuff.Attribute[w] = (int)(Mystuff.Attribute[w] * 1.1f);
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
        CA.Animate_start(1, "right_still");//拿東西
        // The food object is destroyed only here, after all bites.
        Destroy(GOs[position]);

    }
    /// <summary>
    /// Rolls kill loot as rolltime draws, each comparing a 0 to 99 roll against the rates copied
    /// from AF.EnemyDropRate. Copying means the assist bonus never changes the shared list. Each
    /// draw also flips the matching EnemyAvailable flag from "0" to "1".
    /// </summary>
    private void PutEnemyIntoInventory(int EnemyID) {//殺敵掉落
        List<int> idd = new List<int>();
        List<int> dr = new List<int>(AF.EnemyDropRate);
        int rolltime = 3;
        // Assist 746 adds one draw and 747 adds two; 748 keeps three draws but adds 25 to both of
        // the better tiers.
        if (assistItem == 746 )
            rolltime = 4;
        else if (assistItem == 747 )
            rolltime = 5;
        else if (assistItem == 748) {
            dr[2] += 25;
            dr[1] += 25;
        }
        // On AdvID 29 with tutorial 99, enemy 77 gives one extra item2 drop before the normal
        // draws.
        if (AdvID == 29 && AF.User.tutorial == 99 && EnemyID == 77) {
            idd.Add(AF.Sys.ReadInt("enemy", "item" + 2, EnemyID));
            if (AF.User.EnemyAvailable[EnemyID][3] == "0")
                AF.User.EnemyAvailable[EnemyID][3] = "1";
        }
        for (int i = 0; i < rolltime; i++) {
            int a = Random.Range(0, 100);
            // Attribute[4] / 500 is integer division, so the multiplier rises in whole steps: 0 to
            // 499 gives 1, and 500 to 999 gives 2. Example: dr[2] of 5 and dr[1] of 20 with
            // Attribute[4] of 600 give item2 for rolls 0 to 9, item1 for 10 to 49 and item0 above
            // that.
            if (a < dr[2]*(Mystuff.Attribute[4] / 500 + 1))
            {
                idd.Add(AF.Sys.ReadInt("enemy", "item" + 2, EnemyID));
                if (AF.User.EnemyAvailable[EnemyID][3] == "0")
                    AF.User.EnemyAvailable[EnemyID][3] = "1";
            }
            else if (a < (dr[2] + dr[1]) * (Mystuff.Attribute[4] / 500 + 1)) 
            {
                idd.Add(AF.Sys.ReadInt("enemy", "item" + 1, EnemyID));
                if (AF.User.EnemyAvailable[EnemyID][2] == "0")
                    AF.User.EnemyAvailable[EnemyID][2] = "1";
            }
            else 
            {
                idd.Add(AF.Sys.ReadInt("enemy", "item" + 0, EnemyID));
                if (AF.User.EnemyAvailable[EnemyID][1] == "0")
                    AF.User.EnemyAvailable[EnemyID][1] = "1";
            }
        }
        AdditemIntoInventory(idd);
    }
    /// <summary>
    /// Uses the same tiered draw as PutEnemyIntoInventory for trees, ore and chests. Item IDs come
    /// from AdvantureData, and each drop raises a per-item counter in AF.User.Advanture[AdvID] by
    /// one; these counters are stored as text, so they are parsed and written back. Any other item
    /// string adds nothing to the list.
    /// </summary>
    private void PutTreeMineChestIntoInventory(string item) {//砍樹掉落
        List<int> idd = new List<int>();
        int rolltime = 3;
        switch (item) {
            case "tree":
                List<int> dr = new List<int>(AF.TreeDropRate);
                // For trees, gears 740 and 741 add draws and 742 raises both better tiers by 25;
                // the items are AdvantureData[10] to [12], counted in slots 1 to 3.
                if (assistItem == 740 )
                    rolltime = 4;
                else if (assistItem == 741)
                    rolltime = 5;
                else if (assistItem == 742) {
                    dr[1] += 25;
                    dr[2] += 25;
                }
                for (int i = 0; i < rolltime; i++) {
                    int a = Random.Range(0, 100);
                    if (a < dr[2]*(Mystuff.Attribute[4] / 500 + 1)) {
                        idd.Add(int.Parse(AdvantureData[12]));
                        AF.User.Advanture[AdvID][3] = (int.Parse(AF.User.Advanture[AdvID][3]) + 1).ToString();
                    }
                    else if (a < (dr[2] + dr[1]) * (Mystuff.Attribute[4] / 500 + 1)) {
                        idd.Add(int.Parse(AdvantureData[11]));
                        AF.User.Advanture[AdvID][2] = (int.Parse(AF.User.Advanture[AdvID][2]) + 1).ToString();
                    }
                    else {
                        idd.Add(int.Parse(AdvantureData[10]));
                        AF.User.Advanture[AdvID][1] = (int.Parse(AF.User.Advanture[AdvID][1]) + 1).ToString();
                    }
                }
                break;
            case "mine":
                // Ore uses AdvantureData[13] to [15], counted in slots 4 to 6.
                List<int> dr2 = new List<int>(AF.MineDropRate);
                if (assistItem == 737 )
                    rolltime = 4;
                else if (assistItem == 738)
                    rolltime = 5;
                else if (assistItem == 739) {
                    dr2[1] += 25;
                    dr2[2] += 25;
                }
                for (int i = 0; i < rolltime; i++) {
                    int a = Random.Range(0, 100);
                    if (a < dr2[2]*(Mystuff.Attribute[4] / 500 + 1)) {
                        idd.Add(int.Parse(AdvantureData[15]));
                        AF.User.Advanture[AdvID][6] = (int.Parse(AF.User.Advanture[AdvID][6]) + 1).ToString();
                    }
                    else if (a < (dr2[2] + dr2[1])*(Mystuff.Attribute[4] / 500 + 1)) {
                        idd.Add(int.Parse(AdvantureData[14]));
                        AF.User.Advanture[AdvID][5] = (int.Parse(AF.User.Advanture[AdvID][5]) + 1).ToString();
                    }
                    else {
                        idd.Add(int.Parse(AdvantureData[13]));
                        AF.User.Advanture[AdvID][4] = (int.Parse(AF.User.Advanture[AdvID][4]) + 1).ToString();
                    }
                }
                break;
            case "chest":
                // Chest tiers each pick among several IDs, using data index 9 + b and counter b.
                // The best tier has b from 13 to 14 (data 22 to 23), the middle tier 10 to 12
                // (data 19 to 21), and the common tier 7 to 9 (data 16 to 18), since Random.Range
                // excludes its upper bound.
                List<int> dr3 = new List<int>(AF.ChestDropRate);
                if (assistItem == 743 )
                    rolltime = 4;
                else if (assistItem == 744)
                    rolltime = 5;
                else if (assistItem == 745) {
                    dr3[1] += 25;
                    dr3[2] += 25;
                }
                for (int i = 0; i < rolltime; i++) {
                    int a = Random.Range(0, 100);
                    if (a < dr3[2] * (Mystuff.Attribute[4] / 500 + 1)) {
                        int b = Random.Range(13, 15);
                        idd.Add(int.Parse(AdvantureData[9 + b]));
                        AF.User.Advanture[AdvID][b] = (int.Parse(AF.User.Advanture[AdvID][b]) + 1).ToString();
                    }
                    else if (a < (dr3[2] + dr3[1]) * (Mystuff.Attribute[4] / 500 + 1)) {
                        int b = Random.Range(10, 13);
                        idd.Add(int.Parse(AdvantureData[9 + b]));
                        AF.User.Advanture[AdvID][b] = (int.Parse(AF.User.Advanture[AdvID][b]) + 1).ToString();
                    }
                    else {
                        int b = Random.Range(7, 10);
                        idd.Add(int.Parse(AdvantureData[9 + b]));
                        AF.User.Advanture[AdvID][b] = (int.Parse(AF.User.Advanture[AdvID][b]) + 1).ToString();
                    }
                }
                break;
        }

        AdditemIntoInventory(idd);
    }
    /// <summary>
    /// Rolls a food outcome. A ConditionRate below GoodCoditionRate picks a status from 12 to 22,
    /// otherwise one from 0 to 11, and any status below 12 takes the bad-food path. With the
    /// default 5 and 5, each side is 50%. StuffID 2 makes the range 0 to 6, giving 2 of 7 good, and
    /// skill 264 removes the bad side entirely.
    /// </summary>
    private IEnumerator PutFoodAffectToStuff() {
        int GoodCoditionRate = 5;
        int BadCoditionRate = 5;
        if (Mystuff.StuffID == 2)//(git 2:慾望)比較容易吃壞肚子
            GoodCoditionRate = 2;
        if (Mystuff.skills.Contains(264))//高超料理
            BadCoditionRate = 0;
        int ConditionRate = Random.Range(0, GoodCoditionRate + BadCoditionRate);
        int ExtraStatu;
        if (ConditionRate < GoodCoditionRate) {//試吃
            ExtraStatu = Random.Range(12, 23);//隨機狀態12 = 拉肚子  :  13 = 中毒  :  x = 開心
        }
        else {//吃壞肚子  3 是不能動
            ExtraStatu = Random.Range(0, 12);//隨機狀態1 = 脫水  :  3 = 睡不着  :  7 = 迷路 : x = 不好的狀態
            // Statuses 1 and 3 are rerolled until another value comes up, so bad food never gives
            // them.
            while (ExtraStatu == 1 || ExtraStatu == 3)
                ExtraStatu = Random.Range(0, 12);
        }
        if (ExtraStatu < 12) {
            yield return StartCoroutine(ShowText(AF.Sys.ReadString("Food", "name" + AF.Lang[AF.LanguageSetting],GOs[position].GetComponent<FoodID>().ID) + AF.MC.GetString(99)));//試吃壞掉
            // Skill 263 only shows string 101 and applies no status.
            if (Mystuff.skills.Contains(263))
            {
                yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(101)));//吃壞肚子
            }
            else
            {
                yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(100)));//吃壞肚子
                yield return StartCoroutine(ShowText( Mystuff.Name + AF.MC.GetString(141)+ AF.Sys.ReadString("Status", AF.Language[AF.LanguageSetting], ExtraStatu)+ AF.MC.GetString(142)));//變成狀態
                // The status lasts 2 to 4, except status 7, which is set to 10.
                int Last = Random.Range(2, 5);
                if (ExtraStatu == 7)//特別設定迷路時間
                    Last =10;
                // A false result from PutStatusIntoStuffClass shows string 107 with the status
                // name.
                bool Success1 = AF.RS.PutStatusIntoStuffClass(ref Mystuff, ExtraStatu, Last);//塞入狀態
                if (!Success1) {
                    yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(107) + AF.Sys.ReadString("Status", AF.Language[AF.LanguageSetting], ExtraStatu)));
                }

            }
        }
        else {
            yield return StartCoroutine(ShowText(AF.Sys.ReadString("Food", "name" + AF.Lang[AF.LanguageSetting],GOs[position].GetComponent<FoodID>().ID) + AF.MC.GetString(103)));//試吃成功
            yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(104)));//喜歡被人試吃食物
            yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(141) + AF.Sys.ReadString("Status", AF.Language[AF.LanguageSetting], ExtraStatu) + AF.MC.GetString(142)));//變成狀態  (不該是特殊狀態)
            // Good food applies its status the same way, lasting 2 to 4.
            bool Success1 = AF.RS.PutStatusIntoStuffClass(ref Mystuff, ExtraStatu, Random.Range(2, 5));
            if (!Success1) {
                yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(107) + AF.Sys.ReadString("Status", AF.Language[AF.LanguageSetting], ExtraStatu)));
            }
        }

    }
    /// <summary>
    /// Appends each ID to Inventory and spawns its icon 100 units right of its slot, with slots 16
    /// units apart per item already held. The icon then slides 100 local units left into place.
    /// Example: with two items held, the new icon's slot is 32 units right of ItemLocator. The
    /// names are joined after string 141, and the text is started without waiting, so the caller
    /// continues at once.
    /// </summary>
    private void AdditemIntoInventory(List<int> iID) {
        string addtext = Mystuff.Name + AF.MC.GetString(141);
        foreach (int a in iID) {
            int cc = Inventory.Count;
            Inventory.Add(a);
            GameObject g = Instantiate(Item_prefab, UA.ItemLocator[itemID].transform.position + new Vector3(16 * cc, 0, 0)+new Vector3(100,0,0), Quaternion.identity);
            g.transform.parent = UA.AdvantureBase[itemID].transform;
            g.GetComponent<SpriteRenderer>().sprite = AF.item.GearList[a];
            Vector3 v = g.transform.localPosition;
            g.GetComponent<Self_localLerp>().act(v,v - new Vector3(100, 0, 0), 1);
            ItemDisplay.Add(g);
            // The item name column is 1 + LanguageSetting in AF.Sys.Gear.
            addtext += AF.Sys.Gear[a][1 + AF.LanguageSetting] + " ";
        }
        StartCoroutine(ShowText(addtext));
    }
    /// <summary>
    /// Resets the rate fields: 10 each for enemy, mine and tree, 2 for food, and 1 each for chest
    /// and mimico.
    /// </summary>
    private void RestoreRates() {
        enemyrate = 10;
        minerate = 10;
        treerate = 10;
        chestrate = 1;
        mimicorate = 1;
        foodrate = 2;
    }
    /// <summary>
    /// Replaces this slot's info text and holds for 0.8 seconds. Callers that yield on it get paced
    /// messages, and a later call overwrites the earlier text.
    /// </summary>
    private IEnumerator ShowText(string text) {
        UA.Info[itemID].text = text;
        yield return new WaitForSeconds(0.8f);
    }
    /// <summary>
    /// Adds the hero's status display 40 units above Stuff and keeps it in MyStuffStatus. Setting
    /// localPosition after parenting makes the offset follow Stuff's local space.
    /// </summary>
    private void CreateStuffStatusPrefab()
    {
        MyStuffStatus = Instantiate(AF.item.Status_prefab, Stuff.transform.position + new Vector3(0, 40, 0), Quaternion.identity);
        MyStuffStatus.transform.parent = Stuff.transform;
        MyStuffStatus.transform.localPosition = new Vector3(0, 40, 0);
        MyStuffStatus.GetComponent<Self_showstatus>().Act(Mystuff);
    }
    /// <summary>
    /// Same as for the hero, but the created object is not kept in a field.
    /// </summary>
    private void CreateEnemyStatusPrefab(StuffClass SC,GameObject Parent)
    {
        GameObject Enemy_status = Instantiate(AF.item.Status_prefab, Parent.transform.position + new Vector3(0, 40, 0), Quaternion.identity);
        Enemy_status.transform.parent = Parent.transform;
        Enemy_status.transform.localPosition = new Vector3(0, 40, 0);
        Enemy_status.GetComponent<Self_showstatus>().Act(SC);
    }

    //-------------------------------------------------------------抽取用
    IEnumerator PullOut() {
        // Withdraws the hero: checks the withdrawal achievement, turns the hero left and hides its
        // HP bar. It lets movebackstuff run for the 0.8-second message plus one second, then
        // clears all movement flags and sets UA.actAvailable for this slot to true.
        CheckPulloutAchievement();
        CA.Animate_start(1, "left");//角色轉方向
        UA.HPbar0[itemID].transform.parent.gameObject.SetActive(false);
        stuff_move = 0;
        movebackstuff = true;
        yield return StartCoroutine(ShowText(Mystuff.Name+AF.MC.GetString(175)));
        yield return new WaitForSeconds(1f);
        movebackstuff = false;
        moveStuff = false;
        moveOthers = false;//停止一切動畫
        UA.actAvailable[itemID] = true;
        yield break;
    }
}
