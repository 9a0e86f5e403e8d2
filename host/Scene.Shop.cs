/*
 * The shop's part of the scene: UI_shop's panels (craft panel, storage with the result panel,
 * staff detail, station upgrade, the shop window with its purchase, boss-skill and decoration
 * lists, the speed picker), its texts and buttons, the station, chest and staff prefabs that
 * ShopItemGenerator places on a 4 x 6 grid of slots, and the shop's entries of ItemList.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static partial void BuildShop()
    {
        // u is UIs under a shorter name; every panel below is built under UI and stored on it.
        UI_shop u = UIs;
        // ShopItems fills ItemList's shop entries before any panel is built.
        ShopItems();
        u.money = Add<Text>("money", UI);
        u.Info = Add<Text>("Info", UI);
        u.Save = Obj("Save", UI);
        u.Shop_new = Obj("Shop_new", UI);
        u.Stuff_new = Obj("Stuff_new", UI);
        u.Book_new = Obj("Book_new", UI);
        u.button_move = Press(Obj("button_move", UI), u, "MoveStuff");
        // 26 shop item buttons, kept as their game objects rather than as Buttons.
        u.ShopItemButtons = Many<Button>("ShopItemButton", Obj("ShopItemButtons", UI), 26).Select(b => b.gameObject).ToList();
        u.Tutorials = Enumerable.Range(0, 8).Select(i => Obj("Tutorial" + i, UI)).ToList();
        u.lines = new List<GameObject>();
        // The save marker, the three new-markers and all eight tutorials start hidden.
        foreach (GameObject g in new[] { u.Save, u.Shop_new, u.Stuff_new, u.Book_new }.Concat(u.Tutorials)) { g.SetActive(false); }

        // Each of the six panel builders hides its panel before returning it, so the shop opens
        // with none of them shown.
        u.Craft_UI = CraftPanel();
        u.Gear_result = ResultPanel();
        u.Storage = StoragePanel();
        // This link can only be made here, after both the result panel and the storage panel
        // exist; it hands the result panel's CraftResult the storage list's DisplayStorage.
        u.Gear_result.GetComponentInChildren<CraftResult>().DS = u.Storage.GetComponentInChildren<DisplayStorage>();
        u.Stuff_detail = StuffDetailPanel();
        u.ShopItemUpgrade = UpgradePanel();
        u.ShopUpgradeUI = ShopWindow();
        TimeControl speed = Add<TimeControl>("TimeControl", UI);
        // Three speed buttons, Speed0 to Speed2, each pressed with its own index for SetSpeed; the
        // list holds what Press returns for each.
        speed.sprites = Enumerable.Range(0, 3).Select(i => Press(Add<SpriteOutline>("Speed" + i, speed.gameObject).gameObject, speed, "SetSpeed", i)).ToList();
        speed.gameObject.SetActive(false);

        ShopItemGenerator gen = Add<ShopItemGenerator>("ShopItemGenerator", UI);
        u.ShopItemGenerator = gen.gameObject;
        gen.Locators = new List<GameObject>();
        // Locators are added row by row, so locator (i, j) has index i*6 + j. Worked: Locator0_0
        // stands at (120, 420) and Locator3_5 at (570, 90), so columns are 90 apart and rows 110.
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                GameObject l = Obj("Locator" + i + "_" + j, gen.gameObject);
                l.transform.position = new Vector3(120 + 90 * j, 420 - 110 * i, 0);
                gen.Locators.Add(l);
            }
        }
        // Items by index: 0 furnace, 1 forge, 2 handwork, 3 magic, 4 left null for LinkAdventure
        // to fill with the horse, 5 the chest.
        gen.Items = new List<GameObject> { StationPrefab("furnace"), StationPrefab("forge"), StationPrefab("handwork"), StationPrefab("magic"), null, ChestPrefab() };
        GameObject staff = StaffPrefab();
        // Sixty references to one staff prefab, not sixty prefabs, so a change made through any
        // entry is a change to all of them.
        gen.Stuffs = Enumerable.Repeat(staff, 60).ToList();
    }

    /// <summary>ItemList: blank sprites by id, and the shop's prefabs.</summary>
    static void ShopItems()
    {
        // Every id list holds distinct blank sprites, and its count is the number of valid ids,
        // 1130 for GearList.
        Item.GearList = Sprites(1130);
        Item.Character = Sprites(200);
        Item.GearCode = Sprites(14);
        Item.Raise = Sprites(4);
        Item.sprite_unknow = new Sprite();
        Item.spriteMoney = new Sprite();
        // Seven particle, five sound and four pet prefabs, numbered from 0 in their names.
        Item.Partical_Shop = Enumerable.Range(0, 7).Select(i => Prefab("Partical_Shop" + i, typeof(SpriteRenderer))).ToList();
        Item.AudioShop = Enumerable.Range(0, 5).Select(i => Prefab("AudioShop" + i, typeof(AudioSource))).ToList();
        Item.Pets_prefab = Enumerable.Range(0, 4).Select(i => Prefab("Pet" + i, typeof(SpriteRenderer))).ToList();
    }

    static List<Sprite> Sprites(int n)
    {
        // A fresh list of n new blank sprites; n = 0 gives an empty list.
        return Enumerable.Range(0, n).Select(i => new Sprite()).ToList();
    }

    /// <summary>A Text inside its own parent object: a Button when the code reads the parent's Button or size.</summary>
    static Text ShopText(string name, GameObject parent, bool button = false)
    {
        // Worked: ShopText("Skill", x, true) makes a Button named SkillButton under x with a Text
        // named Skill inside it, and ShopText("Grow", x) makes GrowRow with Grow inside; callers
        // reach the Button through the Text's transform.parent.
        GameObject row = button ? Add<Button>(name + "Button", parent).gameObject : Obj(name + "Row", parent);
        return Add<Text>(name, row);
    }

    static List<Text> ShopTexts(string name, GameObject parent, int n, bool button = false)
    {
        // Names run name0 to name(n-1), each in its own row or button.
        return Enumerable.Range(0, n).Select(i => ShopText(name + i, parent, button)).ToList();
    }

    static GameObject CraftPanel()
    {
        GameObject panel = Obj("Craft_UI", UI);
        CraftUIControl c = panel.AddComponent<CraftUIControl>();
        // The craft and adventure groups are held by CraftUIControl; the three detail groups are
        // stored on UIs instead.
        GameObject craft = Obj("CraftUIthings", panel), adv = Obj("AdvantureUIthings", panel);
        GameObject stuff = Obj("Craft_stuff", panel), gear = Obj("Craft_gear", panel), advDetail = Obj("Craft_Advanture", panel);
        UIs.Craft_stuff = stuff;
        UIs.Craft_gear = gear;
        UIs.Craft_Advanture = advDetail;
        c.CraftUIthings = craft;
        c.AdvantureUIthings = adv;
        c.UpgradeButton = ShopText("UpgradeButton", panel, true);
        // The press goes on the button row that ShopText made, not on the Text itself; the same
        // pattern recurs for the ShopText buttons below.
        Press(c.UpgradeButton.transform.parent.gameObject, c, "ShowShopItemUpgradeUI");
        Press(Obj("close", panel), c, "close");
        // Nine frames each hold an outlined CraftingGear sprite; only frames 1 to 8 get a click
        // handler with MyID equal to their index and a Button, and frame 0 gets neither.
        c.CraftingFrame = Enumerable.Range(0, 9).Select(i => Obj("CraftingFrame" + i, craft)).ToList();
        c.CraftingGear = c.CraftingFrame.Select(f => Add<SpriteRenderer>("CraftingGear", f)).ToList();
        foreach (SpriteRenderer s in c.CraftingGear) { s.gameObject.AddComponent<SpriteOutline>(); }
        for (int i = 1; i < 9; i++) { c.CraftingFrame[i].AddComponent<CraftingGearOnclick>().MyID = i; c.CraftingFrame[i].AddComponent<Button>(); }
        c.CraftTab = Many<Button>("CraftTab", craft, 11).Select(b => b.gameObject).ToList();
        c.CraftTab_sprite = c.CraftTab.Select(t => Add<SpriteRenderer>("Sprite", t)).ToList();
        // Tab i's CraftTabOnclick carries Order i, from 0 to 10.
        for (int i = 0; i < 11; i++) { c.CraftTab[i].AddComponent<CraftTabOnclick>().Order = i; }
        c.AvailableGearDisplay = Add<DisplayAvailableGear>("AvailableGearDisplay", craft);
        // Each of the 24 gear images gets an Auto child and is pressed with Click and its own
        // index.
        c.AvailableGearDisplay.Gears = Many<Image>("Gear", c.AvailableGearDisplay.gameObject, 24);
        c.AvailableGearDisplay.Autos = c.AvailableGearDisplay.Gears.Select(g => Obj("Auto", g.gameObject)).ToList();
        for (int i = 0; i < 24; i++) { Press(c.AvailableGearDisplay.Gears[i].gameObject, c.AvailableGearDisplay, "Click", i); }
        c.waitingBar = Obj("waitingBar", craft);
        c.Bar = Add<Image>("Bar", c.waitingBar);

        c.GearName = Add<Text>("GearName", craft);
        c.StuffName = Add<Text>("StuffName", stuff);
        c.Cost = Add<Text>("Cost", stuff);
        c.StuffExplain = Add<Text>("StuffExplain", stuff);
        c.StuffDetail = ShopText("StuffDetail", stuff, true);
        Press(c.StuffDetail.transform.parent.gameObject, c, "Button_StuffDetail");
        c.Attribute = Many<Text>("Attribute", stuff, 5);
        // Six sign objects, each pressed with ShowSignTutor and its index 0 to 5.
        c.Signs = Enumerable.Range(0, 6).Select(i => Press(Obj("Sign" + i, stuff), c, "ShowSignTutor", i)).ToList();
        c.GearSprite = Add<SpriteRenderer>("GearSprite", gear);
        c.SkillImage = Add<Image>("SkillImage", gear);
        Press(c.SkillImage.gameObject, c, "ShowSkillInfo");
        // Of the seven gear info texts, only 2 and 3 sit inside their own row object; the rest lie
        // directly under the gear group.
        c.GearInfo = Enumerable.Range(0, 7).Select(i => i == 2 || i == 3 ? ShopText("GearInfo" + i, gear) : Add<Text>("GearInfo" + i, gear)).ToList();
        // Three material slots: Material i is pressed with DisplayMaterialResource i and holds the
        // MaterialDis sprite, and its Name and Need texts are added beside that sprite on the same
        // slot object.
        c.MaterialDis = Enumerable.Range(0, 3).Select(i => Add<SpriteRenderer>("MaterialDis", Press(Obj("Material" + i, gear), c, "DisplayMaterialResource", i))).ToList();
        c.Material = c.MaterialDis.Select(m => Add<Text>("Name", m.transform.parent.gameObject)).ToList();
        c.MaterialNeed = c.MaterialDis.Select(m => Add<Text>("Need", m.transform.parent.gameObject)).ToList();
        // The craft and auto buttons each get a child Text named Text.
        c.CraftButton = Press(Obj("CraftButton", gear), c, "PutThingIntoCraftList");
        Add<Text>("Text", c.CraftButton);
        c.AutoButton = Press(Obj("AutoButton", gear), c, "SetAuto");
        Add<Text>("Text", c.AutoButton);
        Element e = Add<Element>("element", gear);
        c.element = e.gameObject;
        e.Elements = Many<Button>("Element", e.gameObject, 6);
        // OnClick.Wire stores target e, the method name and the index as the text "0" to "5";
        // Commands compares a typed call's joined arguments with that text to pick which of the
        // six buttons is pressed, and refuses the call while no matching button is shown and
        // interactable.
        for (int i = 0; i < 6; i++) { OnClick.Wire(e.Elements[i], e, "DisplayElementAndMaterial", i); }
        // The element's own material slots use Images, where the gear group uses SpriteRenderers.
        e.MaterialDis = Enumerable.Range(0, 3).Select(i => Add<Image>("MaterialDis", Obj("Material" + i, e.gameObject))).ToList();
        e.Material = e.MaterialDis.Select(m => Add<Text>("Name", m.transform.parent.gameObject)).ToList();

        c.Advanture_enemy = Enumerable.Range(0, 7).Select(i => Add<Image>("Image", Obj("Enemy" + i, advDetail))).ToList();
        c.Advanture_material = Enumerable.Range(0, 14).Select(i => Add<Image>("Image", Obj("Material" + i, advDetail))).ToList();
        // Enemy slots are told apart from material slots by ID.enemy being true; every slot of
        // both kinds also gets a Button on the same object.
        foreach (Image i in c.Advanture_enemy) { i.transform.parent.gameObject.AddComponent<ID>().enemy = true; }
        foreach (Image i in c.Advanture_material) { i.transform.parent.gameObject.AddComponent<ID>(); }
        foreach (Image i in c.Advanture_enemy.Concat(c.Advanture_material)) { i.transform.parent.gameObject.AddComponent<Button>(); }
        // Texts 0, 1 and 5 lie in the adventure group and 2 in the detail group; 3 and 4 sit
        // inside their own buttons there, which the next lines press.
        c.Advanture_text = new List<Text> { Add<Text>("Advanture_text0", adv), Add<Text>("Advanture_text1", adv), Add<Text>("Advanture_text2", advDetail),
            ShopText("Advanture_text3", advDetail, true), ShopText("Advanture_text4", advDetail, true), Add<Text>("Advanture_text5", adv) };
        Press(c.Advanture_text[3].transform.parent.gameObject, c, "ChangeAdvantureLevel");
        // The go button, and beside it the auto button while auto runs are on.
        c.AdvButton0 = Press(c.Advanture_text[4].transform.parent.gameObject, c, "GotoAdvanture");
        // AdvButton1 is a separate object in the detail group, pressed for GotoAdvantureAuto.
        c.AdvButton1 = Press(Obj("AdvButton1", advDetail), c, "GotoAdvantureAuto");
        c.NewAvailebleAdvanture = Obj("NewAvailebleAdvanture", advDetail);
        c.AdvantureAssistItems = new List<GameObject>();
        // The places 0-7 to pick from, and the assist item with its take-off button.
        c.Advanture_display = Enumerable.Range(0, 9).Select(i => Add<Image>("Advanture_display" + i, adv)).ToList();
        // Places 0 to 7 are pressed with Button_AdvantureDetail and their index; the ninth image,
        // index 8, is the assist item slot.
        for (int i = 0; i < 8; i++) { Press(c.Advanture_display[i].gameObject, c, "Button_AdvantureDetail", i); }
        Press(c.Advanture_display[8].gameObject, c, "ButtonAdvantureAssistItem");
        // Taking the assist item off has its own button, pressed with no argument.
        Press(Obj("AssistItemTakeOff", adv), c, "ButtonAdvantureAssistItemTakeOff");
        Fill(c);
        panel.SetActive(false);
        return panel;
    }

    static GameObject ResultPanel()
    {
        GameObject panel = Obj("Gear_result", UI);
        Add<Image>("Background", panel);
        CraftResult r = Add<CraftResult>("CraftResult", panel);
        // The result sprite is outlined; the title and growth texts sit in plain rows, while
        // Skill, Button and Button1 sit in buttons that are pressed below.
        r.Display = Add<SpriteRenderer>("Display", r.gameObject);
        r.Display.gameObject.AddComponent<SpriteOutline>();
        r.titleText = ShopText("titleText", r.gameObject);
        r.Grow = ShopText("Grow", r.gameObject);
        r.Skill = ShopText("Skill", r.gameObject, true);
        r.Button = ShopText("Button", r.gameObject, true);
        r.Button1 = ShopText("Button1", r.gameObject, true);
        Press(r.Skill.transform.parent.gameObject, r, "ShowSkillInfo");
        Press(r.Button.transform.parent.gameObject, r, "ButtonClicked");
        Press(r.Button1.transform.parent.gameObject, r, "SecondButtonClicked");
        Press(Obj("Close", r.gameObject), r, "Close");
        Fill(r);
        panel.SetActive(false);
        return panel;
    }

    static GameObject StoragePanel()
    {
        GameObject panel = Obj("Storage", UI);
        DisplayStorage d = Add<DisplayStorage>("List", panel);
        // The list's size is set here, and the Scrollbar lies beside the list under the panel, not
        // under the list. Commands finds a list's bar by reading a field named Scrollbar through
        // reflection and casting it to GameObject, so that field must keep holding a GameObject.
        d.GetComponent<RectTransform>().sizeDelta = new Vector2(304, 38);
        d.Scrollbar = Add<Scrollbar>("Scrollbar", panel).gameObject;
        d.Sprite_null = new Sprite();
        d.Buttons = new List<GameObject>();
        // The storage cell is a prefab, not a scene object: its Image doubles as MyImage, its
        // Child sprite is outlined, and its Auto and Highlight marks start hidden.
        GameObject cell = Prefab("StorageButton", typeof(Button), typeof(Image), typeof(DisplayingGearButton));
        DisplayingGearButton b = cell.GetComponent<DisplayingGearButton>();
        b.MyImage = cell.GetComponent<Image>();
        b.Child = Add<SpriteRenderer>("Child", cell).gameObject;
        b.Child.AddComponent<SpriteOutline>();
        b.Auto = Obj("Auto", cell);
        b.Highlight = Obj("Highlight", cell);
        b.Auto.SetActive(false);
        b.Highlight.SetActive(false);
        d.prefab = cell;
        // The sort button is a prefab too, with a Button and a Sort component.
        d.SortButton = Prefab("SortButton", typeof(Button), typeof(Sort));
        panel.SetActive(false);
        return panel;
    }

    static GameObject StuffDetailPanel()
    {
        GameObject panel = Obj("Stuff_detail", UI);
        UI_StuffDetail d = panel.AddComponent<UI_StuffDetail>();
        d.Inputf = Add<InputField>("Inputf", panel);
        // The Placeholder Text sits inside the input field.
        Add<Text>("Placeholder", d.Inputf.gameObject);
        // Wired with no arguments, the OnClick holds an empty args string, which its Invoke splits
        // into zero arguments; so after Commands' type command sets the text, ChangeName is called
        // with none.
        OnClick.Wire(d.Inputf, d, "ChangeName");
        // Four buttons, each object named after the method it is pressed with and pressed with no
        // argument.
        foreach (string method in new[] { "Close", "NextStuff", "LastStuff", "SignClicked" }) { Press(Obj(method, panel), d, method); }
        d.button_text = ShopText("button_text", panel, true);
        Press(d.button_text.transform.parent.gameObject, d, "ElementDetailDisplay");
        // The element table stands in place of the gear; a skill slot holds its button, image and name.
        d.ElementDetail = Obj("ElementDetail", panel);
        // Fourteen element texts and fourteen values, paired by index.
        d.ElementText = Many<Text>("ElementText", d.ElementDetail, 14);
        d.ElementValue = Many<Text>("ElementValue", d.ElementDetail, 14);
        d.Skills = Enumerable.Range(0, 5).Select(i => Obj("Skills" + i, panel)).ToList();
        d.SkillImage = d.Skills.Select(s => Add<Image>("SkillImage", s)).ToList();
        d.SkillText = d.Skills.Select(s => Add<Text>("SkillText", s)).ToList();
        d.EquipImage = Many<SpriteRenderer>("EquipImage", panel, 5);
        foreach (SpriteRenderer s in d.EquipImage) { s.gameObject.AddComponent<SpriteOutline>(); }
        d.GearButtons = Many<Button>("GearButton", panel, 5);
        d.SkillButtons = d.Skills.Select(s => Add<Button>("SkillButton", s)).ToList();
        // Gear button i carries code i and skill button i carries SkillPosition i, for i from 0 to
        // 4.
        for (int i = 0; i < 5; i++)
        {
            d.GearButtons[i].gameObject.AddComponent<SwitchGearButton>().code = i;
            d.SkillButtons[i].gameObject.AddComponent<SwitchSkillButton>().SkillPosition = i;
        }
        d.GearSigns = Sprites(5);
        d.SkillSigns = Sprites(5);
        Fill(d, "attribute", 8, "attribute_added", 6, "attribute_exp", 6, "EquipText", 5);
        string[] names = { "HP", "STR", "DEX", "INT", "VIT", "LUK" };
        // attribute entries 2 to 7 are renamed HP, STR, DEX, INT, VIT and LUK, and attribute_added
        // 0 to 5 get the same names with a plus; Commands prints texts by their object path, so
        // these names are what it shows. attribute 0 and 1 keep their names.
        for (int i = 0; i < 6; i++) { d.attribute[i + 2].name = names[i]; d.attribute_added[i].name = names[i] + "+"; }
        panel.SetActive(false);
        return panel;
    }

    static GameObject UpgradePanel()
    {
        GameObject panel = Obj("ShopItemUpgrade", UI);
        ShopItemUpgrade s = panel.AddComponent<ShopItemUpgrade>();
        // Three upgrade groups with six Texts and four Images each, flattened: group g's texts are
        // Texts[6g] to Texts[6g+5] and its images are Images[4g] to Images[4g+3].
        s.Upgrades = Enumerable.Range(0, 3).Select(i => Obj("Upgrade" + i, panel)).ToList();
        s.Sprites = s.Upgrades.Select(g => Add<SpriteRenderer>("Sprite", g)).ToList();
        s.Texts = s.Upgrades.SelectMany(g => Many<Text>("Text", g, 6)).ToList();
        s.Images = s.Upgrades.SelectMany(g => Many<Image>("Image", g, 4)).ToList();
        s.Buttons = s.Upgrades.Select(g => Add<Button>("Button", g)).ToList();
        // Button i carries upgrade level i + 1, so the levels run from 1 to 3.
        for (int i = 0; i < 3; i++) { s.Buttons[i].gameObject.AddComponent<ShopItemUpgrade_button>().level = i + 1; }
        Press(Obj("Close", panel), s, "Close");
        panel.SetActive(false);
        return panel;
    }

    /// <summary>The shop window: its tabs open the purchase, boss-skill and decoration lists.</summary>
    static GameObject ShopWindow()
    {
        GameObject panel = Obj("ShopUpgradeUI", UI);
        ShopUpgradeUI s = panel.AddComponent<ShopUpgradeUI>();
        s.tabs = Many<Button>("Tab", panel, 3);
        // Tab i is wired to SetTab with argument i, from 0 to 2.
        for (int i = 0; i < 3; i++) { OnClick.Wire(s.tabs[i], s, "SetTab", i); }
        Press(Obj("close", panel), s, "close");
        Shop_item_purchase p = Add<Shop_item_purchase>("Shop_item_purchase", panel);
        p.Descriptions = Many<Text>("Description", p.gameObject, 9);
        p.Buttons = Many<Button>("Buy", p.gameObject, 9);
        p.Prices = p.Buttons.Select(t => Add<Text>("Price", t.gameObject)).ToList();
        // Purchase button i is wired with argument i, and each button carries its own Price text.
        for (int i = 0; i < 9; i++) { OnClick.Wire(p.Buttons[i], p, "Purchase", i); }
        p.Displays = Many<Image>("Display", p.gameObject, 4);
        p.Scrollbar = Add<Scrollbar>("Scrollbar", panel).gameObject;
        // Each list's height allows 80 per row: 9 rows give 720 here, and below, 7 rows give 560
        // and 6 rows give 480.
        p.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 9 * 80);
        Shop_Boss_skills b = Add<Shop_Boss_skills>("Shop_Boss_skills", panel);
        b.Skill_name = Many<Text>("Skill_name", b.gameObject, 7);
        b.Skill_detail = Many<Text>("Skill_detail", b.gameObject, 7);
        b.Price = ShopTexts("Price", b.gameObject, 7, true);
        // Row i buys card[i]: row 0 buys card 4, rows 1 to 4 buy cards 0 to 3, and rows 5 and 6
        // buy 5 and 6. A typed Purchase 0 therefore matches row 1's button, not row 0's.
        int[] card = { 4, 0, 1, 2, 3, 5, 6 };
        for (int i = 0; i < 7; i++) { OnClick.Wire(b.Price[i].transform.parent.GetComponent<Button>(), b, "Purchase", card[i]); }
        b.Scrollbar = Add<Scrollbar>("Scrollbar", panel).gameObject;
        b.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 7 * 80);
        Shop_decoration d = Add<Shop_decoration>("Shop_decoration", panel);
        d.Scrollbar = Add<Scrollbar>("Scrollbar", panel).gameObject;
        d.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 6 * 80);
        // Frames are listed as purchase, boss skills, decoration; the panel and all three frames
        // start hidden.
        s.Frames = new List<GameObject> { p.gameObject, b.gameObject, d.gameObject };
        foreach (GameObject f in s.Frames) { f.SetActive(false); }
        panel.SetActive(false);
        return panel;
    }

    /// <summary>A work station: clicked through its box, workers dropped on its LP point.</summary>
    static GameObject StationPrefab(string name)
    {
        // Every station is tagged CraftItem and is clickable through a 40 by 40 box.
        GameObject g = Prefab(name, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(CraftControl));
        g.tag = "CraftItem";
        g.GetComponent<BoxCollider2D>().size = new Vector2(40, 40);
        CraftControl c = g.GetComponent<CraftControl>();
        c.LP = LP(g);
        // Only the magic station gets a MagicAnimator; the other three get a CraftTableAnimator
        // with blank saw and bottle sprites.
        if (name == "magic")
        {
            MagicAnimator m = g.AddComponent<MagicAnimator>();
            Fill(m);
            m.Crystal.AddComponent<Self_randommove>();
            m.Gear.AddComponent<SpriteRenderer>();
            m.Gear.AddComponent<SpriteOutline>();
            m.Gear.AddComponent<Self_randommove>();
            m.RotateCenter = Obj("RotateCenter", g).transform;
            m.MagicDefult = Obj("MagicDefult", g).transform;
            // Both particle objects and the gear start hidden.
            foreach (GameObject p in new[] { m.Partical0, m.Partical1, m.Gear }) { p.SetActive(false); }
        }
        else
        {
            CraftTableAnimator a = g.AddComponent<CraftTableAnimator>();
            a.Saw_prefab = new Sprite();
            a.Bottle_prefab = new Sprite();
            Fill(a);
            // The box and bottle resize components start disabled.
            a.Box.AddComponent<Self_resize>().enabled = false;
            a.Bottle.AddComponent<Self_resize>().enabled = false;
        }
        return g;
    }

    /// <summary>
    /// The point a worker stands on, in front of the station (nearer the camera), so a press on the
    /// worker picks the worker; its box takes drops while a worker is dragged.
    /// </summary>
    static GameObject LP(GameObject station)
    {
        GameObject lp = Obj("LP", station, "LP");
        lp.transform.localPosition = new Vector3(0, 0, -1);
        BoxCollider2D box = lp.AddComponent<BoxCollider2D>();
        // The box is 30 by 30, smaller than a station's 40 by 40, and starts disabled; the four
        // stations and the horse all get their point from this builder.
        box.size = new Vector2(30, 30);
        box.enabled = false;
        return lp;
    }

    static GameObject ChestPrefab()
    {
        // The chest is tagged Chest and clicked through its 40 by 40 box; its Full marker carries
        // a Text reading Full and starts hidden.
        GameObject g = Prefab("chest", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(ChestOnclick));
        g.tag = "Chest";
        g.GetComponent<BoxCollider2D>().size = new Vector2(40, 40);
        g.GetComponent<ChestOnclick>().Full = Obj("Full", g);
        Add<Text>("Text", g.GetComponent<ChestOnclick>().Full).text = "Full";
        g.GetComponent<ChestOnclick>().Full.SetActive(false);
        return g;
    }

    /// <summary>A worker: dragged by its box, animated with blank frames, hands holding tools.</summary>
    static GameObject StaffPrefab()
    {
        GameObject g = Prefab("Staff", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(StuffDrag), typeof(CharacterAnimator),
            typeof(CharacterSpeak), typeof(SpriteOutline));
        // The worker's box is 16 by 24, smaller than a station's.
        g.GetComponent<BoxCollider2D>().size = new Vector2(16, 24);
        CharacterAnimator a = g.GetComponent<CharacterAnimator>();
        a.SR = g.GetComponent<SpriteRenderer>();
        a.RegulatSpeed = 0.2f;
        // Every public List<Sprite> field of CharacterAnimator is found by reflection and given
        // its own three blank sprites, so no field of that type needs a line of its own here.
        foreach (System.Reflection.FieldInfo f in typeof(CharacterAnimator).GetFields().Where(f => f.FieldType == typeof(List<Sprite>)))
        {
            f.SetValue(a, Sprites(3));
        }
        // Four hands, each with a Weaponwave and an outlined Weapon sprite, all hidden at first.
        GameObject[] hands = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            hands[i] = Obj("Hand" + i, g);
            hands[i].AddComponent<Weaponwave>();
            Add<SpriteRenderer>("Weapon", hands[i]).gameObject.AddComponent<SpriteOutline>();
            hands[i].SetActive(false);
        }
        // Hands 0 to 3 go to the four hand weapon fields in this order.
        a.LeftHandWeapon = hands[0];
        a.RightHandWeapon = hands[1];
        a.LeftleftHandWeapon = hands[2];
        a.LeftRightHanfWeapon = hands[3];
        // GetComponentInChildren with true reaches the hidden hands, and since a hand has no
        // SpriteRenderer of its own, each entry is that hand's Weapon sprite.
        a.Sprites = hands.Select(h => h.GetComponentInChildren<SpriteRenderer>(true)).ToList();
        return g;
    }
}
