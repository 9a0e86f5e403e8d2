/*
 * Renders one quest row and handles turning it in and the where-to-find help popup. Reset branches
 * on MissionClass.MissionID: -1 and -2 are random delivery quests whose requirement, reward, NPC,
 * start time and finished flag live in PlayerPrefs, and any other ID reads a 15-column row from
 * the Mission table. For random quests Reset counts matching stored items and writes Available and
 * the count strings back into the shared MissionClass. Update counts down the random quests and
 * regenerates and redraws them when they expire. Deliver marks a random quest finished or grants
 * rewards, then has the MissionDisplay rebuild the list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class Mission : MonoBehaviour {

    public Text MissionName;
    public Text MissionDetail;
    public Text Reward;
    public Image Character;
    public Button deliver;

    /// <summary>
    /// The list owner, kept so Deliver can close it or rebuild it at the current button.
    /// </summary>
    MissionDisplay MD;

    /// <summary>
    /// Stays 0 until Reset runs, so Update does nothing before the first Reset; -1 and -2 mark the
    /// two random quests.
    /// </summary>
    int MissionID;

    public Text Value;

    public Text Time;

    /// <summary>
    /// Kept so Update and Deliver can call Reset again with the same shared object.
    /// </summary>
    MissionClass thisMC;

    void Update()
    {
        if (MissionID == -1)
        {
            // RMTime must hold a date string that Convert.ToDateTime can parse. The quest lasts
            // five minutes from that moment; the -2 quest below uses RMTime2 and thirty minutes.
            DateTime lastTime = Convert.ToDateTime(PlayerPrefs.GetString("RMTime")).AddMinutes(5);
            TimeSpan ts1 = lastTime - DateTime.Now;
            // Once the deadline has passed, a new random quest is generated and this row is
            // redrawn with it.
            if (ts1.TotalSeconds < 0)
            {
                AF.MC.ResetRandomMission();
                Reset(thisMC, MD);
            }
            // Minutes and seconds are not zero-padded, so 4 min 7 s left shows as 4:7. The prefix
            // is string 307 after delivery and string 305 before it.
            if (PlayerPrefs.GetInt("RMFinished") == 1)
                Time.text = AF.MC.GetString(307) + ts1.Minutes.ToString() + ":" + ts1.Seconds.ToString();
            else
                Time.text = AF.MC.GetString(305) + ts1.Minutes.ToString() + ":" + ts1.Seconds.ToString();
        }

        if (MissionID == -2)
        {
            DateTime lastTime = Convert.ToDateTime(PlayerPrefs.GetString("RMTime2")).AddMinutes(30);
            TimeSpan ts1 = lastTime - DateTime.Now;
            if (ts1.TotalSeconds < 0)
            {
                AF.MC.ResetRandomMission2();
                Reset(thisMC, MD);
            }
            if (PlayerPrefs.GetInt("RMFinished2") == 1)
                Time.text = AF.MC.GetString(307) + ts1.Minutes.ToString() + ":" + ts1.Seconds.ToString();
            else
                Time.text = AF.MC.GetString(305) + ts1.Minutes.ToString() + ":" + ts1.Seconds.ToString();
        }
    }

    /// <summary>
    /// Must run before the row is used. It fills every text and the deliver button, and for random
    /// quests it also sets MC.Available, displayNumber, ExistNumber and RequiredNumber.
    /// </summary>
    public void Reset(MissionClass MC, MissionDisplay md)
    {
        thisMC = MC;
        // Stays empty for random quests; only table quests fill it.
        List<string> Line = new List<string>();

        if (MC.MissionID == -1)
        {
            // A delivered random quest shows a fixed title and message, no count or reward, and a
            // disabled button, and returns before MD is stored.
            if (PlayerPrefs.GetInt("RMFinished") == 1)
            {
                MissionID = MC.MissionID;
                MissionName.text = AF.MC.GetString(298);
                MissionDetail.text = AF.MC.GetString(308);
                Value.text = null;
                Character.sprite = AF.item.Character[PlayerPrefs.GetInt("RMNPC")];
                Reward.text = null;
                deliver.interactable = false;
                return;
            }
            // On the first showing, with no NPC saved yet, a random quest is generated so the
            // PlayerPrefs keys read below exist.
            if(!PlayerPrefs.HasKey("RMNPC"))
                AF.MC.ResetRandomMission();
        }else if(MC.MissionID == -2)
        {
            if (PlayerPrefs.GetInt("RMFinished2") == 1)
            {
                MissionID = MC.MissionID;
                MissionName.text = AF.MC.GetString(298);
                MissionDetail.text = AF.MC.GetString(308);
                Value.text = null;
                Character.sprite = AF.item.Character[PlayerPrefs.GetInt("RMNPC2")];
                Reward.text = null;
                deliver.interactable = false;
                return;
            }
            if (!PlayerPrefs.HasKey("RMNPC2"))
                AF.MC.ResetRandomMission2();
        }
        else
        {
            // Table quests read their whole row here; later code uses column 1, the per-language
            // columns from 2 and from 6, and column 14.
            Line = AF.Sys.ReadLine("Mission", MC.MissionID, 15);
        }

        MissionID = MC.MissionID;
        MD = md;

        int id = 0;
        if (MissionID == -1)
        {
            id = PlayerPrefs.GetInt("RMNPC");
            // The countdown text is visible only for the two random quests.
            Time.gameObject.SetActive(true);
        }
        else if(MissionID == -2)
        {
            id = PlayerPrefs.GetInt("RMNPC2");
            Time.gameObject.SetActive(true);
        }
        else
        {
            id = int.Parse(Line[1]);
            Time.gameObject.SetActive(false);
        }
        // NPC id 0 is replaced according to BossID: it stays 0 only when AF.User.BossID is 1 and
        // becomes 1 otherwise.
        if (id == 0)
        {
            if (AF.User.BossID == 1)
            {
                id = 0;
            }
            else
                id = 1;
        }
        Character.sprite = AF.item.Character[id];


        // For table quests the count comes from whatever filled MC beforehand; random quests
        // overwrite Value further down.
        if (MissionID < 0)
            Value.text = null;
        else if (MC.displayNumber)
            Value.text = MC.ExistNumber + "/" + MC.RequiredNumber;
        else
            Value.text = null;

        
        if (MissionID == -1)
        {
            MissionName.text = AF.MC.GetString(298);

            string missionText = AF.MC.GetString(299) + AF.MC.GetString(306);
            
            string Req = PlayerPrefs.GetString("RMRequirement");

            string[] reqP = Req.Split('@');

            int itemID = int.Parse(reqP[0].Remove(0, 1));

            for (int i = 2; i < reqP.Length; i++)
            {
                char[] C = reqP[i].ToCharArray();

                if (C[0] == 'A')
                {
                    int num = int.Parse(reqP[i].Remove(0, 1));
                    // Items below AF.GearCode[7] use strings 300 and 303, and the rest use 301 and
                    // 304; language 3 appends string 357 after each number.
                    if (itemID < AF.GearCode[7])
                    {
                        missionText += AF.MC.GetString(300) + num.ToString();
                        if (AF.LanguageSetting == 3)
                            missionText += AF.MC.GetString(357);
                    }
                    else
                    {
                        missionText += AF.MC.GetString(301) + num.ToString();
                        if (AF.LanguageSetting == 3)
                            missionText += AF.MC.GetString(357);
                    }
                }
                else if (C[0] == 'M')
                {
                    int num = int.Parse(reqP[i].Remove(0, 1));
                    // An M filter shows string 4 + num, so M2 shows string 6, followed by string
                    // 302.
                    missionText += AF.MC.GetString(4 + num) + AF.MC.GetString(302);
                }
                else if (C[0] == 'I')
                {
                    int num = int.Parse(reqP[i].Remove(0, 1));
                    if (itemID < AF.GearCode[7])
                    {
                        missionText += AF.MC.GetString(303) + num.ToString();
                        if (AF.LanguageSetting == 3)
                            missionText += AF.MC.GetString(357);
                    }
                    else
                    {
                        missionText += AF.MC.GetString(304) + num.ToString();
                        if (AF.LanguageSetting == 3)
                            missionText += AF.MC.GetString(357);
                    }
                }
            }
            // Language 0 gets a space before the item name, which is shown in red through Unity
            // rich text.
            if (AF.LanguageSetting == 0)
                missionText += " ";
            missionText += "<color=#ff0000ff>" + AF.Sys.Gear[itemID][1 + AF.LanguageSetting] + "</color>";
            MissionDetail.text = missionText;
            

            int number = 0;

            for (int i = 0; i < AF.User.Storage.Count; i++)
            {
                if (int.Parse(AF.User.Storage[i][0]) == itemID)
                {
                    if (reqP.Length == 2)
                    {
                        number++;
                    }
                    else
                    {
                        bool Same = true;
                        for (int j = 2; j < reqP.Length; j++)
                        {

                            char[] C = reqP[j].ToCharArray();
                            if (C[0] == 'M')
                            {
                                int num = int.Parse(reqP[j].Remove(0, 1));
                                if (int.Parse(AF.User.Storage[i][5]) != num)
                                    Same = false;
                            }
                            else if (C[0] == 'A')
                            {
                                int num = int.Parse(reqP[j].Remove(0, 1));
                                if (int.Parse(AF.User.Storage[i][4]) < num)
                                    Same = false;
                            }
                            else if (C[0] == 'I')
                            {
                                int num = int.Parse(reqP[j].Remove(0, 1));
                                if (int.Parse(AF.User.Storage[i][7]) < num)
                                    Same = false;
                            }
                        }
                        if (Same)
                            number++;
                    }
                }
            }

            // This quest always asks for exactly one matching item, so Available is true once a
            // single row matches and the count reads n/1.
            if (number < 1)
                MC.Available = false;
            else
                MC.Available = true;
            MC.displayNumber = true;
            MC.ExistNumber = number.ToString();
            MC.RequiredNumber = 1.ToString();
            Value.text = MC.ExistNumber + "/" + MC.RequiredNumber;
        }else if(MissionID == -2)
        {
            MissionName.text = AF.MC.GetString(298);

            
            string Req = PlayerPrefs.GetString("RMRequirement2");

            string[] reqP = Req.Split('@');

            // Here token 1 is the required amount with its letter dropped, so Y3 gives 3, shown
            // between strings 299 and 88.
            string missionText = AF.MC.GetString(299) + int.Parse(reqP[1].Remove(0, 1)).ToString() + AF.MC.GetString(88);

            int itemID = int.Parse(reqP[0].Remove(0, 1));

            for (int i = 2; i < reqP.Length; i++)
            {
                char[] C = reqP[i].ToCharArray();

                if (C[0] == 'A')
                {
                    int num = int.Parse(reqP[i].Remove(0, 1));
                    if (itemID < AF.GearCode[7])
                    {
                        missionText += AF.MC.GetString(300) + num.ToString();
                        // Unlike the -1 quest, languages 1 and 2 also get string 358 after each
                        // filter.
                        if (AF.LanguageSetting == 3)
                            missionText += AF.MC.GetString(357);
                        else if (AF.LanguageSetting == 1 || AF.LanguageSetting == 2)
                            missionText += AF.MC.GetString(358);
                    }
                    else
                    {
                        missionText += AF.MC.GetString(301) + num.ToString();
                        if (AF.LanguageSetting == 3)
                            missionText += AF.MC.GetString(357);
                        else if (AF.LanguageSetting == 1 || AF.LanguageSetting == 2)
                            missionText += AF.MC.GetString(358);
                    }
                }
                else if (C[0] == 'M')
                {
                    int num = int.Parse(reqP[i].Remove(0, 1));
                    missionText += AF.MC.GetString(4 + num) + AF.MC.GetString(302);
                    if (AF.LanguageSetting == 1 || AF.LanguageSetting == 2)
                        missionText += AF.MC.GetString(358);
                }
                else if (C[0] == 'I')
                {
                    int num = int.Parse(reqP[i].Remove(0, 1));
                    if (itemID < AF.GearCode[7])
                    {
                        missionText += AF.MC.GetString(303) + num.ToString();
                        if (AF.LanguageSetting == 3)
                            missionText += AF.MC.GetString(357);
                        else if (AF.LanguageSetting == 1 || AF.LanguageSetting == 2)
                            missionText += AF.MC.GetString(358);
                    }
                    else
                    {
                        missionText += AF.MC.GetString(304) + num.ToString();
                        if (AF.LanguageSetting == 3)
                            missionText += AF.MC.GetString(357);
                        else if (AF.LanguageSetting == 1 || AF.LanguageSetting == 2)
                            missionText += AF.MC.GetString(358);
                    }
                }
            }
            if (AF.LanguageSetting == 0)
                missionText += " ";
            missionText += "<color=#ff0000ff>" + AF.Sys.Gear[itemID][1 + AF.LanguageSetting] + "</color>";
            MissionDetail.text = missionText;


            int number = 0;

            for (int i = 0; i < AF.User.Storage.Count; i++)
            {
                if (int.Parse(AF.User.Storage[i][0]) == itemID)
                {
                    if (reqP.Length == 2)
                    {
                        number++;
                    }
                    else
                    {
                        bool Same = true;
                        for (int j = 2; j < reqP.Length; j++)
                        {

                            char[] C = reqP[j].ToCharArray();
                            if (C[0] == 'M')
                            {
                                int num = int.Parse(reqP[j].Remove(0, 1));
                                if (int.Parse(AF.User.Storage[i][5]) != num)
                                    Same = false;
                            }
                            else if (C[0] == 'A')
                            {
                                int num = int.Parse(reqP[j].Remove(0, 1));
                                if (int.Parse(AF.User.Storage[i][4]) < num)
                                    Same = false;
                            }
                            else if (C[0] == 'I')
                            {
                                int num = int.Parse(reqP[j].Remove(0, 1));
                                if (int.Parse(AF.User.Storage[i][7]) < num)
                                    Same = false;
                            }
                        }
                        if (Same)
                            number++;
                    }
                }
            }

            // Available once the matching rows reach the amount from token 1; with Y3, two matches
            // show 2/3 and keep delivery disabled.
            if (number < int.Parse(reqP[1].Remove(0, 1)))
                MC.Available = false;
            else
                MC.Available = true;
            MC.displayNumber = true;
            MC.ExistNumber = number.ToString();
            MC.RequiredNumber = int.Parse(reqP[1].Remove(0, 1)).ToString();
            Value.text = MC.ExistNumber + "/" + MC.RequiredNumber;
        }
        else
        {
            // The title is the stuff name for the NPC id in column 1, a colon, then column 2 +
            // LanguageSetting; the detail is column 6 + LanguageSetting.
            MissionName.text = AF.Sys.ReadString("stuff", "name" + AF.Lang[AF.LanguageSetting], int.Parse(Line[1])) + ":" + Line[2 + AF.LanguageSetting];
            MissionDetail.text = Line[6 + AF.LanguageSetting];
        }

        if (MC.Available)
        {
            deliver.interactable = true;
        }
        else
            deliver.interactable = false;

        string reward;
        if (MissionID == -1)
            reward = PlayerPrefs.GetString("RMPrice");
        else if (MissionID == -2)
            reward = PlayerPrefs.GetString("RMPrice2");
        else
            reward = Line[14];
        string[] rewardP = reward.Split('@');

        // Starts as null so the first entry gets no leading comma, since appending to a null
        // string yields just the entry.
        string display = null;
        bool isScroll = false;
        bool isReroll = false;
        bool isArena = false;
        for(int i = 0; i < rewardP.Length; i++)
        {
            // Each token's first character picks its kind; tokens with other letters add nothing.
            char[] C = rewardP[i].ToCharArray();
            
            if (C[0] == 'C')
            {
                if (display != null)
                    display += ",";
                int num = int.Parse(rewardP[i].Remove(0, 1));
                display += num.ToString() + "G";
            }
            else if(C[0] == 'G')
            {
                if (display != null)
                    display += ",";
                // G12^3 splits into G12 and 3 and shows as item 12's name, " x ", then 3.
                string[] itemP = rewardP[i].Split('^');
                int itemID = int.Parse(itemP[0].Remove(0, 1));
                int num = int.Parse(itemP[1]);
                display += AF.Sys.Gear[itemID][1 + AF.LanguageSetting] + " x " + num.ToString();
            }
            else if (C[0] == 'I')
            {
                if (display != null)
                    display += ",";
                display += AF.MC.GetString(186);
            }
            else if (C[0] == 'D')
            {
                if (display != null)
                    display += ",";
                display += AF.MC.GetString(284);
            }
            else if (C[0] == 'S')
            {
                // Flags only record presence, so repeated S, R or A tokens give one label each,
                // added after the loop in the order S, A, R. For example, C500@S@G12^3 shows 500G,
                // then item 12 x 3, then string 180.
                isScroll = true;
            }
            else if (C[0] == 'R')
            {
                isReroll = true;
            }else if(C[0] == 'A')
            {
                isArena = true;
            }
        }

        if (isScroll)
        {
            if (display != null)
                display += ",";
            display += AF.MC.GetString(180);
        }

        if (isArena)
        {
            if (display != null)
                display += ",";
            display += AF.MC.GetString(184);
        }

        if (isReroll)
        {
            if (display != null)
                display += ",";
            display += AF.MC.GetString(185);
        }

        Reward.text = AF.MC.GetString(183) + ":" + display;
    }

    /// <summary>
    /// Random quests set their finished flag and redraw as delivered before any reward call; table
    /// quests load their row instead.
    /// </summary>
    public void Deliver()
    {
        List<string> Line = new List<string>();

        if (MissionID == -1)
        {
            PlayerPrefs.SetInt("RMFinished", 1);
            Reset(thisMC, MD);
        }else if(MissionID == -2)
        {
            PlayerPrefs.SetInt("RMFinished2", 1);
            Reset(thisMC, MD);
        }
        else
        {
            Line = AF.Sys.ReadLine("Mission", MissionID, 15);
        }

        // A table quest with an event id in column 11 runs that event and closes the list,
        // skipping the reward call.
        if (MissionID >= 0 && !string.IsNullOrEmpty(Line[11]))
        {
            AF.EC.Act(int.Parse(Line[11]));
            MD.Close();
            return;
        }

        // Rewards are granted by AF.MC from the ID alone.
        AF.MC.ReceiveMissionReword(MissionID);
        if (MissionID < 0)
        {
            try
            {
                string[] u1 = Line[12].Split('@');
                foreach (string s in u1)
                {
                    int M = int.Parse(s.Remove(0, 1));
                    AF.User.Mission[M] = 1;
                }
            }
            catch
            { }
        }
        // Rebuilds the list at the currently selected button so the new state shows.
        MD.Reset(MD.CurrentButtonID);
    }


    /// <summary>
    /// Shows where the quest's item comes from in a popup, with string 18 as its third argument.
    /// </summary>
    public void ShowDetail()
    {
        if (MissionID == -1)
        {
            string Req = PlayerPrefs.GetString("RMRequirement");

            string[] reqP = Req.Split('@');

            int itemID = int.Parse(reqP[0].Remove(0, 1));

            // Column 0 of the item's gear row picks the text: type 1 shows gear 1105's name and
            // type 2 gear 1109's; any other type opens no popup.
            switch (int.Parse(AF.Sys.Gear[itemID][0]))
            {
                case 1:
                    AF.MC.ShowOverallUI(AF.MC.GetString(347), AF.Sys.Gear[1105][1 + AF.LanguageSetting], AF.MC.GetString(18));
                    break;
                case 2:
                    AF.MC.ShowOverallUI(AF.MC.GetString(347), AF.Sys.Gear[1109][1 + AF.LanguageSetting], AF.MC.GetString(18));
                    break;
            }
        }else if(MissionID == -2)
        {
            string Req = PlayerPrefs.GetString("RMRequirement2");

            string[] reqP = Req.Split('@');

            int itemID = int.Parse(reqP[0].Remove(0, 1));

            switch (int.Parse(AF.Sys.Gear[itemID][0]))
            {
                case 1:
                    AF.MC.ShowOverallUI(AF.MC.GetString(347), AF.Sys.Gear[1105][1 + AF.LanguageSetting], AF.MC.GetString(18));
                    break;
                case 2:
                    AF.MC.ShowOverallUI(AF.MC.GetString(347), AF.Sys.Gear[1109][1 + AF.LanguageSetting], AF.MC.GetString(18));
                    break;
            }
        }
        else if (MissionID == 4)
        {
            // MissionID 4 opens an external web page instead of a popup.
            Application.OpenURL("http://store.steampowered.com/app/599460/Weapon_Shop_Fantasy/");
        }
        else
        {
            // Only the first '@' token of the required column is used: its letter picks the kind
            // of help, and the rest, letter dropped, is the id.
            string required = AF.Sys.ReadString("Mission", "required", MissionID);
            string[] requiredP = required.Split('@');
            int id = int.Parse(requiredP[0].Remove(0, 1));
            char[] C = requiredP[0].ToCharArray();
            if (C[0] == 'K')
            {
                // Gathers the adventure numbers ReadID returns for columns e0 to e4 and boss0 to
                // boss1; null results are skipped, and unlike the G branch repeats are kept.
                List<int> temp = new List<int>();
                for (int j = 0; j <= 4; j++)
                {
                    List<int> temp2 = new List<int>();
                    temp2 = AF.Sys.ReadID("Advanture", "e" + j.ToString(), id);
                    if (temp2 != null)
                        foreach (int n in temp2)
                            temp.Add(n);
                }
                for (int j = 0; j <= 1; j++)
                {
                    List<int> temp2 = new List<int>();
                    temp2 = AF.Sys.ReadID("Advanture", "boss" + j.ToString(), id);
                    if (temp2 != null)
                        foreach (int n in temp2)
                            temp.Add(n);
                }

                // Sorting lists entries in ascending number order, one per line.
                temp.Sort();
                string info = null;
                foreach (int n in temp)
                {
                    if (info != null)
                        info += "\n";
                    // Numbers 32 and up get string 350, and lower ones string 35 + n % 4, so 6
                    // gives string 37 and 9 gives string 36.
                    int degree = n % 4;

                    string type = null;
                    if (n >= 32)
                    {
                        type = AF.MC.GetString(350);
                    }
                    else if (degree <= 1)
                        type = AF.MC.GetString(35 + degree);
                    else
                        type = AF.MC.GetString(35 + degree);
                    info += AF.Sys.ReadString("Advanture", "name" + AF.Lang[AF.LanguageSetting], n) + " " + type;
                }

                AF.MC.ShowOverallUI(AF.MC.GetString(354), info, AF.MC.GetString(18));
            }
            else if (C[0] == 'W')
            {
                switch (int.Parse(AF.Sys.Gear[id][0]))
                {
                    case 1:
                        AF.MC.ShowOverallUI(AF.MC.GetString(347), AF.Sys.Gear[1105][1 + AF.LanguageSetting], AF.MC.GetString(18));
                        break;
                    case 2:
                        AF.MC.ShowOverallUI(AF.MC.GetString(347), AF.Sys.Gear[1109][1 + AF.LanguageSetting], AF.MC.GetString(18));
                        break;
                }
            }
            else if (C[0] == 'G')
            {
                // The G branch lists each adventure found through columns m0 to m13 once, then
                // each enemy found through item0 to item2.
                List<int> temp = new List<int>();
                for (int j = 0; j <= 13; j++)
                {
                    List<int> temp2 = new List<int>();
                    temp2 = AF.Sys.ReadID("Advanture", "m" + j.ToString(), id);
                    if (temp2 != null)
                        foreach (int n in temp2)
                            if (!temp.Contains(n))
                                temp.Add(n);
                }

                temp.Sort();
                string info = null;
                foreach (int n in temp)
                {
                    if (info != null)
                        info += "\n";
                    int degree = n % 4;

                    string type = null;
                    if (n >= 32)
                    {
                        type = AF.MC.GetString(350);
                    }
                    else if (degree <= 1)
                        type = AF.MC.GetString(35 + degree);
                    else
                        type = AF.MC.GetString(35 + degree);
                    info += AF.Sys.ReadString("Advanture", "name" + AF.Lang[AF.LanguageSetting], n) + " " + type;
                }



                // temp starts over, but info keeps the adventure lines, so enemies follow them in
                // the same text.
                temp = new List<int>();
                for (int j = 0; j <= 2; j++)
                {
                    List<int> temp2 = new List<int>();
                    temp2 = AF.Sys.ReadID("enemy", "item" + j.ToString(), id);
                    if (temp2 != null)
                        foreach (int n in temp2)
                            if (!temp.Contains(n))
                                temp.Add(n);
                }

                temp.Sort();
                foreach (int n in temp)
                {
                    if (info != null)
                        info += "\n";
                    int degree = 0;

                    // Enemy numbers below 100 show strings 35/36, 100 to 199 show 37/38, and 200
                    // and up show string 350; for example, 150 shows 37/38.
                    if (n >= 200)
                        degree = 2;
                    else if (n >= 100)
                        degree = 1;
                    string type = null;
                    if (degree == 0)
                    {
                        type = AF.MC.GetString(35) + "/" + AF.MC.GetString(36);
                    }
                    else if (degree == 1)
                    {
                        type = AF.MC.GetString(37) + "/" + AF.MC.GetString(38);
                    }
                    else
                        type = AF.MC.GetString(350);

                    info += AF.Sys.ReadString("enemy", "name" + AF.Lang[AF.LanguageSetting], n) + " " + type;
                }

                // When the gear has a type, a line adds gear 1101, 1105 or 1109's name for types
                // 0, 1 or 2 (other types add no name). It then adds string 355 in green when
                // CraftAvailable[id] is true, or string 356 in brown otherwise.
                if(!string.IsNullOrEmpty(AF.Sys.Gear[id][0]))
                {
                    int typee = int.Parse(AF.Sys.Gear[id][0]);
                    if (info != null)
                        info += "\n";
                    switch (typee)
                    {
                        case 0:
                            info += AF.Sys.Gear[1101][1 + AF.LanguageSetting];
                            break;
                        case 1:
                            info += AF.Sys.Gear[1105][1 + AF.LanguageSetting];
                            break;
                        case 2:
                            info += AF.Sys.Gear[1109][1 + AF.LanguageSetting];
                            break;
                    }


                    if (!AF.User.CraftAvailable[id])
                    {
                        info += " <color=#a52a2aff>" + AF.MC.GetString(356) + "</color>";
                    }
                    else
                    {
                        info += " <color=#008000ff>" + AF.MC.GetString(355) + "</color>";
                    }
                }

                AF.MC.ShowOverallUI(AF.MC.GetString(354), info, AF.MC.GetString(18));
            }else if(C[0] == 'S')
            {
                // S takes the first id ReadID returns from the gear skill column and shows that
                // gear row's name.
                List<int> skillId = AF.Sys.ReadID("gear", "skill", id);
                AF.MC.ShowOverallUI(AF.MC.GetString(56), AF.Sys.Gear[skillId[0]][1 + AF.LanguageSetting], AF.MC.GetString(18));
            }
        }
    }
}
