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
    public static GameObject Boss;
    public static NPCmoveInAndTalk NPC;
    public static MissionDisplay MD;
    static AutoSave Save;

    static partial void BuildStory()
    {
        UI_overall overall = Add<UI_overall>("Overall_UI", UI);
        Fill(overall);
        overall.gameObject.SetActive(false);
        MC.Overall_UI = overall.gameObject;
        MC.Quit = Obj("Quit", UI);
        Add<Text>("Text", MC.Quit).text = "Quit the game?";
        MC.Quit.SetActive(false);

        Boss = Obj("Boss", null);
        Boss.transform.position = new Vector3(0, -40, 0);
        Boss.AddComponent<SpriteRenderer>();
        Boss.AddComponent<CharacterSpeak>();
        Boss.AddComponent<NPCClass>().boss = true;
        MC.Boss = Boss;
        Add<VoiceControl>("Voice", UI).nc = Boss.GetComponent<NPCClass>();

        NPC = Add<NPCmoveInAndTalk>("NPC", null);
        NPC.SR = NPC.gameObject.AddComponent<SpriteRenderer>();
        NPC.gameObject.AddComponent<CharacterSpeak>();
        NPC.Door = new Vector3(200, -60, 0);
        NPC.Counter = new Vector3(60, -40, 0);
        NPC.transform.position = NPC.Door;
        MC.NPC = NPC;

        TutorUI tutor = Add<TutorUI>("Tutor_UI", UI);
        Fill(tutor);
        tutor.Warning.SetActive(false);
        tutor.leftB.gameObject.AddComponent<Image>();
        tutor.rightB.gameObject.AddComponent<Image>();
        MC.Tutor = tutor;
        UIs.Tutor_UI = tutor.gameObject;

        Fill(Ach);
        Ach.AchIcon = new List<Sprite>();
        for (int i = 0; i <= 130; i++) { Ach.AchIcon.Add(new Sprite()); }
        Ach.gameObject.AddComponent<Animator>();
        MC.Achieve = Ach;
        GameObject list = Obj("Achievement_list", UI);
        // Left open: no script opens or fills it, so a row shows once its Reset(ID) is called.
        for (int i = 0; i <= 130; i++) { Fill(Add<AchievementPrefab>("Achievement" + i, list)); }

        GameObject row = Prefab("Mission", typeof(Mission));
        Fill(row.GetComponent<Mission>());
        OnClick.Wire(row.GetComponent<Mission>().deliver, row.GetComponent<Mission>(), "Deliver");
        MD = Add<MissionDisplay>("Missions", UI);
        MD.prefab = row;
        Fill(MD, "btns", 2);
        MD.gameObject.SetActive(false);

        row = Prefab("StuffBrief", typeof(StuffBrief));
        Fill(row.GetComponent<StuffBrief>(), "StuffDetail", 7);
        Add<Text>("Text", row.GetComponent<StuffBrief>().B_detail.gameObject);
        StuffOverview overview = Add<StuffOverview>("Stuff_Overview", UI);
        Fill(overview, "btns", 5);
        overview.DS = Add<DisplayStuffs>("DS", overview.gameObject);
        overview.DS.prefab = row;
        Fill(overview.DS);
        overview.gameObject.SetActive(false);
        UIs.Stuff_Overview = overview.gameObject;

        row = Prefab("DisplaySkillButton", typeof(DisplaySkillButton));
        Fill(row.GetComponent<DisplaySkillButton>());
        UI_Skill skill = Add<UI_Skill>("Skill_UI", UI);
        skill.skillDisplay = Obj("skillDisplay", skill.gameObject);
        foreach (string name in new[] { "skillName", "skillCode", "skillDetail", "skillExp" })
        {
            typeof(UI_Skill).GetField(name).SetValue(skill, Add<Text>(name, skill.skillDisplay));
        }
        skill.skillImage = Add<Image>("skillImage", skill.skillDisplay);
        skill.enemyDisplay = Obj("enemyDisplay", skill.gameObject);
        skill.enemy_texts = Many<Text>("enemy_texts", skill.enemyDisplay, 6);
        skill.enemy_images = Many<Image>("enemy_images", skill.enemyDisplay, 4);
        skill.Buttons = new List<GameObject>();
        foreach (Button b in Many<Button>("Buttons", skill.gameObject, 10))
        {
            b.gameObject.AddComponent<SkillTabButton>().TabID = skill.Buttons.Count;
            Add<Text>("Text", b.gameObject);
            skill.Buttons.Add(b.gameObject);
        }
        skill.DS = Add<DisplaySkills>("DS", skill.gameObject);
        skill.DS.prefab = row;
        Fill(skill.DS);
        skill.DS.Scrollbar.AddComponent<Scrollbar>();
        Fill(skill);
        skill.gameObject.SetActive(false);
        UIs.Skill_UI = skill.gameObject;

        GameObject line = Prefab("line_prefab", typeof(LineLocator));
        line.GetComponent<LineLocator>().Text = Obj("Text", line);
        line.GetComponent<LineLocator>().Text.AddComponent<Text>();
        line.GetComponent<LineLocator>().Text.AddComponent<AudioSource>();
        Obj("End", line).AddComponent<Self_jumping>().enabled = false;
        UIs.line_prefab = line;

        Fill(AC, "ASs", 2, "BGs", 2, "AdvBGs", 4);
        Save = Add<AutoSave>("AutoSave", Managers);
        Add<GCcollector>("GCcollector", Managers);
    }

    static partial void LinkStory()
    {
        Save.save = UIs.Save;
    }
}
