/*
 * The expedition part of the shop scene: the adventure page (UI_advanture) with one lane per shop
 * slot, the run's prefabs and sprites in ItemList (enemies, rocks, trees, chests, food, background
 * tiles, effects, numbers, status icons, sounds) and the horse station that ShopItemGenerator
 * builds as Items[4].
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>
    /// The adventure page component, set by BuildAdventure; it stays null until that runs.
    /// </summary>
    public static UI_advanture UA;

    static partial void BuildAdventure()
    {
        UA = Add<UI_advanture>("Adv_UI", UI);
        // Every per-lane array has four entries, and index i of each belongs to lane i built in
        // the loop below.
        UA.AdvantureBase = new GameObject[4]; UA.Advanture = new GameObject[4]; UA.BGsLocator = new GameObject[4];
        UA.ItemLocator = new GameObject[4]; UA.WinsLight = new GameObject[4]; UA.LoseLight = new GameObject[4];
        UA.HPbar0 = new GameObject[4]; UA.HPbar1 = new GameObject[4];
        UA.Info = new Text[4]; UA.Mission_text = new Text[4]; UA.Button_text = new Text[4];
        UA.win = new bool[4]; UA.actAvailable = new bool[4]; UA.AutoEnd = new bool[4];
        // AutoCode starts at -1 for every lane, while boss keeps 0 and the three bool arrays keep
        // false, their default values.
        UA.boss = new int[4]; UA.AutoCode = new int[] { -1, -1, -1, -1 }; UA.ACs = new AdvantureControl[4];
        for (int i = 0; i < 4; i++)
        {
            // Lane i lies far from the shop, 400 units below the one before.
            GameObject lane = Obj("Advanture" + i, UA.gameObject);
            lane.transform.position = new Vector3(2000, -400 * i, 0);
            UA.Advanture[i] = lane;
            UA.AdvantureBase[i] = Obj("AdvantureBase", lane);
            UA.BGsLocator[i] = Obj("BGsLocator", UA.AdvantureBase[i]);
            UA.ItemLocator[i] = Obj("ItemLocator", lane);
            // Worked numbers: lane 3 sits at (2000, -1200, 0), and each lane's ItemLocator sits
            // 200 to the left of and 120 above that lane's origin.
            UA.ItemLocator[i].transform.localPosition = new Vector3(-200, 120, 0);
            UA.WinsLight[i] = Obj("WinsLight", lane);
            UA.LoseLight[i] = Obj("LoseLight", lane);
            // The stored HP bar is the SpriteRenderer's object inside its frame; it is the frame,
            // the bar's parent, that the loop hides below.
            UA.HPbar0[i] = Add<SpriteRenderer>("HPbar0", Obj("HPframe0", lane)).gameObject;
            UA.HPbar1[i] = Add<SpriteRenderer>("HPbar1", Obj("HPframe1", lane)).gameObject;
            GameObject canvas = Obj("Canvas", lane);
            UA.Info[i] = Add<Text>("Info", canvas);
            UA.Mission_text[i] = Add<Text>("Mission_text", canvas);
            UA.Mission_text[i].gameObject.AddComponent<Outline>();
            UA.Mission_text[i].gameObject.AddComponent<MissionFianal>();
            // Each lane's button is pressed with its lane index as argument, and the Text named
            // Text inside it is kept as that lane's Button_text.
            UA.Button_text[i] = Add<Text>("Text", Press(Obj("Button", canvas), UA, "ButtonClicked", i));
            // Hiding the lane object makes all its children inactive in the hierarchy, so Commands
            // leaves every Text of a hidden lane out of its output until the lane is shown.
            foreach (GameObject g in new[] { UA.WinsLight[i], UA.LoseLight[i], UA.HPbar0[i].transform.parent.gameObject,
                UA.HPbar1[i].transform.parent.gameObject, UA.Mission_text[i].gameObject, lane }) { g.SetActive(false); }
        }
        UIs.Adv_UI = UA.gameObject;
        // A single page switch, pressed with no argument, serves all four lanes.
        Press(Obj("SwitchPage", UA.gameObject), UA, "SwitchPage");

        Item.Damage = Prefab("Damage", typeof(Text), typeof(Outline), typeof(Self_moveLerp));
        Item.Hit = Prefab("Hit");
        Item.Miss = Prefab("Miss", typeof(Self_moveLerp));
        Item.Shock = Prefab("Shock", typeof(AudioSource));
        Item.Status_prefab = Prefab("Status", typeof(SpriteRenderer), typeof(Self_SizeUpFade), typeof(Self_showstatus));
        Item.Status_prefab.GetComponent<Self_showstatus>().StatusSprites = Sprites(35);
        Item.Food_prefab = Prefab("Food", typeof(SpriteRenderer), typeof(FoodID), typeof(Self_shaking));
        Item.Food_prefab.tag = "food";
        Item.Food = Sprites(12);
        // Enemy prefab n stands for enemy n; 79 is the boss 178.
        Item.Enemy_prefab = new List<GameObject>();
        // Prefabs 77, 78 and 79 are the three marked BigBoss; each enemy gets three blank
        // animation sprites and a RegulatSpeed of 0.2.
        for (int i = 0; i < 80; i++)
        {
            GameObject e = Prefab("Enemy" + i, typeof(SpriteRenderer), typeof(EnemyAnimator), typeof(Self_shaking));
            e.tag = "enemy";
            EnemyAnimator ea = e.GetComponent<EnemyAnimator>();
            ea.EnemyID = i == 79 ? 178 : i;
            ea.BigBoss = i >= 77;
            ea.Sprites = Sprites(3);
            ea.RegulatSpeed = 0.2f;
            Item.Enemy_prefab.Add(e);
        }
        Item.Mine = new List<GameObject>();
        Item.Tree = new List<GameObject>();
        // Eight passes over two kinds give sixteen prefabs named mine0, tree0, mine1 and so on;
        // each kind's list gets eight, and each tag equals its kind.
        for (int i = 0; i < 8; i++)
        {
            foreach (string kind in new[] { "mine", "tree" })
            {
                GameObject g = Prefab(kind + i, typeof(SpriteRenderer), typeof(MineAndTree), typeof(Self_shaking));
                g.tag = kind;
                g.GetComponent<MineAndTree>().Sprites = Sprites(4);
                (kind == "mine" ? Item.Mine : Item.Tree).Add(g);
            }
        }
        Item.Chest = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            GameObject c = Prefab("chest" + i, typeof(SpriteRenderer), typeof(Chest_Adv), typeof(Self_shaking));
            c.tag = "chest";
            c.GetComponent<Chest_Adv>().Opened = new Sprite();
            Item.Chest.Add(c);
        }
        Item.BGs = new List<GameObject>();
        // 51 background prefabs, each with two blank sprites and an Interval of 1.
        for (int i = 0; i < 51; i++)
        {
            GameObject bg = Prefab("BG" + i, typeof(SpriteRenderer), typeof(BGself_change));
            bg.GetComponent<BGself_change>().Sprites = Sprites(2);
            bg.GetComponent<BGself_change>().Interval = 1;
            Item.BGs.Add(bg);
        }
        Item.ParticalAdvantureBG = new List<GameObject>();
        for (int i = 0; i < 8; i++) { Item.ParticalAdvantureBG.Add(Prefab("ParticalBG" + i, typeof(SpriteRenderer), typeof(BG_light))); }
        Item.Partical_Advanture = new List<GameObject>();
        for (int i = 0; i < 68; i++) { Item.Partical_Advanture.Add(Prefab("Partical" + i)); }
        Item.AudioAdvanture = new List<GameObject>();
        for (int i = 0; i < 6; i++) { Item.AudioAdvanture.Add(Prefab("AudioAdvanture" + i, typeof(AudioSource))); }
        // Enemys holds one blank sprite per enemy prefab, 80 in all.
        Item.Enemys = Sprites(80);
        Item.Skills = Sprites(600);
    }

    static partial void LinkAdventure()
    {
        // The horse prefab is a station and the expedition control at once, tagged hay and
        // clickable through the same 40 by 40 box as the shop stations.
        GameObject horse = Prefab("horse", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(CraftControl), typeof(AdvantureControl));
        horse.tag = "hay";
        horse.GetComponent<BoxCollider2D>().size = new Vector2(40, 40);
        CraftControl cc = horse.GetComponent<CraftControl>();
        // ItemCode 4 matches the horse's index in gen.Items, set at the end of this method.
        cc.ItemCode = 4;
        // LP builds the worker's standing point the same way as for the shop's stations.
        cc.LP = LP(horse);
        cc.bar = Obj("bar", horse);
        cc.bar1 = Obj("bar1", horse);
        cc.bar1_rate = Add<SpriteRenderer>("bar1_rate", cc.bar1).gameObject;
        cc.AdvSuccess = Obj("AdvSuccess", horse);
        cc.AdvFailed = Obj("AdvFailed", horse);
        // Both progress bars and the success and failure marks start hidden.
        foreach (GameObject g in new[] { cc.bar, cc.bar1, cc.AdvSuccess, cc.AdvFailed }) { g.SetActive(false); }
        AdvantureControl ac = horse.GetComponent<AdvantureControl>();
        ac.Item_prefab = Prefab("Item", typeof(SpriteRenderer), typeof(Self_localLerp));
        ac.StuffPosition_origin = new Vector3(-40, 0, 0);
        ac.StuffPosition_normal = new Vector3(40, 0, 0);
        // Slot k lies 64 units after slot k-1; the hero meets the object in slot 2.
        ac.ItemLocations = new List<Vector3>();
        // Worked: k = 0 gives x = -48, k = 2 gives 80, k = 11 gives 656, all on y = 0.
        for (int k = 0; k < 12; k++) { ac.ItemLocations.Add(new Vector3(80 + 64 * (k - 2), 0, 0)); }
        // This reads what BuildShop sets up, so BuildShop must have run first: the generator
        // object, its six-entry Items list and its Stuffs list. Every entry of Stuffs is the one
        // staff prefab, so the Self_shaking added through Stuffs[0] reaches all 60 entries.
        ShopItemGenerator gen = UIs.ShopItemGenerator.GetComponent<ShopItemGenerator>();
        // Fills the null slot that BuildShop leaves at index 4.
        gen.Items[4] = horse;
        // The hero shakes when a blow misses or lands.
        gen.Stuffs[0].AddComponent<Self_shaking>();
    }
}
