/*
 * The shop scene, built in code: the objects, components and Inspector values that Unity's scene
 * file would hold. The hub (AF and its managers) is made here; each part of the game adds its own
 * objects in Scene.Shop.cs, Scene.Adventure.cs and Scene.Story.cs. Build ends like a scene load:
 * every Awake, then every OnEnable, then the first frame runs the Starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    public static AF AF;
    public static GameObject UI, Prefabs, Managers;
    public static MyDbpass_Sys Sys;
    public static MyDbpass_User User;
    public static fomula Fomula;
    public static ItemList Item;
    public static MainControl MC;
    public static UI_shop UIs;
    public static StuffDBmanager StuffDB;
    public static EventControl EC;
    public static AudioControl AC;
    public static Achievement Ach;

    static partial void BuildShop();
    static partial void BuildAdventure();
    static partial void BuildStory();
    static partial void LinkShop();
    static partial void LinkAdventure();
    static partial void LinkStory();

    public static void Build()
    {
        Engine.BeginLoad();
        Prefabs = Obj("Prefabs", null);
        Prefabs.SetActive(false);
        Managers = Obj("Managers", null);
        Add<Camera>("Main Camera", null).tag = "MainCamera";
        // AF comes first, so its OnEnable fills the statics before the other OnEnables read them.
        AF = Add<AF>("AF", Managers);
        UI = Obj("UI", null);
        UIs = UI.AddComponent<UI_shop>();
        Sys = Add<MyDbpass_Sys>("MyDbpass_Sys", Managers);
        User = Add<MyDbpass_User>("MyDbpass_User", Managers);
        Fomula = Add<fomula>("fomula", Managers);
        Item = Add<ItemList>("ItemList", Managers);
        MC = Add<MainControl>("MainControl", Managers);
        StuffDB = Add<StuffDBmanager>("StuffDBmanager", Managers);
        EC = Add<EventControl>("EventControl", Managers);
        AC = Add<AudioControl>("AudioControl", Managers);
        Ach = Add<Achievement>("Achievement", UI);
        AF.usingSys = Sys;
        AF.usingUsers = User;
        AF.usingFomula = Fomula;
        AF.usingItemlist = Item;
        AF.MainControl = MC;
        AF.Shop_UI = UIs;
        AF.usingStuffdbmanager = StuffDB;
        AF.eventcontrol = EC;
        AF.usingAC = AC;
        AF.usingach = Ach;
        // The options a first run starts with: sound on, staff talk, save after a reward.
        foreach (string key in new[] { "music", "sfx" }) { if (!PlayerPrefs.HasKey(key)) { PlayerPrefs.SetFloat(key, 1f); } }
        foreach (string key in new[] { "stafftalk", "autosave" }) { if (!PlayerPrefs.HasKey(key)) { PlayerPrefs.SetInt(key, 1); } }
        Sys.DBnameSys = "Sys.db";
        AF.MYDBName = new List<string> { "Save0.db", "Save1.db", "Save2.db" };
        MC.KC = new List<KeyCode> { KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.LeftArrow,
            KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.B, KeyCode.A };
        BuildShop();
        BuildAdventure();
        BuildStory();
        LinkShop();
        LinkAdventure();
        LinkStory();
        // Every button sounds when pressed: a tab with the tab sound, any other with a click.
        List<Button> tabs = UIs.ShopUpgradeUI.GetComponent<ShopUpgradeUI>().tabs;
        foreach (Button b in Engine.Find<Button>())
        {
            ButtonSound sound = b.gameObject.AddComponent<ButtonSound>();
            sound.Tab = b.GetComponent<CraftTabOnclick>() != null || b.GetComponent<SkillTabButton>() != null || tabs.Contains(b);
            OnClick.Wire(b, sound, "Click");
        }
        Engine.EndLoad();
        Engine.Frame(0.05f);
    }

    public static GameObject Obj(string name, GameObject parent, string tag = null)
    {
        GameObject g = new GameObject(name);
        if (parent != null) { g.transform.SetParent(parent.transform); }
        if (tag != null) { g.tag = tag; }
        return g;
    }

    /// <summary>The button on g (added where g has none) calls that method of target when pressed.</summary>
    public static GameObject Press(GameObject g, Component target, string method, params object[] args)
    {
        Button b = g.GetComponent<Button>();
        if (b == null) { b = g.AddComponent<Button>(); }
        OnClick.Wire(b, target, method, args);
        return g;
    }

    public static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static List<T> Many<T>(string name, GameObject parent, int count) where T : Component
    {
        List<T> list = new List<T>();
        for (int i = 0; i < count; i++) { list.Add(Add<T>(name + i, parent)); }
        return list;
    }

    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject g = Obj(name, Prefabs);
        foreach (Type t in components) { g.AddComponent(t); }
        return g;
    }

    /// <summary>
    /// Gives each empty public field of c that holds an engine part (a GameObject, a Text, a
    /// Button ...) a child of that name carrying it; lists and arrays get as many children as the
    /// ("Field", n) pairs in counts say.
    /// </summary>
    public static void Fill(Component c, params object[] counts)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            object value = f.GetValue(c);
            if (IsPart(t))
            {
                if (value == null || (value is UnityEngine.Object o && o == null)) { f.SetValue(c, Part(t, f.Name, c.gameObject)); }
                continue;
            }
            Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (e == null || !IsPart(e) || (value != null && ((ICollection)value).Count > 0)) { continue; }
            int n = 0;
            for (int i = 0; i + 1 < counts.Length; i += 2) { if ((string)counts[i] == f.Name) { n = (int)counts[i + 1]; } }
            IList list = t.IsArray ? (IList)Array.CreateInstance(e, n) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < n; i++)
            {
                object part = Part(e, f.Name + i, c.gameObject);
                if (t.IsArray) { list[i] = part; } else { list.Add(part); }
            }
            f.SetValue(c, list);
        }
    }

    static bool IsPart(Type t)
    {
        return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Component).Assembly
            && !t.IsAbstract && !typeof(Transform).IsAssignableFrom(t));
    }

    static object Part(Type t, string name, GameObject parent)
    {
        GameObject g = Obj(name, parent);
        return t == typeof(GameObject) ? (object)g : g.AddComponent(t);
    }
}
