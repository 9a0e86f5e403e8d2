/*
 * Drives the shop's shared flow from one component. On start it restores the saved tutorial step,
 * repairs unlock flags, spawns the pet and rolls two random delivery requests. After that, other
 * code calls in for money, messages, tutorial prompts and unlocks. Mission payouts go through
 * ReceiveMissionReword, which parses '@'-separated requirement and reward strings from the mission
 * table or, for IDs -1 and -2, from the PlayerPrefs strings the two ResetRandomMission methods
 * write. Nearly all state lives in AF.User and is overwritten in place. Crafting bonuses need
 * ResetCraftTables to fill CTCs before CheckImprove or ShareCraftEXP run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class MainControl : MonoBehaviour
{
    public GameObject Overall_UI;
    /// <summary>
    /// Holds the last 20 messages and is kept in step with Info_color by index. Only the newest
    /// entry is shown by Update.
    /// </summary>
    List<string> Infos;
    List<Color> Info_color;
    /// <summary>
    /// Update checks these ten keys in order, and after the last one AdvantureAuto is switched on
    /// if the dragon achievement holds.
    /// </summary>
    public List<KeyCode> KC = new List<KeyCode>();
    public GameObject Boss;
    public TutorUI Tutor;
    public NPCmoveInAndTalk NPC;
    public GameObject Pet;
    public Achievement Achieve;
    /// <summary>
    /// While false, OnApplicationQuit cancels every quit. Start resets it to false, and the Quit
    /// panel's QuitGame sets it true.
    /// </summary>
    public bool AllowQuiting;
    public GameObject Quit;
    public bool OnRightButtonDrag;

    public bool AdvantureAuto;
    public int currentspeed;
    /// <summary>
    /// Snapshot of every CraftItem workbench built by ResetCraftTables. CheckImprove and
    /// ShareCraftEXP read only this list, so it is stale whenever tables change and
    /// ResetCraftTables has not been called again.
    /// </summary>
    public List<CraftTableClass> CTCs;

    /// <summary>
    /// Cancels the quit and opens the Quit panel instead, so the app keeps running until
    /// AllowQuiting becomes true.
    /// </summary>
    void OnApplicationQuit()
    {
        if (!AllowQuiting)
        {
            Application.CancelQuit();
            Quit.SetActive(true);
        }
    }

    /// <summary>
    /// The Quit panel's buttons: CloseQuit goes back to the game, QuitGame lets the app close.
    /// </summary>
    public void CloseQuit()
    {
        Quit.SetActive(false);
    }
    public void QuitGame()
    {
        AllowQuiting = true;
        Application.Quit();
    }

    /// <summary>
    /// The message lists must exist before RenewInfo, and the first message lets Update's display
    /// path run. RollEvent goes before the random missions because it can unlock gear 688, which
    /// changes the pool of items they draw from.
    /// </summary>
    void Start()
    {
        KCint = 0;
        AllowQuiting = false;
        Infos = new List<string>();
        Info_color = new List<Color>();

        RenewInfo(AF.MC.GetString(90));
        AF.UI_s.money.text = getmoney().ToString();
        CreatePet();

        AF.UI_s.Tutor_UI.SetActive(false);

        RollEvent();
        ResetRandomMission();
        ResetRandomMission2();
    }
    /// <summary>
    /// Runs tutorial steps a to b one after another on a coroutine. StopShowingTutor ends it along
    /// with every other coroutine on this component.
    /// </summary>
    public void ShowTutorial(int a, int b)
    {
        StartCoroutine(ShowTutorialIE(a, b));
    }
    /// <summary>
    /// For ranges that start at 7 or end at 34, each step is shown first and then followed by a
    /// 3-second pause. Other ranges wait 5 seconds before each step, so ShowTutorial(3, 5) shows
    /// step 3 at 5 s, step 4 at 10 s and step 5 at 15 s. Finishing a range that ends at 34 sets the
    /// tutorial to 99, which RollEvent treats like any value above 11 and answers by closing the
    /// panel.
    /// </summary>
    IEnumerator ShowTutorialIE(int a, int b)
    {
        for (int i = a; i <= b; i++)
        {
            if (a == 7 || b == 34)
            {
                AF.MC.SetTutorUI(i);
                yield return new WaitForSeconds(3);
            }
            else
            {
                yield return new WaitForSeconds(5);
                AF.MC.SetTutorUI(i);
            }
        }
        if (b == 34) { AF.User.tutorial = 99; }
    }
    /// <summary>
    /// Resumes the tutorial from the saved step, pairing a UI_s.tutorial highlight with a tutor
    /// message for each value from 0 to 11. Any other value, including 99 and 100, closes the
    /// panel. It then re-derives unlock flags from finished missions each time the game starts.
    /// </summary>
    void RollEvent()
    {
        int t = AF.User.tutorial;
        if (t == 0)            //此處已是教學
        {
            // At step 0, a player who already has money is shown message 2. Otherwise AF.EC.Act(0)
            // is called unless mission 0 is already exactly 2, and a mission 0 still at 0 or 1 is
            // raised to 2 first.
            if (AF.MC.getmoney() > 0) { AF.UI_s.tutorial(0); SetTutorUI(2); } else
            {
                if (AF.User.Mission[0] <= 1) { AF.User.Mission[0] = 2; AF.EC.Act(0); }
                else if (AF.User.Mission[0] != 2) { AF.EC.Act(0); }
                AF.UI_s.tutorial(0);
            }
        }
        else if (t == 1)  { AF.UI_s.tutorial(0); SetTutorUI(2); }
        else if (t == 2)  { AF.UI_s.tutorial(1); SetTutorUI(3); }
        else if (t == 3)  { AF.UI_s.tutorial(2); SetTutorUI(5); }
        else if (t == 4) { AF.UI_s.tutorial(3); SetTutorUI(11); SetTutorUI(10); }
        else if (t == 5) { AF.UI_s.tutorial(0); SetTutorUI(12); }
        else if (t == 6) { AF.UI_s.tutorial(4); SetTutorUI(13); }
        else if (t == 7) { AF.UI_s.tutorial(1); SetTutorUI(15); }
        else if (t == 8) { AF.UI_s.tutorial(1); SetTutorUI(15); }
        else if (t == 9) { AF.UI_s.tutorial(5); SetTutorUI(23); }
        else if (t == 10) { AF.UI_s.tutorial(3); SetTutorUI(32); }
        else if (t == 11) { ShowTutorial(33, 34); AF.User.tutorial = 99; }
        else { CloseTutorUI(); }
        //完成消耗魔法石1次任務解鎖連勝獎勵
        if (AF.User.Mission[4] == 2 && AF.User.Mission[286] <= 1) { AF.User.Mission[286] = 1; }
        // ReceiveMissionReword writes 2 for a finished mission and 1 for an opened one. These
        // checks only move follow-ups that are still at 0 or 1, so a finished mission is never
        // reopened.
        if (AF.User.Mission[5] == 2 && AF.User.Mission[295] <= 1) { AF.User.Mission[295] = 1; }
        // An adventure counts as locked while its AF.User.Advanture entry is null, so this unlock
        // happens only once per save.
        if (AF.User.Mission[17] == 2 && AF.User.Advanture[32] == null) { UnlockAdvanture(32); }

        //new tag system
        if (AF.User.CraftAvailable[687]) { AF.MC.SetGearCraftAvailable(688); }

        //new side story==========
        if (AF.User.Mission[75] == 2 && AF.User.Mission[8] == 2 && AF.User.Mission[76] == 0) { AF.User.Mission[76] = 1; }


    }

    public int getmoney(){return AF.User.money;}
    /// <summary>
    /// Clamps below zero, so a cost larger than the balance leaves 0: with 50 money, setmoney(50 -
    /// 80) stores 0. It also refreshes the money label and the money statistic for achievements.
    /// </summary>
    public void setmoney(int value)
    {
        if (value < 0) { value = 0; }
        int money = value;
        AF.User.money = money;
        AF.UI_s.money.text = money.ToString();
        AF.ach.SetStatMoney(money);
    }

    void Update()
    {
        //寵物跟著玩家
        if (Pet != null) { AF.UI_s.ShopItemButtons[25].transform.position = Pet.transform.position - new Vector3(0, 8, 0); }

        // Nothing below runs until at least one message exists, and that includes the key-sequence
        // check. Only the newest of the kept messages is displayed.
        if (Infos.Count == 0) { return; }
        AF.UI_s.Info.text = Infos[Infos.Count - 1];
        AF.UI_s.Info.color = Info_color[Info_color.Count - 1];

        // After all ten keys match, the check stops until KCtimer resets the index. Pressing a
        // wrong key does not reset progress; only the timer does.
        if (KCint >= 10) { return; }
        if (Input.GetKeyDown(KC[KCint]))
        {
            KCint++;
            if (KCint == 10)
            {
                if (Achieve.GetDragonAchievement())
                {
                    PlayAudio(AF.item.AudioShop[4].GetComponent<AudioSource>());
                    AdvantureAuto = true;
                }
            }
            // Each matched key starts another timer without stopping the earlier ones. The first
            // timer, started at the first key, therefore resets the index, so all ten keys must
            // fall inside that window.
            StartCoroutine("KCtimer");
        }
    }
    int KCint = 0;
    /// <summary>
    /// WaitForSeconds counts scaled time, so multiplying by timeScale keeps the wait near 5 real
    /// seconds. At timeScale 2, for example, it waits 10 scaled seconds, which is still 5 real
    /// seconds.
    /// </summary>
    IEnumerator KCtimer()
    {
        yield return new WaitForSeconds(5 * Time.timeScale);
        KCint = 0;
    }
    /// <summary>
    /// Opens the shared popup and fills its three texts. Each call overwrites what the previous
    /// call wrote.
    /// </summary>
    public void ShowOverallUI(string title, string main, string button)
    {
        Overall_UI.SetActive(true);
        Overall_UI.GetComponent<UI_overall>().title.text = title;
        Overall_UI.GetComponent<UI_overall>().main.text = main;
        Overall_UI.GetComponent<UI_overall>().button.text = button;
    }
    /// <summary>
    /// Acts only on the first unlock. It also changes the gear's code flag in its type row from "0"
    /// to "1", leaving any other value as it is. Unlike NewReceiptAvailable, it expects that type
    /// row to exist already.
    /// </summary>
    public void SetGearCraftAvailable(int gearID)
    {
        if (!AF.User.CraftAvailable[gearID])
        {
            AF.User.CraftAvailable[gearID] = true;
            if (AF.User.CraftGearCodeAvailable[GetGearType(gearID)][int.Parse(AF.Sys.Gear[gearID][0])] == "0") { AF.User.CraftGearCodeAvailable[GetGearType(gearID)][int.Parse(AF.Sys.Gear[gearID][0])] = "1"; }
        }
    }

    /// <summary>
    /// Any failure in the lookup returns the fixed fallback text instead of throwing, so callers
    /// always receive a string.
    /// </summary>
    public string GetString(int ID)
    {
        try
        {
            string String = AF.Sys.ReadString("Language", AF.Language[AF.LanguageSetting], ID);
            return String;
        }
        catch 
        {
            return "data read failed";
        };
    }
    public void RenewInfo(string text)
    {
        // Default message colour: RGB 53, 65, 73, each scaled into 0–1.
        PutStringintoInfo(text, new Color(53.0F / 255.0F, 65.0F / 255.0F, 73.0F / 255.0F));
    }
    public void RenewInfoColor(string text, Color Col)
    {
        PutStringintoInfo(text, Col);
    }
    /// <summary>
    /// Keeps at most 20 entries. Once the list is full, every entry moves down one place, index 0
    /// is dropped, and the new text goes to index 19. So with m0..m19 stored, adding x leaves
    /// m1..m19 followed by x.
    /// </summary>
    void PutStringintoInfo(string text, Color col)
    {
        if (Infos.Count < 20)
        {
            Infos.Add(text);
            Info_color.Add(col);
        }
        else 
        {
            for (int x = 0; x < 19; x++)
            {
                Infos[x] = Infos[x + 1];
                Info_color[x] = Info_color[x + 1];
            }
            Infos[19] = text;
            Info_color[19] = col;
        }
    }
    /// <summary>
    /// Builds a fresh progress record of 22 "0" strings (1 + 14 + 5 + 2) and stores it under AdvID.
    /// A non-null record is what marks an adventure as unlocked, and calling this on an unlocked
    /// adventure replaces its existing record.
    /// </summary>
    public void UnlockAdvanture(int AdvID)
    {
        List<string> Adv = new List<string>();
        Adv.Add(0.ToString());
        for (int i = 0; i < 14; i++) { Adv.Add(0.ToString()); }
        for (int i = 0; i < 5; i++) { Adv.Add(0.ToString()); }
        for (int i = 0; i < 2; i++) { Adv.Add(0.ToString()); }
        AF.User.Advanture[AdvID] = Adv;
    }
    /// <summary>
    /// Index 18 of a staff record holds skill points, and each call adds one up to a cap of 5. New
    /// staff start at 2 in PutNewStuffIntoGame, so three calls reach the cap.
    /// </summary>
    public void UnlockStuffSkill(int stuffID)
    {
        int skillpoint = int.Parse(AF.User.Stuff[stuffID][18]);
        if (skillpoint < 5)
        {
            skillpoint++;
            AF.User.Stuff[stuffID][18] = skillpoint.ToString();
        }
    }
    /// <summary>
    /// Spawns the pet prefab chosen by AF.User.PetID at the origin and tells UI_s which pet is
    /// shown. Update then keeps shop button 25 positioned 8 units below the pet.
    /// </summary>
    public void CreatePet()
    {
        int PetID = AF.User.PetID;
        AF.UI_s.petID = PetID;
        Pet = Instantiate(AF.item.Pets_prefab[PetID], Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// Completes a mission in stages: achievement check, opening linked missions, taking the
    /// requirement, granting rewards with a summary popup, and finally tutorial, auto-craft and
    /// autosave follow-ups. IDs -1 and -2 are the two random requests, and their requirement and
    /// reward strings come from PlayerPrefs rather than the table.
    /// </summary>
    public void ReceiveMissionReword(int MissionID)
    {
        CheckMissionAchievement(MissionID);

        // Only positive IDs are recorded as finished here. Mission 0 is paid without its state
        // changing in this method, and the negative random IDs have no slot.
        if (MissionID > 0)
        {
            AF.User.Mission[MissionID] = 2;
        }
        //1unlock other mission
        if (AF.Sys.Exist("Mission", "mission", MissionID))
        {
            string misson = AF.Sys.ReadString("Mission", "mission", MissionID);
            string[] misson1 = misson.Split('@');
            // Each '@'-separated entry loses its first character and the rest is parsed as a
            // mission ID. Only missions still at 0 become 1, so open or finished ones keep their
            // state.
            for (int i = 0; i < misson1.Length; i++)
            {
                int MID = int.Parse(misson1[i].Remove(0, 1));
                // Mission 76 opens only once both 75 and 8 are finished, the same rule RollEvent
                // applies at start. It therefore opens whichever of the two is finished last.
                if (MID == 76)
                {
                    if (AF.User.Mission[75] == 2 && AF.User.Mission[8] == 2 && AF.User.Mission[76] == 0)
                    {
                        AF.User.Mission[76] = 1;
                    }
                }
                else
                {
                    if (AF.User.Mission[MID] == 0) { AF.User.Mission[MID] = 1; }
                }
            }
        }

        //1.5unlock bond story main
        if (AF.Sys.Exist("Mission", "mission_bond", MissionID))
        {
            string misson = AF.Sys.ReadString("Mission", "mission_bond", MissionID);
            string[] misson1 = misson.Split('@');
            for (int i = 0; i < misson1.Length; i++)
            {
                int MID = int.Parse(misson1[i].Remove(0, 1));
                    // Bond entries are marked finished (2) outright, whatever state they had
                    // before.
                    AF.User.Mission[MID] = 2;
            }
        }

        //2take the ingrediant
        string required;
        // In the requirement string, the first character of the first entry picks what is taken. C
        // takes money, G takes a material count given in the second entry, and W removes stored
        // items. Z, S and K take nothing here.
        if (MissionID == -1)
        {
            required = PlayerPrefs.GetString("RMRequirement");
        }
        else if (MissionID == -2)
        {
            required = PlayerPrefs.GetString("RMRequirement2");
        }
        else
        {
            required = AF.Sys.ReadString("Mission", "required", MissionID);
        }
        string[] required1 = required.Split('@');
        // For C the money goes through setmoney, so it never drops below zero. For G the material
        // count is subtracted without any check in this method.
        char[] crfirstID = required1[0].ToCharArray();
        if (crfirstID[0] == 'Z') { }     //nothing to do
        else if (crfirstID[0] == 'S') { }    //story [NPCdialoages.cs]
        else if (crfirstID[0] == 'C') { int money1 = int.Parse(required1[0].Remove(0, 1)); setmoney(getmoney() - money1); }
        else if (crfirstID[0] == 'G') { int gmr = int.Parse(required1[0].Remove(0, 1)); int gnumber = int.Parse(required1[1].Remove(0, 1)); AF.User.Material[gmr] = AF.User.Material[gmr] - gnumber; }
        else if (crfirstID[0] == 'W')
        {
            int wmr = int.Parse(required1[0].Remove(0, 1));
            int wnumber = int.Parse(required1[1].Remove(0, 1));
            int wnumber0 = wnumber;
            List<int> trim = new List<int>();
            for (int j = 0; j < AF.User.Storage.Count; j++)
            {
                int numb = int.Parse(AF.User.Storage[j][0]);
                if (numb != wmr) { continue; }      //如要求的素材不對
                // Mission 1 only counts matches and never adds them to trim, so it takes nothing
                // from storage.
                if (MissionID == 1) { wnumber0--; }     //如果任務ID1、視為任務沒要求紫裝
                else if (required1.Length == 2) { wnumber0--; trim.Add(j); }        //如只有紫裝代號、即符合要求
                else                        //如有紫裝等級要求
                {
                    bool tof = true;
                    for (int i = 2; i < required1.Length; i++)
                    {
                        char[] crreq = required1[i].ToCharArray();
                        if (crreq[0] == 'M') { int mgr = int.Parse(required1[i].Remove(0, 1)); if (int.Parse(AF.User.Storage[j][5]) != mgr) { tof = false; } }
                        else if (crreq[0] == 'A') { int agr = int.Parse(required1[i].Remove(0, 1)); if (int.Parse(AF.User.Storage[j][4]) < agr) { tof = false; } }
                        else if (crreq[0] == 'I') { int igr = int.Parse(required1[i].Remove(0, 1)); if (int.Parse(AF.User.Storage[j][7]) < igr) { tof = false; } }
                    }
                    if (tof) { wnumber0--; trim.Add(j); }
                }
                // Stops once the requested count is reached. If fewer matches exist, the ones
                // found are still removed.
                if (wnumber0 <= 0) { break; }
            }
            // Removes from the highest index down, so earlier removals do not shift the indexes
            // still waiting in trim.
            for (int k = trim.Count - 1; k >= 0; k--)
            {
                AF.User.Storage.RemoveAt(trim[k]);
            }
            // Storage has shrunk, so the storage UI and the chest full markers are refreshed.
            AF.UI_s.NewSpaceMadeInStorage();
            AF.MC.CheckChestIsFull();
        }
        else if (crfirstID[0] == 'K') { }     //kill in advanture
        //3reward
        string reward;
        if (MissionID == -1)
        {
            reward = PlayerPrefs.GetString("RMPrice");
        }
        else if (MissionID == -2)
        {
            reward = PlayerPrefs.GetString("RMPrice2");
        }
        else
        {
            reward = AF.Sys.ReadString("Mission", "reward", MissionID);
        }
        string[] reward1 = reward.Split('@');
        string word = null;
        bool hasStuff = false;
        // word starts null, so the first line gets no leading newline and every later one does.
        // For A, adv % 4 picks string 35 plus the remainder, green for 0–1 and red for 2–3, while
        // IDs 32 and up always use string 350 in red. Adventure 6, for instance, leaves remainder
        // 2 and shows string 37 in red.
        for (int i = 0; i < reward1.Length; i++)
        {
            char[] rewardFirstChar = reward1[i].ToCharArray();
            // If an R entry fails to parse or look up, its exception is caught and the rest of
            // that entry is skipped. A newline may already have been added for it, but the loop
            // continues with the next entry.
            if (rewardFirstChar[0] == 'C') { if (word != null) { word = word + "\n"; } int gold1 = int.Parse(reward1[i].Remove(0, 1)); setmoney(getmoney() + gold1); word = word + gold1 + " G"; }
            else if (rewardFirstChar[0] == 'G') { if (word != null) { word = word + "\n"; } string[] gmaterial = reward1[i].Split('^'); int grtype = int.Parse(gmaterial[0].Remove(0, 1)); int number = int.Parse(gmaterial[1]); AF.User.Material[grtype] = AF.User.Material[grtype] + number; word = word + AF.Sys.Gear[grtype][1 + AF.LanguageSetting] + " x " + number; }
            else if (rewardFirstChar[0] == 'I') { if (word != null) { word = word + "\n"; } int npID = AF.Sys.ReadInt("Mission", "people", MissionID); UnlockStuffSkill(npID); if (AF.LanguageSetting == 0) { word = word + AF.User.Stuff[npID][0] + " " + AF.MC.GetString(186); } else { word = word + AF.User.Stuff[npID][0] + AF.MC.GetString(186); } }
            else if (rewardFirstChar[0] == 'R') { if (word != null) { word = word + "\n"; } try { int GR = int.Parse(reward1[i].Remove(0, 1)); word = word + AF.Sys.Gear[GR][1 + AF.LanguageSetting] + AF.MC.GetString(269); NewReceiptAvailable(GR); } catch { } }
            else if (rewardFirstChar[0] == 'D') { if (word != null) { word = word + "\n"; } int decoID = int.Parse(reward1[i].Remove(0, 1)); AF.User.decorationlock = decoID; word += AF.MC.GetString(285); }
            else if (rewardFirstChar[0] == 'S')
            {
                // Staff rewards add no line of their own. Instead, one shared notice is appended
                // after the loop if any staff were given.
                int stuffID = int.Parse(reward1[i].Remove(0, 1));
                PutNewStuffIntoGame(stuffID);
                hasStuff = true;
            }
            else if (rewardFirstChar[0] == 'A') { int adv = int.Parse(reward1[i].Remove(0, 1)); UnlockAdvanture(adv); if (word != null) { word = word + "\n"; } int lvm = adv % 4; string Lv = null; if (lvm <= 1) { Lv = "<color=#00ff00ff>[" + AF.MC.GetString(35 + (lvm)) + "]</color>"; } else { Lv = "<color=#ff0000ff>[" + AF.MC.GetString(35 + (lvm)) + "]</color>"; } if (adv >= 32) { Lv = "<color=#ff0000ff>[" + AF.MC.GetString(350) + "]</color>"; } word = word + AF.MC.GetString(182) + "<color=#00ff00ff>" + AF.Sys.ReadString("Advanture", "name" + AF.Lang[AF.LanguageSetting], adv) + "</color>" + Lv; }
        }
        if (hasStuff)
        {
            if (word != null) { word = word + "\n"; }
            word += "<color=#ff0000ff>" + AF.MC.GetString(178) + "</color>";
        }
        // Mission 10 shows its own message instead of the summary and sets the tutorial to 100.
        // Afterwards missions 0, 1 and 2 move the tutorial on. Mission 2 first stops all of this
        // component's coroutines, so any earlier running sequence cannot interleave with steps
        // 33–34.
        if (MissionID == 10)
        {
            ShowOverallUI(AF.MC.GetString(270), AF.MC.GetString(271), AF.MC.GetString(74));
            AF.User.tutorial = 100;
        }
        else
        {
            ShowOverallUI(AF.MC.GetString(179), word, AF.MC.GetString(74));
        }
        //querst 0 reword = tutorial 1
        if (MissionID == 0) { AF.UI_s.tutorial(0); SetTutorUI(0); }
        else if (MissionID == 1) { AF.User.tutorial = 5; AF.UI_s.tutorial(0); SetTutorUI(12); }
        else if (MissionID == 2) { AF.User.tutorial = 11; AF.UI_s.tutorial(6); StopShowingTutor(); ShowTutorial(33, 34); }
        // When this craft-list flag is "1", every idle workbench whose Auto is not negative is
        // told to start working again.
        if (AF.User.CraftList[10][12] == "1")
        {
            GameObject[] array = GameObject.FindGameObjectsWithTag("CraftItem");
            foreach (GameObject ga in array) { if (!ga.GetComponent<CraftControl>().crafting && ga.GetComponent<CraftControl>().Auto>=0) { ga.GetComponent<CraftControl>().StartWorking(); } }
        }
        // Autosave runs only when the autosave preference equals 1.
        if (PlayerPrefs.GetInt("autosave") == 1)
        {
            StartCoroutine("Autosave");
        }
    }
    /// <summary>
    /// Shows the save indicator, and the yield lets at least one frame render it before SaveAll
    /// runs. The save is skipped if one is already in progress, but the indicator is hidden either
    /// way.
    /// </summary>
    IEnumerator Autosave()
    {
        AF.UI_s.Save.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        if (!AF.User.saving)
        {
            AF.User.SaveAll();
        }
        AF.UI_s.Save.SetActive(false);
    }
    public void PutNewStuffIntoGame(int stuffID)
    {
        //init add stuff data
        List<string> Infos = AF.Sys.ReadLine("stuff", stuffID, 11);
        // The data row is read before this duplicate check. A staff member who already exists
        // returns here without being placed in the shop a second time.
        if (AF.User.Stuff[stuffID] != null) {
            return;
        }           //把以有的東西忽略避免重複
        // Layout of the record: index 0 holds the name in the current language and index 1 holds
        // table value 5. Odd indexes 3–11 hold table values 6–10 with "0" between them, index 12
        // is "0", indexes 13–17 are "999", and index 18 holds the skill points, starting at 2.
        AF.User.Stuff[stuffID] = new List<string>(new string[19] {
            Infos[1 + AF.LanguageSetting],Infos[5],  
            0.ToString(),Infos[6],  
            0.ToString(),Infos[7]  ,
            0.ToString(),Infos[8]  ,
            0.ToString(),Infos[9]  , 
            0.ToString(),Infos[10] , 
            0.ToString(),999.ToString(),999.ToString(),999.ToString(),999.ToString(),999.ToString(),
            2.ToString()});
        int itemcode = 0;
        int itemid = 0;
        PutStuffIntoGame(stuffID, ref itemcode, ref itemid);
    }
    /// <summary>
    /// Places the staff in the first free slot, scanning shop items 0–3 and slots 0–4 in order. A
    /// slot is usable when its item row exists and column j is above 0, and column 6 + j holds
    /// either a staff ID or "0" when empty. itemid and itemcode report the item and slot used. If
    /// no slot is free, both are left unchanged and nothing is placed.
    /// </summary>
    public void PutStuffIntoGame(int stuffID, ref int itemcode, ref int itemid)
    {
        // Hiring staff 2 during tutorial step 2 moves the tutorial to step 3 and closes the staff
        // overview.
        if (stuffID == 2 && AF.User.tutorial == 2)
        {
            AF.User.tutorial = 3;
            SetTutorUI(5);
            AF.UI_s.tutorial(2);
            AF.UI_s.Stuff_Overview.SetActive(false);
        }

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (AF.User.ShopItem[i] != null && int.Parse(AF.User.ShopItem[i][j]) > 0)
                {
                    //find empty slot then put stuff
                    if (AF.User.ShopItem[i][j + 6] == 0.ToString())
                    { itemcode = j; itemid = i; AF.User.ShopItem[i][6 + j] = stuffID.ToString(); AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().CreateStuffInShop(i, j); return; }
                }
            }
        }
    }
    /// <summary>
    /// Clears the first slot holding this staff ID and removes the staff from the shop view. If the
    /// ID is in no slot, nothing changes.
    /// </summary>
    public void RedrawStuffFromWork(int stuffID)
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (AF.User.ShopItem[i][6 + j] == stuffID.ToString())
                {
                    AF.User.ShopItem[i][6 + j] = 0.ToString();
                    AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().RedrewStuffFromShop(stuffID, i, j);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Column 0 of the gear row must parse as a number, or the method returns before unlocking
    /// anything. The type is the GearCode range containing the ID, or 0 if no range does.
    /// </summary>
    public void NewReceiptAvailable(int gearID)
    {
        int gv0 = 0;
        try
        {
            gv0 = int.Parse(AF.Sys.Gear[gearID][0]);
        }
        catch { return; }
        AF.User.CraftAvailable[gearID] = true;
        {
            int type = 0;
            for (int i = 0; i < AF.GearCode.Length - 1; i++)
            {
                if (gearID >= AF.GearCode[i] && gearID < AF.GearCode[i + 1]) { type = i; }
            }
            // A missing type row is created with four "0" flags, so code gv0 can be switched from
            // "0" to "1" below.
            if (AF.User.CraftGearCodeAvailable[type] == null)
            {
                List<string> CalCos = new List<string>();
                for (int i2 = 0; i2 <= 3; i2++) { CalCos.Add(0.ToString()); }
                AF.User.CraftGearCodeAvailable[type] = CalCos;
            }
            if (AF.User.CraftGearCodeAvailable[type][gv0] == 0.ToString()) { AF.User.CraftGearCodeAvailable[type][gv0] = 1.ToString(); }
        }
    }
    /// <summary>
    /// Does nothing once the player has closed the tutor panel by hand. Otherwise it shows the
    /// panel with message id.
    /// </summary>
    public void SetTutorUI(int id)
    {
        if (AF.UI_s.Tutor_UI.GetComponent<TutorUI>().ManualClose) { return; }
        AF.UI_s.Tutor_UI.SetActive(true);
        Tutor.SetTutor(id);
    }
    /// <summary>
    /// Stops every coroutine on this component, not only tutorial sequences, so a running autosave
    /// or key timer ends as well.
    /// </summary>
    public void StopShowingTutor()
    {
        StopAllCoroutines();
    }
    public void CloseTutorUI()
    {
        AF.UI_s.Tutor_UI.SetActive(false);
    }
    /// <summary>
    /// Returns one flag per gear ID, true when the player holds enough of each listed material.
    /// Columns 17, 19 and 21 give material IDs and 18, 20 and 22 give amounts. Blank or unreadable
    /// ID columns are skipped, and a gear with no requirements counts as craftable. Nothing is
    /// deducted.
    /// </summary>
    public bool[] CheckCraftAvailable(List<int> gearID)
    {
        bool[] available = new bool[gearID.Count];
        for (int check = 0; check < gearID.Count; check++)
        {
            List<string> gear = AF.Sys.Gear[gearID[check]];
            List<int> req = new List<int>();
            for (int i = 17; i < 22; i += 2)
            {
                try
                {
                    if (gear[i] != "")
                    { req.Add(int.Parse(gear[i])); }
                }
                catch { };
            }
            bool Av = true;
            for (int j = 0; j < req.Count; j++)
            {
                if (AF.User.Material[req[j]] < int.Parse(gear[18 + j * 2]))
                {
                    Av = false; break;
                }
            }
            available[check] = Av;
        }
        return available;
    }
    /// <summary>
    /// Runs the same check for a single gear, then deducts every amount only if all of them are
    /// covered, so a failed check leaves materials untouched. For example, needing 3 of material 5
    /// and 2 of material 9 while holding 4 and 1 returns false and takes nothing. Unlike
    /// CheckCraftAvailable there is no try here, so an unreadable column throws.
    /// </summary>
    public bool CheckCraftAvialableAndReduceTheMaterial(int gearID)
    {
        List<string> gear = AF.Sys.Gear[gearID];
        List<int> req = new List<int>();
        for (int i = 17; i < 22; i += 2)
        {
            if (!string.IsNullOrEmpty(gear[i]))
            { req.Add(int.Parse(gear[i])); }
        }
        bool Av = true;
        for (int j = 0; j < req.Count; j++)
        {
            if (AF.User.Material[req[j]] < int.Parse(gear[18 + j * 2]))
            {
                Av = false; break;
            }
        }
        if (Av)
        {
            for (int s = 0; s < req.Count; s++)
            {
                AF.User.Material[req[s]] = AF.User.Material[req[s]] - int.Parse(gear[18 + s * 2]);
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Plays only when the adventure page is not open, while PlayAudioAdvanture plays only when it
    /// is. Both use the saved sfx volume.
    /// </summary>
    public void PlayAudio(AudioSource AS)
    {
        if (AF.OnAdvanturePage) { return; }
        AS.volume = PlayerPrefs.GetFloat("sfx");
            AS.Play();
    }
    public void PlayAudioAdvanture(AudioSource AS)
    {
        if (!AF.OnAdvanturePage) { return; }
        AS.volume = PlayerPrefs.GetFloat("sfx");
        AS.Play();
    }
    public void UnlockAchievement(int AchID)
    {
        Achieve.GetNewAchievement(AchID);
    }
    /// <summary>
    /// Shows the full marker on every chest once stored items reach the capacity in
    /// AF.User.storage, and hides it otherwise.
    /// </summary>
    public void CheckChestIsFull()
    {
        GameObject[] chests = GameObject.FindGameObjectsWithTag("Chest");
        //update full warning image
        if (AF.User.Storage.Count >= AF.User.storage) { foreach (GameObject a in chests) { a.GetComponent<ChestOnclick>().Full.SetActive(true); } }
        else { foreach (GameObject a in chests) { a.GetComponent<ChestOnclick>().Full.SetActive(false); } }

    }
    /// <summary>
    /// Rolls the single-item delivery request and stores it in PlayerPrefs, where
    /// ReceiveMissionReword reads it as mission -1. RMFinished is cleared so the new request is
    /// open. The item is drawn from unlocked gear IDs from GearCode[3] up to, but not including,
    /// GearCode[11]. An empty pool throws inside the try and falls back to a fixed ID.
    /// </summary>
    public void ResetRandomMission()
    {
        PlayerPrefs.SetInt("RMFinished", 0);
        // Integer Random.Range excludes its maximum, so the NPC number falls in 100–163.
        int RMNPC1 = UnityEngine.Random.Range(100, 164);
        List<int> Material = new List<int>();
        for (int i = 0; i < AF.User.CraftAvailable.Length; i++) { if (AF.User.CraftAvailable[i] && i >= AF.GearCode[3] && i < AF.GearCode[11]) { Material.Add(i); } }
        int mr = 0;
        try
        {
            mr = Material[UnityEngine.Random.Range(0, Material.Count)];
        }
        catch { mr = 351; }
        DateTime now = DateTime.Now;
        // The base price comes from column 14 of the gear row. Below 200 it gains 100–199;
        // otherwise it gains from 50% up to just under 150% of the base, truncated. A base of 400,
        // for example, gains 200–599 for a total of 600–999.
        int price0 = int.Parse(AF.Sys.Gear[mr][14]);
        int price = price0;
        if (price0 < 200) { price += UnityEngine.Random.Range(100, 200); }
        else {price += UnityEngine.Random.Range((int)(price0 * 0.5f), (int)(price0 * 1.5f));}
        int switcher = 0;
        // Items below GearCode[10] get one of four request kinds, but the plain kind is forced
        // while mission 4 is still 0. Other items use Random.Range(0, 1), which always returns 0,
        // so they always get the plain kind.
        if (mr < AF.GearCode[10]) { switcher = UnityEngine.Random.Range(0, 4); if (AF.User.Mission[4] == 0) { switcher = 0; } }
        else { switcher = UnityEngine.Random.Range(0, 1); }
        if (switcher == 0)
        {
            PlayerPrefs.SetInt("RMNPC", RMNPC1);
            PlayerPrefs.SetString("RMPrice", "C" + price);
            PlayerPrefs.SetString("RMRequirement", "W" + mr + "@" + "N1");
            // RMTime records when the request was rolled, as DateTime.Now text in the current
            // culture.
            PlayerPrefs.SetString("RMTime", now.ToString());
        }
        else if (switcher == 1)
        {
            // Picks a level from 1–6, or from 1–4 while mission 5 is still 0. This adds an M
            // entry, which ReceiveMissionReword matches exactly against storage field 5.
            int lv = UnityEngine.Random.Range(1, 7);
            if (AF.User.Mission[5] == 0) { lv = UnityEngine.Random.Range(1, 5); }
            // Each extra condition raises the price again: by 100–199 when the base is below 200,
            // otherwise by 20% up to just under 50% of the base.
            if (price0 < 200) { price += UnityEngine.Random.Range(100, 200); }
            else { price += UnityEngine.Random.Range((int)(price0 * 0.2f), (int)(price0 * 0.5f)); }
            PlayerPrefs.SetInt("RMNPC", RMNPC1);
            PlayerPrefs.SetString("RMPrice", "C" + price);
            PlayerPrefs.SetString("RMRequirement", "W" + mr + "@" + "N1" + "@" + "M" + lv);
            PlayerPrefs.SetString("RMTime", now.ToString());
        }
        else if (switcher == 2)
        {
            int avd = 0;
            // The threshold is built from the column 9 value v: min = 1 - v/1000, and the added
            // amount lies between v·min/2 and v·min. For v = 200, min is 0.8, the added amount is
            // 80–160, and the A value is 280–360, checked as a lower bound on storage field 4.
            float min = 1 - (int.Parse(AF.Sys.Gear[mr][9]) / 1000.0F); float standard = min / 2.0F;
            avd = int.Parse(AF.Sys.Gear[mr][9]) + ((int)UnityEngine.Random.Range((float)(int.Parse(AF.Sys.Gear[mr][9])) * standard, (float)(int.Parse(AF.Sys.Gear[mr][9])) * min));
            if (price0 < 200) { price += UnityEngine.Random.Range(100, 200); }
            else { price += UnityEngine.Random.Range((int)(price0 * 0.2f), (int)(price0 * 0.5f)); }
            PlayerPrefs.SetInt("RMNPC", RMNPC1);
            PlayerPrefs.SetString("RMPrice", "C" + price);
            PlayerPrefs.SetString("RMRequirement", "W" + mr + "@" + "N1" + "@" + "A" + avd);
            PlayerPrefs.SetString("RMTime", now.ToString());
        }
        else if (switcher == 3)
        {
            int lv = UnityEngine.Random.Range(1, 7);
            if (AF.User.Mission[5] == 0) { lv = UnityEngine.Random.Range(1, 5); }
            if (price0 < 200) { price += UnityEngine.Random.Range(100, 200); }
            else { price += UnityEngine.Random.Range((int)(price0 * 0.2f), (int)(price0 * 0.5f)); }
            int avd = int.Parse(AF.Sys.Gear[mr][10]);
            float min = 1 - (avd / 1000.0F);
            float standard = min / 2.0F;
            int attackDamage = avd + ((int)UnityEngine.Random.Range((float)avd * standard, (float)avd * min));
            if (price0 < 200) { price += UnityEngine.Random.Range(100, 200); }
            else { price += UnityEngine.Random.Range((int)(price0 * 0.2f), (int)(price0 * 0.5f)); }
            PlayerPrefs.SetInt("RMNPC", RMNPC1);
            PlayerPrefs.SetString("RMPrice", "C" + price);
            PlayerPrefs.SetString("RMRequirement", "W" + mr + "@" + "N1" + "@" + "M" + lv + "@" + "I" + attackDamage);
            PlayerPrefs.SetString("RMTime", now.ToString());
        }
    }
    /// <summary>
    /// Works like ResetRandomMission but writes the keys ending in 2, which are read back as
    /// mission -2, and asks for several items instead of one.
    /// </summary>
    public void ResetRandomMission2()
    {
        PlayerPrefs.SetInt("RMFinished2", 0);
        int RMNPC1 = UnityEngine.Random.Range(100, 164);
        List<int> Material = new List<int>();
        for (int i = 0; i < AF.User.CraftAvailable.Length; i++) { if (AF.User.CraftAvailable[i] && i >= AF.GearCode[3] && i < AF.GearCode[11]) { Material.Add(i); } }
        int mr = 0;
        try
        {
            mr = Material[UnityEngine.Random.Range(0, Material.Count)];
        }
        catch { mr = 351; }
        DateTime now = DateTime.Now;
        int price0 = int.Parse(AF.Sys.Gear[mr][14]);
        int price = price0;
        if (price0 < 200) { price += UnityEngine.Random.Range(100, 200); }
        else { price += UnityEngine.Random.Range((int)(price0 * 0.5f), (int)(price0 * 1.5f)); }
        // The amount is 5–19, and the base price is multiplied by amount + 2: a price of 300 with
        // amount 10 becomes 3600. Condition increases are added afterwards, once and not per item.
        int amount = UnityEngine.Random.Range(5, 20);
        price = price * (amount + 2);

        int switcher = 0;
        if (mr < AF.GearCode[10]) { switcher = UnityEngine.Random.Range(0, 4); if (AF.User.Mission[4] == 0) { switcher = 0; } }
        else { switcher = UnityEngine.Random.Range(0, 1); }
        if (switcher == 0)
        {
            PlayerPrefs.SetInt("RMNPC2", RMNPC1);
            PlayerPrefs.SetString("RMPrice2", "C" + price);
            PlayerPrefs.SetString("RMRequirement2", "W" + mr + "@" + "N" + amount);
            PlayerPrefs.SetString("RMTime2", now.ToString());
        }
        else if (switcher == 1)
        {
            int lv = UnityEngine.Random.Range(1, 7);
            if (AF.User.Mission[5] == 0) { lv = UnityEngine.Random.Range(1, 5); }
            if (price0 < 200) { price += UnityEngine.Random.Range(100, 200); }
            else { price += UnityEngine.Random.Range((int)(price0 * 0.2f), (int)(price0 * 0.5f)); }
            PlayerPrefs.SetInt("RMNPC2", RMNPC1);
            PlayerPrefs.SetString("RMPrice2", "C" + price);
            PlayerPrefs.SetString("RMRequirement2", "W" + mr + "@" + "N" + amount + "@" + "M" + lv);
            PlayerPrefs.SetString("RMTime2", now.ToString());
        }
        else if (switcher == 2)
        {
            int avd = 0;
            float min = 1 - (int.Parse(AF.Sys.Gear[mr][9]) / 1000.0F); float standard = min / 2.0F;
            avd = int.Parse(AF.Sys.Gear[mr][9]) + ((int)UnityEngine.Random.Range((float)(int.Parse(AF.Sys.Gear[mr][9])) * standard, (float)(int.Parse(AF.Sys.Gear[mr][9])) * min));
            if (price0 < 200) { price += UnityEngine.Random.Range(100, 200); }
            else { price += UnityEngine.Random.Range((int)(price0 * 0.2f), (int)(price0 * 0.5f)); }
            PlayerPrefs.SetInt("RMNPC2", RMNPC1);
            PlayerPrefs.SetString("RMPrice2", "C" + price);
            PlayerPrefs.SetString("RMRequirement2", "W" + mr + "@" + "N" + amount + "@" + "A" + avd);
            PlayerPrefs.SetString("RMTime2", now.ToString());
        }
        else if (switcher == 3)
        {
            int lv = UnityEngine.Random.Range(1, 7);
            if (AF.User.Mission[5] == 0) { lv = UnityEngine.Random.Range(1, 5); }
            if (price0 < 200) { price += UnityEngine.Random.Range(100, 200); }
            else { price += UnityEngine.Random.Range((int)(price0 * 0.2f), (int)(price0 * 0.5f)); }
            int avd = int.Parse(AF.Sys.Gear[mr][10]);
            float min = 1 - (avd / 1000.0F);
            float standard = min / 2.0F;
            int attackDamage = avd + ((int)UnityEngine.Random.Range((float)avd * standard, (float)avd * min));
            if (price0 < 200) { price += UnityEngine.Random.Range(100, 200); }
            else { price += UnityEngine.Random.Range((int)(price0 * 0.2f), (int)(price0 * 0.5f)); }
            PlayerPrefs.SetInt("RMNPC2", RMNPC1);
            PlayerPrefs.SetString("RMPrice2", "C" + price);
            PlayerPrefs.SetString("RMRequirement2", "W" + mr + "@" + "N" + amount + "@" + "M" + lv + "@" + "I" + attackDamage);
            PlayerPrefs.SetString("RMTime2", now.ToString());
        }
    }
    /// <summary>
    /// Returns the index of the GearCode range holding gearID at the first match. If GearCode began
    /// 0, 100, 250, for example, ID 120 would give 1. IDs outside every range return 0, the same as
    /// the first range.
    /// </summary>
    public int GetGearType(int gearID)
    {
        int type = 0;
        for (int i = 0; i < AF.GearCode.Length - 1; i++)
        {
            if (gearID >= AF.GearCode[i] && gearID < AF.GearCode[i + 1]) { type = i; return type; }
        }
        return type;
    }
    /// <summary>
    /// Maps finished missions to achievements, and IDs without a case unlock nothing. It runs
    /// before the mission state is written, for the random IDs too.
    /// </summary>
    public void CheckMissionAchievement(int missionID)
    {
        switch(missionID)
        {
            case 205:
                UnlockAchievement(74);
                break;
            case 182:
                UnlockAchievement(75);
                break;
            case 214:
                UnlockAchievement(76);
                break;
            case 130:
                UnlockAchievement(77);
                break;
            case 24:
                UnlockAchievement(78);
                break;
            case 28:
                UnlockAchievement(79);
                break;
            case 50:
                UnlockAchievement(80);
                break;
            case 169:
                UnlockAchievement(81);
                break;
            case 273:
                UnlockAchievement(82);
                break;
            case 127:
                UnlockAchievement(83);
                break;
            case 34:
                UnlockAchievement(84);
                break;
            case 141:
                UnlockAchievement(85);
                break;
            case 269:
                UnlockAchievement(86);
                break;
            case 55:
                UnlockAchievement(87);
                break;
            case 110:
                UnlockAchievement(88);
                break;
            case 87:
                UnlockAchievement(89);
                break;
            case 165:
                UnlockAchievement(90);
                break;
            case 136:
                UnlockAchievement(91);
                break;
            case 99:
                UnlockAchievement(92);
                break;
            case 17:
                UnlockAchievement(93);
                break;
            case 265:
                UnlockAchievement(94);
                break;
            case 217:
                UnlockAchievement(95);
                break;
            case 285:
                UnlockAchievement(96);
                break;
            case 95:
                UnlockAchievement(97);
                break;
            case 244:
                UnlockAchievement(98);
                break;
            case 247:
                UnlockAchievement(99);
                break;
            case 255:
                UnlockAchievement(100);
                break;
            case 121:
                UnlockAchievement(101);
                break;
            case 192:
                UnlockAchievement(102);
                break;
            case 211:
                UnlockAchievement(103);
                break;
            case 239:
                UnlockAchievement(104);
                break;
            case 234:
                UnlockAchievement(105);
                break;
            case 259:
                UnlockAchievement(106);
                break;
            case 277:
                UnlockAchievement(107);
                break;
            case 225:
                UnlockAchievement(108);
                break;
            case 79:
                UnlockAchievement(109);
                break;
            case 281:
                UnlockAchievement(110);
                break;
            case 208:
                UnlockAchievement(111);
                break;
            case 185:
                UnlockAchievement(112);
                break;
            case 152:
                UnlockAchievement(113);
                break;
            case 64:
                UnlockAchievement(114);
                break;
            case 114:
                UnlockAchievement(115);
                break;
            case 146:
                UnlockAchievement(116);
                break;
            case 251:
                UnlockAchievement(117);
                break;
            case 221:
                UnlockAchievement(118);
                break;
            case 10:
                UnlockAchievement(119);
                break;
            case 291:
                UnlockAchievement(120);
                break;
            case 304:
                UnlockAchievement(121);
                break;
            case 307:
                UnlockAchievement(122);
                break;
        }
    }
    /// <summary>
    /// Rebuilds CTCs from every CraftItem object in two passes. The first records each table's
    /// ItemCode, ItemID, CraftControl and staff skills. The second computes each table's bonus,
    /// which must wait for the full list because CheckImprove reads every entry. Tables without
    /// staff get StuffID 0, which CheckImprove skips as a source for other tables.
    /// </summary>
    public void ResetCraftTables()
    {
        CTCs = new List<CraftTableClass>();
        GameObject[] craftTables = GameObject.FindGameObjectsWithTag("CraftItem");
        foreach (GameObject CT in craftTables)
        {
            CraftTableClass tabl = new CraftTableClass();
            tabl.ItemCode = CT.GetComponent<CraftControl>().ItemCode;
            tabl.ItemID = CT.GetComponent<CraftControl>().ItemID;
            tabl.CC = CT.GetComponent<CraftControl>();
            if (CT.GetComponent<CraftControl>().stuff != null)
            {
                tabl.StuffID = CT.GetComponent<CraftControl>().StuffID;
                List<int> StuffSkills = new List<int>();
                StuffSkills = AF.StuffDB.StuffSkills(tabl.StuffID);
                tabl.StuffSkills = StuffSkills;
            }
            else
            {
                tabl.StuffID = 0;
            }
            CTCs.Add(tabl);
        }
        foreach (GameObject CT in craftTables)
        {
            CraftSkillImprove CSI = new CraftSkillImprove();
            CSI = CheckImprove(CT.GetComponent<CraftControl>());
            CT.GetComponent<CraftControl>().csi = CSI;
        }
    }
    /// <summary>
    /// Collects the bonus sources for one table: the table itself always, plus each other staffed
    /// table whose skills reach it. Skill 522 reaches tables with the same ItemCode and a different
    /// ItemID, 523 reaches the same ItemID with a different ItemCode, and 524 reaches tables within
    /// one step on both values. Each continue stops a table from being added twice when several
    /// skills match. A 524 table at ItemCode 2 and ItemID 3, for example, reaches ItemCodes 1–3
    /// with ItemIDs 2–4.
    /// </summary>
    public CraftSkillImprove CheckImprove(CraftControl CC)
    {
        CraftSkillImprove CSI = new CraftSkillImprove();
        foreach (CraftTableClass Tab in CTCs)
        {
            if (Tab.CC != CC)
            {
                if (Tab.StuffID != 0)
                {
                    if (Tab.StuffSkills.Contains(522) && Tab.ItemCode == CC.ItemCode && Tab.ItemID != CC.ItemID)
                    { CSI.PutAddIntoCSI(Tab); continue; }
                    if (Tab.StuffSkills.Contains(523) && Tab.ItemID == CC.ItemID && Tab.ItemCode != CC.ItemCode)
                    { CSI.PutAddIntoCSI(Tab); continue; }
                    if (Tab.StuffSkills.Contains(524) && Tab.ItemID >= CC.ItemID - 1 && Tab.ItemID <= CC.ItemID + 1 && Tab.ItemCode >= CC.ItemCode - 1 && Tab.ItemCode <= CC.ItemCode + 1)
                    { CSI.PutAddIntoCSI(Tab); continue; }
                }
            }
            else { CSI.PutAddIntoCSI(Tab); continue; }       //所有狀態 都能指定對自身施加效果
        }

        return CSI;
    }
    /// <summary>
    /// Passes EXP from cc to other tables based on cc's own staff skills, not the receivers'. Skill
    /// 525 reaches the same ItemCode, 526 the same ItemID, and 527 tables within one step on both
    /// values. Each other table receives EXP at most once, and cc itself is skipped. Because it
    /// reads CTCs, ResetCraftTables must have run beforehand.
    /// </summary>
    public void ShareCraftEXP(CraftControl cc, int EXP, List<int> m_stuffskills)
    {
        foreach (CraftTableClass Tab in CTCs)
        {
            if (Tab.CC != cc)
            {
                if (m_stuffskills.Contains(525) && Tab.ItemCode == cc.ItemCode)
                { Tab.CC.GetEXP(EXP,true); continue; }
                if (m_stuffskills.Contains(526) && Tab.ItemID == cc.ItemID)
                { Tab.CC.GetEXP(EXP, true); continue; }
                if (m_stuffskills.Contains(527) && Tab.ItemID >= cc.ItemID - 1 && Tab.ItemID <= cc.ItemID + 1 && Tab.ItemCode >= cc.ItemCode - 1 && Tab.ItemCode <= cc.ItemCode + 1)
                { Tab.CC.GetEXP(EXP, true); continue; }
            }
        }
    }


}
