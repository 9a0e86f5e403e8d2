/*
 * The story's jobs from the start, through the typed commands: the opening of a new game, going on
 * with a saved one, the staff overview, a buyer paying a sale, the skill book and the bestiary, the
 * mission board and the random requests, achievement popups, tutorial pages, music, quitting,
 * talking people and the key sequence; then the rules they rest on (what a delivery needs, a story
 * mission paid by its event, a request that runs out).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the story parts of a new game through typed commands. Most tests first let the opening
/// event play out through Opening, then check Scene.User (U), scene texts, PlayerPrefs and the
/// lines the commands print. Bubble and Row are the path prefixes of printed speech-bubble lines
/// and mission-row lines, so a check matches a text at its place in the UI. Board opens the mission
/// display at a tab and returns what it prints; Listed reads the Mission component of a row shown
/// by the last Board. Random requests keep their state in PlayerPrefs keys, and the tests age them
/// by writing past times into RMTime and RMTime2.
/// </summary>
public class StoryTests
{
    static MyDbpass_User U { get { return Scene.User; } }
    const string Bubble = "UI/line_prefab(Clone)/Text: ";
    const string Row = "UI/Missions/Mission(Clone)/";

    /// <summary>A new game whose opening event has played out; the lines it printed.</summary>
    static List<string> Opening()
    {
        Play.New();
        List<string> lines = new List<string>();
        // Waits in 2-second steps while the event runs, at most 20 times, so an event that never
        // ends stops the loop rather than the test run.
        for (int i = 0; i < 20 && AF.EC.Onevent; i++) { lines.AddRange(Play.Do("wait 2")); }
        return lines;
    }

    static List<string> Board(int tab)
    {
        Play.Do("call MissionDisplay SetActive true");
        return Play.Do("call MissionDisplay Reset " + tab);
    }

    static Mission Listed(int i)
    {
        return Scene.MD.Missions[i].GetComponent<Mission>();
    }

    [Fact]
    public void NewGamePlaysTheOpeningEvent()
    {
        Play.New();
        Assert.True(AF.EC.Onevent);
        // At the start of the event Info shows string 90 and the money display shows 0.
        Assert.Equal(AF.MC.GetString(90), Scene.UIs.Info.text);
        Assert.Equal("0", Scene.UIs.money.text);
        List<string> lines = new List<string>();
        // The " | " separators are removed so the printed bubble lines can match whole sentences.
        for (int i = 0; i < 40 && AF.EC.Onevent; i++) { lines.AddRange(Play.Do("wait 1").Select(l => l.Replace(" | ", ""))); }
        Assert.Contains(Bubble + "There you are! Welcome to your very own shop. ", lines);
        Assert.Contains(Bubble + "Thank you! I will not let you down. ", lines);
        // The event pays 1000, sets mission 0 to 2, opens the tutor at page 0, and Save0.db exists
        // by its end.
        Assert.Equal(1000, U.money);
        Assert.Equal("1000", Scene.UIs.money.text);
        Assert.Contains("UI/Overall_UI/main: 1000 G", lines);
        Assert.Equal(2, U.Mission[0]);
        Assert.True(Scene.UIs.Tutor_UI.activeSelf);
        Assert.Equal(0, Scene.MC.Tutor.ID);
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Play.Save, "Save0.db")));
        // The two random requests are rolled at the start: each requirement has the form
        // W<number>@N<number>, the first asking for N1; RMNPC2 lies in 100..163, the price starts
        // with C and none is finished.
        Assert.Matches("^W[0-9]+@N1$", PlayerPrefs.GetString("RMRequirement"));
        Assert.Matches("^W[0-9]+@N[0-9]+$", PlayerPrefs.GetString("RMRequirement2"));
        Assert.InRange(PlayerPrefs.GetInt("RMNPC2"), 100, 163);
        Assert.StartsWith("C", PlayerPrefs.GetString("RMPrice"));
        Assert.Equal(0, PlayerPrefs.GetInt("RMFinished"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ContinueBringsBackWhatAutoSaveSaved()
    {
        Opening();
        // Waits 601 seconds; by then no save is running and the Save panel is hidden.
        Play.Do("wait 601");
        Assert.False(U.saving);
        Assert.False(Scene.UIs.Save.activeSelf);
        // Starting again in the same folder loads that save: no opening event, money 1000, mission
        // 0 at 2, staff 2's name kept and the tutor at page 2.
        Play.New(Play.Save);
        Assert.False(AF.EC.Onevent);
        Assert.Equal(1000, U.money);
        Assert.Equal(2, U.Mission[0]);
        Assert.Equal("Gwen", U.Stuff[2][0]);
        Assert.Equal(2, Scene.MC.Tutor.ID);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StaffOverviewListsTheStaffAndTheirWork()
    {
        Opening();
        Play.Buy(2);
        // A stored bow lets the first listed mission be delivered, after which the overview lists
        // staff 2 and 3.
        U.Storage.Add(Play.Stored(401));
        Board(0);
        Play.Do("call Mission#0 Deliver");
        Play.Do("call StuffOverview SetActive true");
        List<string> lines = Play.Do("call StuffOverview Reset 0");
        Assert.Contains("UI/Stuff_Overview/DS/StuffBrief(Clone)/StuffDetail0: Gwen", lines);
        Assert.Contains("UI/Stuff_Overview/DS/StuffBrief(Clone)/StuffDetail5: Handwork Bench", lines);
        DisplayStuffs ds = Scene.UIs.Stuff_Overview.GetComponent<StuffOverview>().DS;
        Assert.Equal(new[] { 2, 3 }, ds.Stuffs.Select(s => s.GetComponent<StuffBrief>().StuffID));
        // StuffDetail[6] is the work-state text; the second member, at the bench, has
        // StuffDetail[2] in green.
        Assert.Equal(new[] { "Free", "At work" }, ds.Stuffs.Select(s => s.GetComponent<StuffBrief>().StuffDetail[6].text));
        Assert.Equal(Color.green, ds.Stuffs[1].GetComponent<StuffBrief>().StuffDetail[2].color);
        // Raising staff 3's Stuff column 3 to 12 puts staff 3 first in tab 1.
        U.Stuff[3][3] = "12";
        Play.Do("call StuffOverview Reset 1");
        Assert.Equal(new[] { 3, 2 }, ds.Stuffs.Select(s => s.GetComponent<StuffBrief>().StuffID));
        // The work button of the first row, now staff 3, frees the bench, so ShopItem[0][8] is "0"
        // and both read Free.
        Play.Do("call StuffBrief#0 workButton");
        Assert.Equal("0", U.ShopItem[0][8]);
        Assert.Equal(new[] { "Free", "Free" }, ds.Stuffs.Select(s => s.GetComponent<StuffBrief>().StuffDetail[6].text));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ABuyerComesAndPaysForASale()
    {
        Opening();
        U.tutorial = 99;
        Play.Buy(5);
        U.Storage.Add(Play.Stored(401));
        int money = U.money;
        Play.Do("call ChestOnclick OnMouseDown");
        // Selling the one stored item adds its value of 150 at once, and within 2 seconds a
        // buyer's bubble thanks for 150 G.
        Play.Do("call CraftResult ButtonClicked");
        Assert.Equal(money + 150, U.money);
        Assert.Empty(U.Storage);
        Assert.Contains(Bubble + "Thank you! 150 G", Play.Do("wait 2"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SkillBookAndBestiaryListTheirRows()
    {
        Opening();
        U.tutorial = 99;
        Play.Do("call StuffOverview SetActive true");
        Play.Do("call StuffOverview Reset 1");
        Play.Do("call StuffBrief#0 ShowStuffDetail");
        List<string> lines = Play.Do("call SwitchSkillButton#0 Click");
        // Heal is listed in a yellow color tag and shown as mastered; tab 1 of the skill book then
        // shows Tough Body.
        Assert.Contains("UI/Skill_UI/DS/DisplaySkillButton(Clone)/SkillName: <color=#ffff00ff>Heal</color>", lines);
        Assert.Contains("UI/Skill_UI/skillDisplay/skillExp: Mastered", lines);
        lines = Play.Do("call SkillTabButton#1 Click");
        Assert.Contains("UI/Skill_UI/skillDisplay/skillName: Tough Body", lines);
        Play.Do("call UI_Skill Close");
        // Marking Advanture row 0 and copying it to row 32 adds entries to the bestiary; met is
        // the name of row 0's e0 enemy.
        U.Advanture[0][15] = "1";
        U.Advanture[32] = new List<string>(U.Advanture[0]);
        string met = AF.Sys.ReadString("enemy", "name_en", AF.Sys.ReadInt("Advanture", "e0", 0));
        // OpenBook turns the skill window into the Bestiary with string 350 on its button, listing
        // Mimic and the met enemy.
        lines = Play.Do("call UI_Skill OpenBook");
        Assert.Contains("UI/Skill_UI/title: Bestiary", lines);
        Assert.Contains("UI/Skill_UI/Buttons6/Text: " + AF.MC.GetString(350), lines);
        Assert.Contains("UI/Skill_UI/DS/DisplaySkillButton(Clone)/SkillName: Mimic", lines);
        Assert.Contains("UI/Skill_UI/DS/DisplaySkillButton(Clone)/SkillName: " + met, lines);
        // The row at DisplaySkillButton#1 shows the met enemy, and its name fills enemy_texts[0].
        Play.Do("call DisplaySkillButton#1 Click");
        Assert.Equal(met, Scene.UIs.Skill_UI.GetComponent<UI_Skill>().enemy_texts[0].text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BoardListsMissionsAndADeliveryPaysAndOpensTheNext()
    {
        Opening();
        List<string> lines = Board(0);
        Assert.Contains(Row + "MissionName: Old Tom:First order", lines);
        Assert.Contains(Row + "MissionName: Farmer Jo:A blade for the guard", lines);
        // A stored 301 meets the second listed mission: its value reads 1/1 and its deliver button
        // is enabled.
        U.Storage.Add(Play.Stored(301));
        Board(0);
        Assert.Equal("1/1", Listed(1).Value.text);
        Assert.True(Listed(1).deliver.interactable);
        lines = Play.Do("call Mission#1 Deliver");
        // Delivering pays 400, printed on the main display, takes the item and unlocks gear 303.
        Assert.Equal(1400, U.money);
        Assert.Empty(U.Storage);
        Assert.Contains(lines, l => l.StartsWith("UI/Overall_UI/main: 400 G | "));
        Assert.True(U.CraftAvailable[303]);
        // The delivery also sets missions 3 and 11 to 2 and missions 6 and 7 to 1, leaving three
        // rows on the board.
        Assert.Equal(new[] { 2, 1, 1, 2 }, new[] { U.Mission[3], U.Mission[6], U.Mission[7], U.Mission[11] });
        Assert.Equal(3, Scene.MD.Missions.Count);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RandomRequestPaysThenRunsOutAndRollsAnew()
    {
        Opening();
        List<string> lines = Board(1);
        Assert.Contains(Row + "MissionName: Delivery request", lines);
        // Only the start of the time left is checked, since the seconds keep running.
        Assert.Contains(lines, l => l.StartsWith(Row + "Time: Time left 4:5"));
        // The gear ID is the part of RMRequirement before '@' without its leading W; storing one
        // enables delivery.
        U.Storage.Add(Play.Stored(int.Parse(PlayerPrefs.GetString("RMRequirement").Split('@')[0].Substring(1))));
        Board(1);
        Assert.True(Listed(0).deliver.interactable);
        // The price is RMPrice without its leading C, and delivering adds exactly that to the 1000
        // held.
        int price = int.Parse(PlayerPrefs.GetString("RMPrice").Substring(1));
        lines = Play.Do("call Mission#0 Deliver");
        Assert.Equal(1000 + price, U.money);
        Assert.Equal(1, PlayerPrefs.GetInt("RMFinished"));
        Assert.Contains(Row + "MissionDetail: Thank you! A new request will come soon.", lines);
        Assert.False(Listed(0).deliver.interactable);
        // Putting RMTime six minutes back makes the next frame roll a new request, resetting
        // RMFinished to 0.
        PlayerPrefs.SetString("RMTime", DateTime.Now.AddMinutes(-6).ToString());
        lines = Play.Do("wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("RMFinished"));
        Assert.Contains(lines, l => l.StartsWith(Row + "MissionDetail: Looking for one "));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BothRequestsCanAskForTheLastUnlockedItem()
    {
        Opening();
        // Every craftable item from AF.GearCode[3] up to AF.GearCode[11] is locked except 301 and
        // 302, so only those two can be asked for.
        for (int i = AF.GearCode[3]; i < AF.GearCode[11]; i++) { U.CraftAvailable[i] = i == 301 || i == 302; }
        Board(1);
        HashSet<string> asked = new HashSet<string>();
        for (int i = 0; i < 20; i++)
        {
            // Both timers are put back past their limits each round, so every short wait rolls
            // both requests anew.
            PlayerPrefs.SetString("RMTime", DateTime.Now.AddMinutes(-6).ToString());
            PlayerPrefs.SetString("RMTime2", DateTime.Now.AddMinutes(-31).ToString());
            Play.Do("wait 0.1");
            // Each requirement is tagged with 1 or 2 for its request, so the set must hold both
            // items for both requests after 20 rolls.
            asked.Add("1" + PlayerPrefs.GetString("RMRequirement").Split('@')[0]);
            asked.Add("2" + PlayerPrefs.GetString("RMRequirement2").Split('@')[0]);
        }
        Assert.Equal(new[] { "1W301", "1W302", "2W301", "2W302" }, asked.OrderBy(a => a));
    }

    [Fact]
    public void DeliveryNeedsTheGoodsTheMoneyAndTheKills()
    {
        Opening();
        // Missions 4, 5 and 8 are set to 1 so they join the board with missions 1 and 3.
        U.Mission[4] = U.Mission[5] = U.Mission[8] = 1;
        U.Storage.Add(Play.Stored(401));
        Board(0);
        // Missions 1, 3, 4, 5 and 8: the plain bow counts for 1 but not for 4, which wants it burning.
        Assert.Equal(new[] { true, false, false, false, false }, Enumerable.Range(0, 5).Select(i => Listed(i).deliver.interactable));
        Assert.Equal("0/1", Listed(2).Value.text);
        // With 2000 in hand and a StuffEnemy[7] row of 58 zeros with column 2 at "1", missions 5
        // and 8 become deliverable as well.
        U.money = 2000;
        U.StuffEnemy[7] = Enumerable.Repeat("0", 58).ToList();
        U.StuffEnemy[7][2] = "1";
        Board(0);
        Assert.Equal(new[] { true, false, false, true, true }, Enumerable.Range(0, 5).Select(i => Listed(i).deliver.interactable));
    }

    [Fact]
    public void StoryMissionIsPaidWhenItsEventEnds()
    {
        Opening();
        // With mission 0 at 1, delivering it starts an event and hides the board; its 1000 is paid
        // only after the event ends.
        U.Mission[0] = 1;
        Board(0);
        Play.Do("call Mission#0 Deliver");
        Assert.True(AF.EC.Onevent);
        Assert.False(Scene.MD.gameObject.activeSelf);
        Assert.Equal(1000, U.money);
        for (int i = 0; i < 20 && AF.EC.Onevent; i++) { Play.Do("wait 2"); }
        Assert.Equal(2000, U.money);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AchievementPopupsWaitTheirTurn()
    {
        Opening();
        Animator popup = Scene.Ach.GetComponent<Animator>();
        // Unlocking 123 and then 41 shows 123's popup first and queues 41's.
        Play.Do("call MainControl UnlockAchievement 123");
        Play.Do("call MainControl UnlockAchievement 41");
        Assert.Equal("Hunter: Ancient Goblin Chief", Scene.Ach.text_name.text);
        Assert.True(popup.GetBool("Show"));
        // 3.2 seconds end the first popup, and one more second shows the queued one.
        Play.Do("wait 3.2");
        Assert.False(popup.GetBool("Show"));
        Play.Do("wait 1");
        Assert.Equal("Craftsman II", Scene.Ach.text_name.text);
        Assert.True(popup.GetBool("Show"));
        Play.Do("wait 3.2");
        Assert.False(popup.GetBool("Show"));
        // 123 is already unlocked, so unlocking it again shows nothing.
        Play.Do("call MainControl UnlockAchievement 123");
        Assert.False(popup.GetBool("Show"));
        // A popup queued while another is shown still stays its full three seconds.
        Play.Do("call MainControl UnlockAchievement 30");
        Play.Do("wait 2");
        Play.Do("call MainControl UnlockAchievement 31");
        Play.Do("wait 3.2");
        Assert.Equal("Know When to Run II", Scene.Ach.text_name.text);
        Assert.True(popup.GetBool("Show"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MoneyAchievementsFollowTheMoneyHeld()
    {
        Opening();
        U.tutorial = 99;
        U.money = 9000;
        Play.Buy(2);
        Play.Buy(5);
        // AchMoney follows the money held, 9000 less the 200 and 100 spent, and the first money
        // achievement key stays unset.
        Assert.Equal(8700, PlayerPrefs.GetInt("AchMoney"));
        Assert.False(PlayerPrefs.HasKey(Scene.Ach.Key + "0"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TutorialPagesTurnAndClose()
    {
        Opening();
        TutorUI tutor = Scene.MC.Tutor;
        Play.Buy(2);
        // Buying the bench moves tutorial to 1 and the tutor to page 2.
        Assert.Equal(1, U.tutorial);
        Assert.Equal(2, tutor.ID);
        // One step back shows the bench page; of the two steps forward, the second leaves the
        // tutor at page 2.
        Play.Do("call TutorUI ResetTutor -1");
        Assert.StartsWith("Tutorial\nBuy a Handwork Bench.", tutor.T.text);
        Play.Do("call TutorUI ResetTutor 1");
        Play.Do("call TutorUI ResetTutor 1");
        Assert.Equal(2, tutor.ID);
        Play.Do("call TutorUI Close");
        // After Close, asking for tutor page 3 leaves the panel hidden.
        Play.Do("call MainControl SetTutorUI 3");
        Assert.False(Scene.UIs.Tutor_UI.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TutorialLeadsThroughTheStaffDetailToTheStable()
    {
        Opening();
        Play.Buy(2);
        // From tutorial step 6, opening a staff detail moves it to 7, equipping stored gear to 8
        // at page 20, and changing a skill to 9 at page 23.
        U.tutorial = 6;
        U.Storage.Add(Play.Stored(401));
        Play.Do("call StuffOverview SetActive true");
        Play.Do("call StuffOverview Reset 0");
        Play.Do("call StuffBrief#0 ShowStuffDetail");
        Assert.Equal(7, U.tutorial);
        Play.Do("call SwitchGearButton#0 button");
        Play.Do("call CraftResult ButtonClicked");
        Assert.Equal(8, U.tutorial);
        Assert.Equal(20, Scene.MC.Tutor.ID);
        Play.Do("call SwitchSkillButton#0 Click");
        Play.Do("call UI_Skill ChangeSkill");
        Assert.Equal(9, U.tutorial);
        Assert.Equal(23, Scene.MC.Tutor.ID);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MusicFollowsTheShopTheAdventureAndItsBoss()
    {
        Play.New();
        // The music volume is stored before the audio calls, which read it when a track starts.
        PlayerPrefs.SetFloat("music", 0.8f);
        AudioControl ac = Scene.AC;
        Assert.True(ac.BGs[0].isPlaying);
        // The hard setting switches from BGs[0] to BGs[1] at volume 0.4.
        Play.Do("call AudioControl SetAudio hard");
        Assert.Equal(new[] { false, true }, ac.BGs.Select(s => s.isPlaying));
        Assert.Equal(0.4f, ac.BGs[1].volume);
        // Switching to the adventure page stops the shop track and plays AdvBGs at AdvAudioChoice;
        // switching back plays BGs[1] again.
        Play.Do("call UI_advanture SwitchPage");
        Assert.False(ac.BGs[1].isPlaying);
        Assert.True(ac.AdvBGs[ac.AdvAudioChoice].isPlaying);
        // With boss[0] at 78 the adventure plays track 3, with 0 a choice of 0 or 1, and with 7
        // track 2.
        Scene.UA.boss[0] = 78;
        Play.Do("call AudioControl ResetAdvantureAudio");
        Assert.True(ac.AdvBGs[3].isPlaying);
        Scene.UA.boss[0] = 0;
        Play.Do("call AudioControl ResetAdvantureAudio");
        Assert.InRange(ac.AdvAudioChoice, 0, 1);
        Scene.UA.boss[0] = 7;
        Play.Do("call AudioControl ResetAdvantureAudio");
        Assert.True(ac.AdvBGs[2].isPlaying);
        // A replay of the boss track would also set its volume anew.
        PlayerPrefs.SetFloat("music", 0.2f);
        Play.Do("call AudioControl ResetAdvantureAudio");
        Assert.Equal(0.4f, ac.AdvBGs[2].volume);
        Play.Do("call UI_advanture SwitchPage");
        Assert.True(ac.BGs[1].isPlaying);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ClosingTheWindowOpensTheQuitPanel()
    {
        Play.New();
        // The quit command prints the panel's text and opens it without ending the game.
        Assert.Contains("UI/Quit/Text: Quit the game?", Play.Do("quit"));
        Assert.False(Engine.HasQuit);
        Assert.True(Scene.MC.Quit.activeSelf);
        Play.Do("call MainControl CloseQuit");
        Assert.False(Scene.MC.Quit.activeSelf);
        // With the panel closed its QuitGame button is refused; after a second, quitting again and
        // pressing QuitGame ends the game.
        Assert.Contains("! MainControl QuitGame can't be pressed now", Play.Do("call MainControl QuitGame"));
        Play.Do("wait 1");
        Play.Do("quit");
        Play.Do("call MainControl QuitGame");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void AchievementListShowsProgressAndUnlocks()
    {
        Play.New();
        // The list shows each achievement's name and progress, and after unlocking 41 its row
        // reads Done.
        List<string> shown = Play.Do("call AchievementList SetActive true");
        Assert.Contains("UI/Achievement_list/Achievement41/achname: Craftsman II", shown);
        Assert.Contains("UI/Achievement_list/Achievement41/Finished: 0/100", shown);
        Play.Do("call AchievementList SetActive false");
        Play.Do("call MainControl UnlockAchievement 41");
        Assert.Contains("UI/Achievement_list/Achievement41/Finished: Done", Play.Do("call AchievementList SetActive true"));
    }

    [Fact]
    public void ButtonsClickAndTabsSwitch()
    {
        Play.New();
        Play.Do("call ShopUpgradeUI SetActive true");
        Play.Do("call ShopUpgradeUI SetTab 2");
        // Switching tabs plays ASs[1] and not ASs[0]; closing the window plays ASs[0].
        Assert.True(Scene.AC.ASs[1].isPlaying);
        Assert.False(Scene.AC.ASs[0].isPlaying);
        Play.Do("call ShopUpgradeUI close");
        Assert.True(Scene.AC.ASs[0].isPlaying);
    }

    [Fact]
    public void PeopleTalkButNotOverAnEvent()
    {
        Play.New();
        CharacterSpeak boss = Scene.Boss.GetComponent<CharacterSpeak>();
        // A click while the opening event runs makes no bubble, so g stays null.
        Play.Do("call VoiceControl Click");
        Assert.True(boss.g == null);
        for (int i = 0; i < 20 && AF.EC.Onevent; i++) { Play.Do("wait 2"); }
        Play.Do("call VoiceControl Click");
        Play.Do("wait 1.5");
        string[] words = { "Time to get to work.", "Business is good today!", "I could use a break." };
        // After the event a click shows one of the three lines within 1.5 seconds, and 2 seconds
        // later the bubble is gone.
        Assert.Contains(boss.t.text, words);
        Play.Do("wait 2");
        Assert.True(boss.g == null);
        // A click while a line is still typing starts the new line alone.
        Play.Do("call VoiceControl Click");
        Play.Do("wait 0.2");
        Play.Do("call VoiceControl Click");
        Play.Do("wait 1.5");
        Assert.Contains(boss.t.text, words);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void KeySequenceNeedsTheDragonAchievement()
    {
        Play.New();
        // Every key of the sequence in KC is pressed in order, and without the dragon achievement
        // AdvantureAuto stays false.
        foreach (KeyCode k in Scene.MC.KC) { Play.Do("key " + k); }
        Assert.False(Scene.MC.AdvantureAuto);
        Assert.Empty(Engine.Errors);
    }
}
