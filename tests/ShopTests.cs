/*
 * The shop's jobs from the start, through the typed commands: buying stations and storage,
 * upgrading, boss skills, staff at work and dragged between stations, crafting, enchanting,
 * selling, the staff detail, equipping gear and skills, game speed and the scrolling lists; then
 * the rules they rest on (money, materials, a full storage, locked renaming).
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the shop through typed commands only, after Start has made a new game with the tutor
/// closed, tutorial at 99 and a chosen amount of money. U reads Scene.User each time, so it always
/// refers to the current game's user. Helpers turn scene components into the "Type#n" names the
/// commands expect (Spec), find the active station of an item code, open its panel, and show the
/// first recipe of the handwork bench. Station and Open find nothing until that station is bought.
/// Each test then checks the user's money, materials, ShopItem, CraftList and Storage, and most end
/// by asserting Engine.Errors is empty.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// A property rather than a field, because every Play.New builds a new Scene.User.
    /// </summary>
    static MyDbpass_User U { get { return Scene.User; } }

    /// <summary>A new game past the tutorial, with the tutor closed and money in hand.</summary>
    static void Start(int money)
    {
        Play.New();
        Play.Do("call TutorUI Close");
        // These are set directly after TutorUI Close, so every command that follows sees the new
        // tutorial step and money.
        U.tutorial = 99;
        U.money = money;
    }

    static void BossTab()
    {
        Play.Do("call ShopUpgradeUI SetActive true");
        // Tab 1 of the shop window is the one whose Shop_Boss_skills buttons the callers press
        // next.
        Play.Do("call ShopUpgradeUI SetTab 1");
    }

    static CraftControl Station(int itemCode)
    {
        // Single throws unless exactly one active station has that item code, so a test must have
        // bought that station once before calling this.
        return Engine.Find<CraftControl>().Single(c => c.gameObject.activeInHierarchy && c.ItemCode == itemCode);
    }

    /// <summary>"Type#n" as the commands count: the n-th component of that type outside the prefabs.</summary>
    static string Spec<T>(T c) where T : Component
    {
        // The index counts only components of type T outside the prefabs, as the commands do; a
        // component not found gives "Type#-1".
        return typeof(T).Name + "#" + Engine.Find<T>().Where(x => !Commands.UnderPrefabs(x.transform)).ToList().IndexOf(c);
    }

    /// <summary>Gwen (staff 2) goes to work at the first free station, as her staff-list button does.</summary>
    static void PutGwenToWork()
    {
        // The first argument is staff 2; the call puts her at the first free station.
        Play.Do("call MainControl PutStuffIntoGame 2 0 0");
    }

    /// <summary>Gwen's work button in the staff list: to work, or back.</summary>
    static void GwenWorkButton()
    {
        Play.Do("call StuffOverview SetActive true");
        Play.Do("call StuffOverview Reset 0");
        // Reset rebuilds the list, so the StuffBrief is found afresh and the last one for staff 2
        // is taken.
        Play.Do("call " + Spec(Engine.Find<StuffBrief>().Last(b => b.StuffID == 2)) + " workButton");
        Play.Do("call StuffOverview close");
    }

    static void Open(int itemCode)
    {
        // A mouse press on the station opens its craft panel, which PickShortBow and the upgrade
        // test rely on.
        Play.Do("call " + Spec(Station(itemCode)) + " OnMouseDown");
    }

    /// <summary>The handwork bench's panel with its first recipe, the Short Bow (401), shown.</summary>
    static void PickShortBow()
    {
        Open(2);
        Play.Do("call CraftTabOnclick#0 Onclick");
        Play.Do("call DisplayAvailableGear Click 0");
    }

    [Fact]
    public void BuyStationsAndStorage()
    {
        Start(1000);
        // Rows 2 and 5 of the purchase list are bought; the checks below show their costs are 200
        // and 100 and that row 5 sets storage to 10.
        Play.Buy(2, 5);
        Assert.Equal("1", U.ShopItem[0][2]);
        Assert.Equal("1", U.ShopItem[0][5]);
        Assert.Equal(10, U.storage);
        Assert.Equal(1000 - 200 - 100, U.money);
        // The bench bought as row 2 is the active station with item code 2, and the chest bought
        // as row 5 is the only active chest.
        Assert.Equal(2, Station(2).ItemCode);
        Assert.Single(Engine.Find<ChestOnclick>().Where(c => c.gameObject.activeInHierarchy));
        // A second purchase of row 2 marks the next ShopItem list, ShopItem[1], rather than
        // ShopItem[0].
        Play.Buy(2);
        Assert.Equal("1", U.ShopItem[1][2]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TooLittleMoneyBuysNothing()
    {
        // 150 buys neither row 3 nor boss skill 0: ShopItem[0] stays null, the skill stays -1 and
        // no money is taken.
        Start(150);
        Play.Buy(3);
        Play.Do("call Shop_Boss_skills Purchase 0");
        Assert.Null(U.ShopItem[0]);
        Assert.Equal(-1, U.bossskills[0]);
        Assert.Equal(150, U.money);
    }

    [Fact]
    public void UpgradeStationNeedsItsMaterials()
    {
        Start(2000);
        Play.Buy(2);
        Open(2);
        Play.Do("call CraftUIControl ShowShopItemUpgradeUI");
        // With none of material 759 the upgrade is refused and costs nothing; with 2 of it the
        // station goes to level 2, 500 is charged and both are used.
        U.Material[759] = 0;
        Play.Do("call ShopItemUpgrade_button#0 click");
        Assert.Equal("1", U.ShopItem[0][2]);
        Assert.Equal(1800, U.money);
        U.Material[759] = 2;
        Play.Do("call ShopItemUpgrade_button#0 click");
        Assert.Equal("2", U.ShopItem[0][2]);
        Assert.Equal(1800 - 500, U.money);
        Assert.Equal(0, U.Material[759]);
        // The upgraded bench shows the sprite at index 1110 of GearList.
        Assert.Equal(1110, Scene.Item.GearList.IndexOf(Station(2).GetComponent<SpriteRenderer>().sprite));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BossSkills()
    {
        Start(5000);
        BossTab();
        // Boss skills 4 and 5 cost 800 and 1000, each entry goes from -1 to 0, and buying skill 4
        // raises craftnumber to 2.
        Play.Do("call Shop_Boss_skills Purchase 4");
        Play.Do("call Shop_Boss_skills Purchase 5");
        Assert.Equal(0, U.bossskills[4]);
        Assert.Equal(2, U.craftnumber);
        Assert.Equal(0, U.bossskills[5]);
        Assert.Equal(5000 - 800 - 1000, U.money);
    }

    [Fact]
    public void PutStaffToWorkAndCallThemBack()
    {
        Start(1000);
        Play.Buy(2);
        GwenWorkButton();
        // ShopItem[0][8] holds the ID of the staff at the bench, "0" when it is free; the forge in
        // DragWorkerToAnotherStation uses ShopItem[0][7].
        Assert.Equal("2", U.ShopItem[0][8]);
        Assert.Equal(2, Station(2).StuffID);
        Assert.NotNull(Station(2).stuff);
        GwenWorkButton();
        Assert.Equal("0", U.ShopItem[0][8]);
        // Comparing with == rather than Assert.Null lets Unity's overloaded equality count a
        // destroyed object as null.
        Assert.True(Station(2).stuff == null);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DragWorkerToAnotherStation()
    {
        Start(1000);
        Play.Buy(1);
        PutGwenToWork();
        // The bench is built after Gwen stands at the forge: a press on her still picks her, who
        // stands in front of her station.
        Play.Buy(2);
        Assert.Equal("2", U.ShopItem[0][7]);
        // MoveStuff puts the shop into moving mode; each drag below starts on the worker and ends
        // 50 units above a station's LP point.
        Play.Do("call UI_shop MoveStuff");
        Vector3 from = Station(1).stuff.transform.position, to = Station(2).LP.transform.position;
        Play.Do("drag " + from.x + " " + from.y + " " + to.x + " " + (to.y + 50));
        // The drag moves staff 2 from the forge slot to the bench slot and empties the forge's
        // stuff.
        Assert.Equal("0", U.ShopItem[0][7]);
        Assert.Equal("2", U.ShopItem[0][8]);
        Assert.True(Station(1).stuff == null);
        Assert.Equal(2, Station(2).StuffID);
        from = Station(2).stuff.transform.position;
        // Dragging back to the forge's x moves her there again, and the drop does not open the
        // craft panel.
        Play.Do("drag " + from.x + " " + from.y + " " + Station(1).LP.transform.position.x + " " + (to.y + 50));
        Assert.Equal("2", U.ShopItem[0][7]);
        Assert.False(Scene.UIs.Craft_UI.activeSelf);
        from = Station(1).stuff.transform.position;
        // A drop at x 700, where no station stands, leaves the slot unchanged and puts her back at
        // the position she was dragged from.
        Play.Do("drag " + from.x + " " + from.y + " 700 " + (to.y + 50));
        Assert.Equal("2", U.ShopItem[0][7]);
        Assert.Equal(from, Station(1).stuff.transform.position);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CraftGearIntoStorage()
    {
        Start(1000);
        Play.Buy(2, 5);
        PutGwenToWork();
        PickShortBow();
        // Money, logs (material 754) and staff 2's Stuff column 5 are taken before queuing, for
        // the checks after the craft.
        int money = U.money, logs = U.Material[754], dex = int.Parse(U.Stuff[2][5]);
        Play.Do("call CraftUIControl PutThingIntoCraftList");
        // CraftList row 0 is the first queue place; the column is 4 times the station's item code,
        // 8 for the bench and 12 for item 3 in EnchantAWeapon.
        Assert.Equal("401", U.CraftList[0][2 * 4]);
        Assert.Equal(logs - 2, U.Material[754]);
        // Queuing takes 2 logs and two sums, 37 and 10, at once; 30 seconds of waiting then finish
        // the bow.
        Assert.Equal(money - 37 - 10, U.money);
        Play.Do("wait 30");
        Assert.Equal("0", U.CraftList[0][2 * 4]);
        List<string> bow = U.Storage.Single();
        Assert.Equal("401", bow[0]);
        // Storage column 8 holds the crafter's staff ID and column 4 must be at least 10; the
        // crafter gains in Stuff column 6 or column 5.
        Assert.Equal("2", bow[8]);
        Assert.True(int.Parse(bow[4]) >= 10);
        Assert.True(int.Parse(U.Stuff[2][6]) > 0 || int.Parse(U.Stuff[2][5]) > dex);
        Assert.Contains(Play.Do("show"), l => l.EndsWith("Short Bow"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AClosedPanelsButtonsCantBePressed()
    {
        Start(1000);
        Play.Buy(2, 5);
        PutGwenToWork();
        PickShortBow();
        Play.Do("call CraftUIControl close");
        // A button of a closed panel is refused with this message, and money and the queue stay as
        // they were after the two purchases.
        Assert.Contains("! CraftUIControl PutThingIntoCraftList can't be pressed now", Play.Do("call CraftUIControl PutThingIntoCraftList"));
        Assert.Equal(1000 - 200 - 100, U.money);
        Assert.Equal("0", U.CraftList[0][2 * 4]);
    }

    [Fact]
    public void QueuedItemTakenBackAndMissingMaterialsRefused()
    {
        Start(1000);
        Play.Buy(2, 5);
        PutGwenToWork();
        PickShortBow();
        // 4 logs cover two bows at 2 each, so both queue and no logs are left.
        U.Material[754] = 4;
        Play.Do("call CraftUIControl PutThingIntoCraftList");
        Play.Do("call CraftUIControl PutThingIntoCraftList");
        Assert.Equal("401", U.CraftList[1][2 * 4]);
        Assert.Equal(0, U.Material[754]);
        // Taking back from CraftingGearOnclick#0 clears queue row 1 and returns that bow's 2 logs.
        Play.Do("call CraftingGearOnclick#0 Onclick");
        Assert.Equal("0", U.CraftList[1][2 * 4]);
        Assert.Equal(2, U.Material[754]);
        // Only 1 of material 757 is too little for another bow: the queue, money and logs stay
        // unchanged.
        U.Material[757] = 1;
        int money = U.money;
        Play.Do("call CraftUIControl PutThingIntoCraftList");
        Assert.Equal("0", U.CraftList[1][2 * 4]);
        Assert.Equal(money, U.money);
        Assert.Equal(2, U.Material[754]);
    }

    [Fact]
    public void EnchantAWeapon()
    {
        Start(1000);
        Play.Buy(3, 5);
        PutGwenToWork();
        // The stored weapon 301 is what the panel of station 3 offers to enchant, and Element 1
        // picks the element.
        U.Storage.Add(Play.Stored(301));
        Open(3);
        Play.Do("call CraftTabOnclick#0 Onclick");
        Play.Do("call DisplayAvailableGear Click 0");
        Play.Do("call Element DisplayElementAndMaterial 1");
        int ice = U.Material[777];
        Play.Do("call CraftUIControl PutThingIntoCraftList");
        // The weapon leaves Storage for a Temp slot whose index is written into the queue column;
        // that slot's column 10 reads "1002".
        Assert.Empty(U.Storage);
        Assert.Equal(ice - 1, U.Material[777]);
        Assert.Equal("1002", U.Temp[int.Parse(U.CraftList[0][3 * 4])][10]);
        Play.Do("wait 30");
        // After the wait the weapon is back in storage with column 5 at "2" and column 7 above
        // zero, and its Temp slot and queue place are cleared.
        Assert.Equal("2", U.Storage.Single()[5]);
        Assert.True(int.Parse(U.Storage.Single()[7]) > 0);
        Assert.Null(U.Temp[8]);
        Assert.Equal("0", U.CraftList[0][3 * 4]);
        U.Storage.Add(Play.Stored(301));
        U.Material[777] = 2;
        // The panel is closed and reopened each round so a fresh recipe list is shown; two rounds
        // queue two enchants on the one stored weapon and two ice.
        for (int i = 0; i < 2; i++)
        {
            Play.Do("call CraftUIControl close");
            Open(3);
            Play.Do("call CraftTabOnclick#0 Onclick");
            Play.Do("call DisplayAvailableGear Click 0");
            Play.Do("call CraftUIControl PutThingIntoCraftList");
        }
        // With the storage full, a queued storage item stays queued.
        string queued = U.CraftList[1][3 * 4];
        // Storage is filled up to its capacity U.storage with plain bows.
        while (U.Storage.Count < U.storage) { U.Storage.Add(Play.Stored(401)); }
        Play.Do("call CraftingGearOnclick#0 Onclick");
        Assert.Equal(queued, U.CraftList[1][3 * 4]);
        Assert.NotNull(U.Temp[int.Parse(queued)]);
        U.Storage.Clear();
        ice = U.Material[777];
        int copper = U.Material[772];
        // With room again, the take-back returns one ice (777) and one copper (772) and puts the
        // weapon back into storage.
        Play.Do("call CraftingGearOnclick#0 Onclick");
        Assert.Equal(new[] { ice + 1, copper + 1 }, new[] { U.Material[777], U.Material[772] });
        Assert.Single(U.Storage);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FullStorageWaitsMarksTheChestAndSellingMakesRoom()
    {
        Start(1000);
        Play.Buy(2, 5);
        // Nine stored items plus the first crafted bow fill the 10 places, so the second queued
        // bow cannot finish.
        for (int i = 0; i < 9; i++) { U.Storage.Add(Play.Stored(401)); }
        PutGwenToWork();
        PickShortBow();
        Play.Do("call CraftUIControl PutThingIntoCraftList");
        Play.Do("call CraftUIControl PutThingIntoCraftList");
        Play.Do("call CraftUIControl close");
        Play.Do("wait 60");
        ChestOnclick chest = Engine.Find<ChestOnclick>().Single(c => c.gameObject.activeInHierarchy);
        Assert.True(chest.Full.activeSelf);
        Assert.Equal(10, U.Storage.Count);
        // With storage full the bench stops: craft_rate is 1 and crafting is false.
        Assert.Equal(1f, Station(2).craft_rate);
        Assert.False(Station(2).crafting);
        Play.Do("call ChestOnclick OnMouseDown");
        Assert.True(chest.Opend);
        int money = U.money;
        // Selling one item gives 150, the value in column 9 of Play.Stored; the waiting bow then
        // fills the freed place, so storage is 10 again and the queue empty.
        Play.Do("call CraftResult ButtonClicked");
        Assert.Equal(money + 150, U.money);
        Assert.Equal(10, U.Storage.Count);
        Assert.Equal("0", U.CraftList[0][2 * 4]);
        Assert.True(chest.Full.activeSelf);
        // The second button sells everything, more than nine items at 150, and the full mark on
        // the chest goes away.
        Play.Do("call CraftResult SecondButtonClicked");
        Assert.Empty(U.Storage);
        Assert.True(U.money > money + 150 * 9);
        Assert.False(chest.Full.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StaffDetailRenameOnlyWithNameTag()
    {
        Start(5000);
        Play.Buy(2);
        PutGwenToWork();
        Open(2);
        Play.Do("call CraftUIControl Button_StuffDetail");
        UI_StuffDetail detail = Scene.UIs.Stuff_detail.GetComponent<UI_StuffDetail>();
        Assert.Equal(2, detail.stuffID);
        // The name field stays locked until boss skill 5 is bought and the detail is reset.
        Assert.False(detail.Inputf.interactable);
        BossTab();
        Play.Do("call Shop_Boss_skills Purchase 5");
        Play.Do("call ShopUpgradeUI close");
        Play.Do("call UI_StuffDetail Reset");
        Assert.True(detail.Inputf.interactable);
        Play.Do("type UI_StuffDetail Inputf Mira");
        Assert.Equal("Mira", U.Stuff[2][0]);
        // From staff 2, NextStuff moves on to staff 0, and ElementDetailDisplay opens the element
        // table.
        Play.Do("call UI_StuffDetail NextStuff");
        Assert.Equal(0, detail.stuffID);
        Play.Do("call UI_StuffDetail ElementDetailDisplay");
        Assert.True(detail.ElementDetail.activeSelf);
        // Last and Next wrap at both ends of the members; switching closes the table and its label.
        U.Stuff[57] = new List<string>(U.Stuff[2]);
        Play.Do("call UI_StuffDetail LastStuff");
        Assert.Equal(57, detail.stuffID);
        Assert.False(detail.ElementDetail.activeSelf);
        // After the switch the table is closed and the button shows string 22 of MainControl.
        Assert.Equal(AF.MC.GetString(22), detail.button_text.text);
        Play.Do("call UI_StuffDetail NextStuff");
        Assert.Equal(0, detail.stuffID);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EquipAndTakeOffGear()
    {
        Start(1000);
        Play.Buy(2, 5);
        PutGwenToWork();
        U.Storage.Add(Play.Stored(501));
        U.Storage.Add(Play.Stored(301));
        Open(2);
        Play.Do("call CraftUIControl Button_StuffDetail");
        // The first gear slot's button followed by the result's first button equips 301 into
        // Onuse[2 * 5] and leaves 501 in storage.
        Play.Do("call SwitchGearButton#0 button");
        Play.Do("call CraftResult ButtonClicked");
        Assert.Equal("301", U.Onuse[2 * 5][0]);
        Assert.Equal("501", U.Storage.Single()[0]);
        Assert.Contains(Play.Do("show UI_StuffDetail"), l => l.EndsWith("Copper Sword"));
        // With storage capacity 1 and one item stored, unequipping is refused; with 10 the gear
        // goes back, making two stored items.
        U.storage = 1;
        Play.Do("call SwitchGearButton#0 unequip");
        Assert.NotNull(U.Onuse[2 * 5]);
        U.storage = 10;
        Play.Do("call SwitchGearButton#0 unequip");
        Assert.Null(U.Onuse[2 * 5]);
        Assert.Equal(2, U.Storage.Count);
    }

    [Fact]
    public void EquipAndTakeOffSkills()
    {
        Start(1000);
        Play.Buy(2);
        PutGwenToWork();
        Open(2);
        Play.Do("call CraftUIControl Button_StuffDetail");
        // Slot 1's skill button, the detail of skill 101 and ChangeSkill put 101 into staff 2's
        // Stuff column 14; taking it off writes "999".
        Play.Do("call SwitchSkillButton#1 Click");
        Play.Do("call UI_Skill DisplaySkillDetail 101");
        Play.Do("call UI_Skill ChangeSkill");
        Assert.Equal("101", U.Stuff[2][14]);
        Play.Do("call SwitchSkillButton#1 TakeOffSkill");
        Assert.Equal("999", U.Stuff[2][14]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GameSpeed()
    {
        Start(0);
        Play.Do("call TimeControl SetActive true");
        // Speed choice 2 sets timeScale and currentspeed to 3; choice 0 sets timeScale back to 1.
        Play.Do("call TimeControl SetSpeed 2");
        Assert.Equal(3f, Time.timeScale);
        Assert.Equal(3, Scene.MC.currentspeed);
        // After 6 seconds the speed panel has closed itself.
        Play.Do("wait 6");
        Assert.False(Engine.Find<TimeControl>().Single().gameObject.activeSelf);
        Play.Do("call TimeControl SetActive true");
        Play.Do("call TimeControl SetSpeed 0");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ScrollLists()
    {
        Start(100);
        Play.Do("call ShopUpgradeUI SetActive true");
        Play.Do("call ShopUpgradeUI Reset");
        Transform list = Engine.Find<Shop_item_purchase>().Single().transform;
        // One wheel step down moves the purchase list to 14% of its range and above y 106.
        Assert.Contains("UI/ShopUpgradeUI/Shop_item_purchase: scrolled to 14%", Play.Do("scroll -1"));
        float y = list.position.y;
        Assert.True(y > 106);
        // A 40-unit drag moves the list by exactly that amount, to three decimals.
        Play.Do("drag 0 " + y + " 0 " + (y - 40));
        Assert.Equal(y - 40, list.position.y, 3);
        Play.Do("call ShopUpgradeUI SetTab 1");
        Play.Do("scroll -1");
        Assert.True(Engine.Find<Shop_Boss_skills>().Single().transform.position.y > 106);
        Play.Do("call ShopUpgradeUI SetTab 2");
        Play.Do("scroll -1");
        Assert.True(Engine.Find<Shop_decoration>().Single().transform.position.y > 106);
        Play.Do("call ShopUpgradeUI close");
        Play.Buy(5);
        // Capacity 80 with 60 stored bows makes the storage list long enough to scroll and drag.
        U.storage = 80;
        for (int i = 0; i < 60; i++) { U.Storage.Add(Play.Stored(401)); }
        Play.Do("call ChestOnclick OnMouseDown");
        Play.Do("scroll -1");
        Transform storage = Engine.Find<DisplayStorage>().Single().transform;
        y = storage.position.y;
        Assert.True(y > 131);
        Play.Do("drag " + storage.position.x + " " + y + " " + storage.position.x + " " + (y - 20));
        Assert.Equal(y - 20, storage.position.y, 3);
        Assert.Empty(Engine.Errors);
    }
}
