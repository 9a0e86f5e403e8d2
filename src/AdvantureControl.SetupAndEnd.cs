/*
 * Runs one adventure slot, indexed by itemID, from fight setup to teardown. FightPreparation loads
 * the enemy at the current position and bumps encounter counters in the user's adventure record.
 * It creates bestiary entries on first contact and then hands off to FightNewTurn. Success or
 * Failed shows the outcome, sets actAvailable for the slot and may start AutoDelay. close then
 * destroys everything the run spawned. Progress values are decimal strings that are parsed,
 * incremented and written back in place.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using System;
using System.Text;

public partial class AdvantureControl : MonoBehaviour {

    /// <summary>
    /// when advanture end(be it complete or not, close the page)
    /// </summary>
    public void close()
    {

        UA.WinsLight[itemID].SetActive(false);
        UA.LoseLight[itemID].SetActive(false);
        // Field 0 of this adventure's record goes up by one on every close, whatever the outcome:
        // "4" becomes "5". A non-numeric value makes int.Parse throw, and the cleanup below is
        // then skipped.
        AF.User.Advanture[AdvID][0] = (int.Parse(AF.User.Advanture[AdvID][0]) + 1).ToString();
        foreach (GameObject PF in Prefabs)
        {
            Destroy(PF);
        }
        Destroy(MyStuffStatus);
        Destroy(Partical);
        foreach (GameObject ES in GOs)
        {
            Destroy(ES);
        }
        moveOthers = false;
        moveStuff = false;
        foreach (GameObject ID in ItemDisplay)
        {
            Destroy(ID);
        }
        UA.HPbar0[itemID].transform.parent.gameObject.SetActive(false);
        UA.HPbar1[itemID].transform.parent.gameObject.SetActive(false);
        // Cancels any pending AutoDelay or ShowText, so closing within AutoDelay's 3-second wait
        // means AutoEnd is never set.
        StopAllCoroutines();
        // Puts the background locator back at its stored offset from the slot's base, so the next
        // run starts from the same place.
        UA.BGsLocator[itemID].transform.position = BGposition + UA.AdvantureBase[itemID].transform.position;
        foreach (GameObject BG in BGs)
        {
            // GetComponent returns null when a background lacks BGself_change, and the resulting
            // exception is swallowed, so Destroy below still runs for every entry.
            try
            {
                BG.GetComponent<BGself_change>().Close();                
            }
            catch { }
            Destroy(BG);
        }
        GetComponent<CraftControl>().craft_rate = 0;
        // Zero means no boss for this slot; FightPreparation stores the boss's enemy ID here.
        UA.boss[itemID] = 0;
        AF.AC.ResetAdvantureAudio();
        GetComponent<CraftControl>().bar.SetActive(false);
        GetComponent<CraftControl>().bar1.SetActive(false);
        GetComponent<CraftControl>().AdvSuccess.SetActive(false);
        GetComponent<CraftControl>().AdvFailed.SetActive(false);
        // Writes only when the value is not already "0", so an unchanged entry is left alone.
        if (AF.User.ShopItem[GetComponent<CraftControl>().ItemID][11] != 0.ToString())
        {
            AF.User.ShopItem[GetComponent<CraftControl>().ItemID][11] = 0.ToString();//Block情報
        }
    }
    /// <summary>
    /// when complete the advanture
    /// </summary>
    public void Success()
    {
        UA.WinsLight[itemID].SetActive(true);
        StartCoroutine(ShowText(AF.MC.GetString(116)));
        CA.Animate_start(1, "laugh");
        UA.Mission_text[itemID].gameObject.SetActive(true);
        UA.Mission_text[itemID].text = AF.MC.GetString(116);
        UA.Mission_text[itemID].GetComponent<Outline>().effectColor = Color.green;
        UA.Mission_text[itemID].GetComponent<MissionFianal>().Reset();
        UA.Button_text[itemID].text = AF.MC.GetString(118);//Success word
        UA.actAvailable[itemID] = true;
        GetComponent<CraftControl>().craft_rate = 1;
        AF.MC.RenewInfoColor(Mystuff.PlainName + AF.MC.GetString(273), Color.red);
        GetComponent<CraftControl>().bar.SetActive(false);
        GetComponent<CraftControl>().bar1.SetActive(false);
        GetComponent<CraftControl>().AdvSuccess.SetActive(true);
        // The auto-end flag is scheduled only when auto mode is on and this slot's AutoCode
        // matches the adventure just finished; otherwise the player ends it by hand.
        if (AF.MC.AdvantureAuto)
        {
            if (UA.AutoCode[itemID] == AdvID)
            {
                StartCoroutine(AutoDelay());
            }
        }
    }
    /// <summary>
    /// when fail the advanture
    /// </summary>
    public void Failed()
    {
        UA.LoseLight[itemID].SetActive(true);
        Stuff.GetComponent<SpriteOutline>().enabled = false;
        StartCoroutine(ShowText(AF.MC.GetString(117)));
        // Skill 266 adds 10 to JP and queues an extra message on top of the normal failure text.
        if (Mystuff.skills.Contains(266))
        {//立直锁死
            JP += 10;
            StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(120)));
        }
        CA.Animate_start(1, "bad");
        UA.Mission_text[itemID].gameObject.SetActive(true);
        UA.Mission_text[itemID].text = AF.MC.GetString(117);
        UA.Mission_text[itemID].GetComponent<Outline>().effectColor = Color.red;
        UA.Mission_text[itemID].GetComponent<MissionFianal>().Reset();
        UA.Button_text[itemID].text = AF.MC.GetString(119);
        // Runs after the ShowText calls above, so those coroutines are stopped along with any
        // others on this component.
        StopAllCoroutines();
        UA.win[itemID] = false;
        AF.ach.SetAchfail(1);
        UA.actAvailable[itemID] = true;
        GetComponent<CraftControl>().craft_rate = 1;
        AF.MC.RenewInfoColor(Mystuff.PlainName + AF.MC.GetString(272), Color.red);
        GetComponent<CraftControl>().bar.SetActive(false);
        GetComponent<CraftControl>().bar1.SetActive(false);
        GetComponent<CraftControl>().AdvFailed.SetActive(true);
        if (AF.MC.AdvantureAuto)
        {
            if (UA.AutoCode[itemID] == AdvID)
            {
                StartCoroutine(AutoDelay());
            }
        }
    }
    /// <summary>
    /// Hides both bars and both result markers, touching no other run state, unlike close.
    /// </summary>
    public void SetAllbarsFalse()
    {
        GetComponent<CraftControl>().bar.SetActive(false);
        GetComponent<CraftControl>().bar1.SetActive(false);
        GetComponent<CraftControl>().AdvFailed.SetActive(false);
        GetComponent<CraftControl>().AdvSuccess.SetActive(false);
    }
    private void CheckEnemyAchievement(int EnemyID)
    {
        // IDs 101 to 199, except 178, fold onto their base ID: 107 becomes 7 and unlocks
        // achievement 10. 178 keeps its own case, and IDs of 200 or more are not folded, so 214
        // matches its case directly. Unlisted IDs unlock nothing.
        if(EnemyID > 100 && EnemyID != 178&& EnemyID <200)
        {
            EnemyID -= 100;
        }
        switch (EnemyID)
        {
            case 7:
                AF.MC.UnlockAchievement(10);
                break;
            case 8:
                AF.MC.UnlockAchievement(11);
                break;
            case 18:
                AF.MC.UnlockAchievement(12);
                break;
            case 25:
                AF.MC.UnlockAchievement(13);
                break;
            case 32:
                AF.MC.UnlockAchievement(14);
                break;
            case 39:
                AF.MC.UnlockAchievement(15);
                break;
            case 52:
                AF.MC.UnlockAchievement(16);
                break;
            case 65:
                AF.MC.UnlockAchievement(17);
                break;
            case 21:
                AF.MC.UnlockAchievement(18);
                break;
            case 28:
                AF.MC.UnlockAchievement(19);
                break;
            case 35:
                AF.MC.UnlockAchievement(20);
                break;
            case 42:
                AF.MC.UnlockAchievement(21);
                break;
            case 59:
                AF.MC.UnlockAchievement(22);
                break;
            case 71:
                AF.MC.UnlockAchievement(23);
                break;
            case 73:
                AF.MC.UnlockAchievement(24);
                break;
            case 72:
                AF.MC.UnlockAchievement(25);
                break;
            case 60:
                AF.MC.UnlockAchievement(26);
                break;
            case 77:
                AF.MC.UnlockAchievement(27);
                break;
            case 78:
                AF.MC.UnlockAchievement(28);
                break;
            case 178:
                AF.MC.UnlockAchievement(29);
                break;
            case 214:
                AF.MC.UnlockAchievement(123);
                break;
            case 221:
                AF.MC.UnlockAchievement(124);
                break;
            case 228:
                AF.MC.UnlockAchievement(125);
                break;
            case 235:
                AF.MC.UnlockAchievement(126);
                break;
            case 242:
                AF.MC.UnlockAchievement(127);
                break;
            case 259:
                AF.MC.UnlockAchievement(128);
                break;
            case 272:
                AF.MC.UnlockAchievement(129);
                break;
            case 277:
                AF.MC.UnlockAchievement(130);
                break;
        }
        
    }
    private void CheckPulloutAchievement()
    {
        AF.ach.setPullout(1);
    }
    private void CheckAdvAchievement()
    {
        AF.ach.SetachAdv(1);
    }
    
    /// <summary>
    /// Waits 3 seconds after Success or Failed before raising AutoEnd for this slot.
    /// </summary>
    private IEnumerator AutoDelay()
    {
        yield return new WaitForSeconds(3f);

        AF.UI_s.Adv_UI.GetComponent<UI_advanture>().AutoEnd[itemID] = true;
    }
    private IEnumerator FightPreparation()
    {
        RenewStuffWeapon();
        // The enemy comes from the game object at the current position, and its ID drives every
        // lookup below.
        int EnemyID = GOs[position].GetComponent<EnemyAnimator>().EnemyID;
        // AdventureData entries 5 to 9 list this adventure's enemies, and fields 15 to 19 of the
        // record count encounters with each. If entry 7 equals EnemyID, field 17 goes from "2" to
        // "3". Duplicate IDs in the list increment every matching field.
        for (int d = 0; d <= 4; d++)
        {
            if (int.Parse(AdvantureData[5 + d]) == EnemyID)
            {
                AF.User.Advanture[AdvID][15 + d] = (int.Parse(AF.User.Advanture[AdvID][15+d]) + 1).ToString();
            }
        }
        // The same counting for entries 24 and 25, the two boss IDs, into record fields 20 and 21.
        for (int b = 0; b <= 1; b++)
        {
            if (int.Parse(AdvantureData[24 + b]) == EnemyID)
            {
                AF.User.Advanture[AdvID][20+b] = (int.Parse(AF.User.Advanture[AdvID][20+b]) + 1).ToString();
            }
        }
        Myenemy = new StuffClass();
        AF.StuffDB.PutDBinEnemy(ref Myenemy, EnemyID);
        // IDs 0 and 100 take the plain encounter message even at position 9, so they are never
        // flagged as boss.
        if(EnemyID == 0 || EnemyID == 100)
        {
            AF.MC.RenewInfoColor(Mystuff.PlainName + AF.MC.GetString(67) + Myenemy.Name + "!", Color.red);
        }
        else if (position == 9)//boss
        {
            if (EnemyID == int.Parse(AdvantureData[24]))
            {
                AF.MC.RenewInfoColor(Mystuff.PlainName + AF.MC.GetString(277) + Myenemy.Name + "!", Color.red);
                UA.boss[itemID] = EnemyID;
                
                Myenemy.BOSS = true;               
                AF.AC.ResetAdvantureAudio();
                // Not every enemy object carries an Image, and a missing one is ignored.
                try
                {
                    GOs[position].GetComponent<Image>().color = Color.white;
                }
                catch { }
            }
            else if (EnemyID == int.Parse(AdvantureData[25]))
            {
                AF.MC.RenewInfoColor(Mystuff.PlainName + AF.MC.GetString(278) + Myenemy.Name + "!", Color.red);
                UA.boss[itemID] = EnemyID;
               
                Myenemy.BOSS = true;
                AF.AC.ResetAdvantureAudio();
                try
                {
                    GOs[position].GetComponent<Image>().color = Color.white;
                }
                catch { }
            }
            
        }
        // Passive skills are applied before the status prefab is built, so the prefab is created
        // from the enemy's adjusted values.
        AF.RS.RenewPassiveSkills(ref Myenemy);
        CreateEnemyStatusPrefab(Myenemy, GOs[position]);
        GameObject enemyprefab;
        // The shock picture appears 40 units above the enemy. It is added to Prefabs, which lets
        // close destroy it.
        enemyprefab = Instantiate(AF.item.Shock, GOs[position].transform.position + new Vector3(0f, 40f, 0f), Quaternion.identity);//create event pic

        GOs[position].GetComponent<EnemyAnimator>().Animate_start(1, "battle");
        Prefabs.Add(enemyprefab);
        // Assigning transform.parent keeps the world position just set, so the picture stays above
        // the enemy while moving with the slot's base.
        enemyprefab.transform.parent = UA.AdvantureBase[itemID].transform;
        RenewHPbar();

        // On first contact, creates a four-entry availability list, all "0".
        if (AF.User.EnemyAvailable[EnemyID] == null)
        {//EnemyAvailable
            List<string> EA = new List<string>();
            for (int i = 0; i < 4; i++)
            {
                EA.Add(0.ToString());
            }
            AF.User.EnemyAvailable[EnemyID] = EA;
        }
        // The 58-entry list (indices 0 to 57) is created only once per enemy. The new-entry marker
        // is shown only then, so it marks a first encounter.
        if (AF.User.StuffEnemy[EnemyID] == null)
        {//StuffEnemy 
            List<string> SE = new List<string>();
            for (int s = 0; s <= 57; s++)
            {
                SE.Add(0.ToString());
            }
            AF.User.StuffEnemy[EnemyID] = SE;
            AF.UI_s.Book_new.SetActive(true);
        }
        // Entries 1 to 3 of the availability list are set from "0" to "1". Any other value is left
        // unchanged.
        if (Mystuff.skills.Contains(308))//道具者 碰過敵人後，道具欄解鎖
        {
            for (int i = 0; i <=2; i++)
            {
                if(AF.User.EnemyAvailable[EnemyID][1+i] == 0.ToString())
                {
                    AF.User.EnemyAvailable[EnemyID][1 + i] = 1.ToString();
                }
            }
        }
        // The encounter text finishes before the first turn starts, because each coroutine is
        // awaited in turn.
        yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(67) + Myenemy.Name + "!"));
        yield return StartCoroutine(FightNewTurn());
    }
}
