/*
 * The story part of the shop scene: MainControl's popup, Quit panel, boss, tutor, visitor and
 * achievement popup, the mission board, the staff overview, the skill book / bestiary, the
 * achievement list, the speech bubble prefab, the sounds, the autosave and the collector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>
    /// Set by BuildStory and also handed to MC.Boss; the boss object is placed at the scene root,
    /// not under UI, 40 units below the origin.
    /// </summary>
    public static GameObject Boss;
    public static NPCmoveInAndTalk NPC;
    public static MissionDisplay MD;
    /// <summary>
    /// Kept so that LinkStory can give it UIs.Save. Build runs the Link steps only after all three
    /// Build steps have finished.
    /// </summary>
    static AutoSave Save;

    /// <summary>
    /// Build calls this third, after BuildShop and BuildAdventure and before any Link step. Each
    /// panel is wired first and switched off at the end of its own block.
    /// </summary>
    static partial void BuildStory()
    {
        UI_overall overall = Add<UI_overall>("Overall_UI", UI);
        Fill(overall);
        overall.gameObject.SetActive(false);
        MC.Overall_UI = overall.gameObject;
        MC.Quit = Obj("Quit", UI);
        Add<Text>("Text", MC.Quit).text = "Quit the game?";
        // Press returns the GameObject that now holds the button, so each Text becomes a child of
        // its button.
        Add<Text>("Text", Press(Obj("Stay", MC.Quit), MC, "CloseQuit")).text = "Keep playing";
        Add<Text>("Text", Press(Obj("Leave", MC.Quit), MC, "QuitGame")).text = "Quit";
        MC.Quit.SetActive(false);

        Boss = Obj("Boss", null);
        Boss.transform.position = new Vector3(0, -40, 0);
        Boss.AddComponent<SpriteRenderer>();
        Boss.AddComponent<CharacterSpeak>();
        Boss.AddComponent<NPCClass>().boss = true;
        MC.Boss = Boss;
        VoiceControl voice = Add<VoiceControl>("Voice", UI);
        // The voice button works on the boss's NPCClass, the one marked boss on the line above.
        voice.nc = Boss.GetComponent<NPCClass>();
        Press(voice.gameObject, voice, "Click");

        NPC = Add<NPCmoveInAndTalk>("NPC", null);
        NPC.SR = NPC.gameObject.AddComponent<SpriteRenderer>();
        NPC.gameObject.AddComponent<CharacterSpeak>();
        NPC.Door = new Vector3(200, -60, 0);
        NPC.Counter = new Vector3(60, -40, 0);
        // The visitor starts at Door; Counter is the second point stored next to it.
        NPC.transform.position = NPC.Door;
        MC.NPC = NPC;

        TutorUI tutor = Add<TutorUI>("Tutor_UI", UI);
        Fill(tutor);
        // leftB and rightB already exist here because Fill(tutor) created them. The buttons pass
        // -1 and 1 to ResetTutor.
        OnClick.Wire(tutor.leftB, tutor, "ResetTutor", -1);
        OnClick.Wire(tutor.rightB, tutor, "ResetTutor", 1);
        Press(Obj("Close", tutor.gameObject), tutor, "Close");
        Press(Obj("ShowWarning", tutor.gameObject), tutor, "ShowWarning");
        // Warning was also created by Fill(tutor), so the close button can be placed under it
        // before the panel is hidden.
        Press(Obj("CloseWarning", tutor.Warning), tutor, "CloseWarning");
        tutor.Warning.SetActive(false);
        tutor.leftB.gameObject.AddComponent<Image>();
        tutor.rightB.gameObject.AddComponent<Image>();
        MC.Tutor = tutor;
        UIs.Tutor_UI = tutor.gameObject;

        Fill(Ach);
        Ach.AchIcon = new List<Sprite>();
        // The loop runs from 0 to 130 inclusive, which gives 131 sprites, one for each of the 131
        // rows made below.
        for (int i = 0; i <= 130; i++) { Ach.AchIcon.Add(new Sprite()); }
        Ach.gameObject.AddComponent<Animator>();
        MC.Achieve = Ach;
        AchievementList list = Add<AchievementList>("Achievement_list", UI);
        // Many names these rows Achievement0 to Achievement130.
        list.Achievements = Many<AchievementPrefab>("Achievement", list.gameObject, 131);
        foreach (AchievementPrefab a in list.Achievements) { Fill(a); }
        list.gameObject.SetActive(false);

        GameObject row = Prefab("Mission", typeof(Mission));
        Fill(row.GetComponent<Mission>());
        OnClick.Wire(row.GetComponent<Mission>().deliver, row.GetComponent<Mission>(), "Deliver");
        Press(Obj("Detail", row), row.GetComponent<Mission>(), "ShowDetail");
        MD = Add<MissionDisplay>("Missions", UI);
        Press(Obj("Close", MD.gameObject), MD, "Close");
        MD.prefab = row;
        // If btns is an empty list or array of engine parts, Fill gives it the children btns0 and
        // btns1.
        Fill(MD, "btns", 2);
        MD.gameObject.SetActive(false);

        row = Prefab("StuffBrief", typeof(StuffBrief));
        // StuffDetail gets seven children, so index 6 on the work button line below is the last
        // one.
        Fill(row.GetComponent<StuffBrief>(), "StuffDetail", 7);
        Add<Text>("Text", row.GetComponent<StuffBrief>().B_detail.gameObject);
        OnClick.Wire(row.GetComponent<StuffBrief>().B_detail, row.GetComponent<StuffBrief>(), "ShowStuffDetail");
        Press(row.GetComponent<StuffBrief>().StuffDetail[6].gameObject, row.GetComponent<StuffBrief>(), "workButton");
        StuffOverview overview = Add<StuffOverview>("Stuff_Overview", UI);
        Press(Obj("close", overview.gameObject), overview, "close");
        Fill(overview, "btns", 5);
        overview.DS = Add<DisplayStuffs>("DS", overview.gameObject);
        overview.DS.prefab = row;
        Fill(overview.DS);
        overview.gameObject.SetActive(false);
        UIs.Stuff_Overview = overview.gameObject;

        row = Prefab("DisplaySkillButton", typeof(Button), typeof(DisplaySkillButton));
        Fill(row.GetComponent<DisplaySkillButton>());
        UI_Skill skill = Add<UI_Skill>("Skill_UI", UI);
        skill.skillDisplay = Obj("skillDisplay", skill.gameObject);
        Press(Obj("ChangeSkill", skill.skillDisplay), skill, "ChangeSkill");
        Press(Obj("Close", skill.gameObject), skill, "Close");
        foreach (string name in new[] { "skillName", "skillCode", "skillDetail", "skillExp" })
        {
            // GetField finds the public field by its exact name. Each Text is placed under
            // skillDisplay, not under the panel.
            typeof(UI_Skill).GetField(name).SetValue(skill, Add<Text>(name, skill.skillDisplay));
        }
        skill.skillImage = Add<Image>("skillImage", skill.skillDisplay);
        skill.enemyDisplay = Obj("enemyDisplay", skill.gameObject);
        skill.enemy_texts = Many<Text>("enemy_texts", skill.enemyDisplay, 6);
        skill.enemy_images = Many<Image>("enemy_images", skill.enemyDisplay, 4);
        skill.Buttons = new List<GameObject>();
        foreach (Button b in Many<Button>("Buttons", skill.gameObject, 10))
        {
            // TabID is read before the Add, so the ten tabs get IDs 0 to 9 in creation order.
            b.gameObject.AddComponent<SkillTabButton>().TabID = skill.Buttons.Count;
            Add<Text>("Text", b.gameObject);
            skill.Buttons.Add(b.gameObject);
        }
        skill.DS = Add<DisplaySkills>("DS", skill.gameObject);
        skill.DS.prefab = row;
        Fill(skill.DS);
        // The Scrollbar object exists only because Fill(skill.DS) ran on the line above.
        skill.DS.Scrollbar.AddComponent<Scrollbar>();
        // This runs after the manual assignments. Fill only creates parts for fields that are
        // still null or empty collections, so the fields set above are left alone.
        Fill(skill);
        skill.gameObject.SetActive(false);
        UIs.Skill_UI = skill.gameObject;

        GameObject line = Prefab("line_prefab", typeof(LineLocator));
        line.GetComponent<LineLocator>().Text = Obj("Text", line);
        line.GetComponent<LineLocator>().Text.AddComponent<Text>();
        line.GetComponent<LineLocator>().Text.AddComponent<AudioSource>();
        // The End marker carries a Self_jumping that starts switched off.
        Obj("End", line).AddComponent<Self_jumping>().enabled = false;
        UIs.line_prefab = line;

        // AudioControl gets 2 ASs, 2 BGs and 4 AdvBGs children.
        Fill(AC, "ASs", 2, "BGs", 2, "AdvBGs", 4);
        Save = Add<AutoSave>("AutoSave", Managers);
        Add<GCcollector>("GCcollector", Managers);
    }

    static partial void LinkStory()
    {
        // UIs.Save is set by another Build step, so this assignment has to wait for the link pass.
        Save.save = UIs.Save;
    }
}
