/*
 * Expeditions: a hero sent out from the horse station walks the ten slots and comes back with the
 * loot, the adventure record and the bestiary in the save; then the fight's rules (turn order,
 * hit, damage, statuses, autorevive) through the game's own code.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game through Play.Do commands and direct calls, then checks the outcome in AF.User,
/// the Scene.UA panels, the SQLite save and Engine.Errors. Each test starts with Play.New, either
/// directly or through GwenOnTheStable. SendGwen builds on GwenOnTheStable to launch an expedition,
/// and Halt builds on SendGwen to freeze that run. Non-public methods and fields of
/// AdvantureControl are reached by reflection through Call and Field; coroutines obtained that way
/// are started on the controller and moved forward with "wait" commands.
/// </summary>
public class AdventureTests
{
    /// <summary>A new game past the tutorial with a stable in slot 0 and Gwen (staff 2) on it.</summary>
    static void GwenOnTheStable()
    {
        Play.New();
        Play.Do("call TutorUI Close");
        Play.Do("call MainControl setmoney 10000");
        AF.User.tutorial = 99;
        Play.Buy(4);
        Play.Do("call MainControl PutStuffIntoGame 2 0 0");
    }

    /// <summary>Gwen with a copper sword, sent from the stable on the first expedition.</summary>
    static AdvantureControl SendGwen()
    {
        GwenOnTheStable();
        AF.User.Onuse[10] = new List<string> { "301", "0", "0", "12", "15", "0", "0", "0", "2", "120" };
        Play.Do("call CraftControl OnMouseDown");
        Play.Do("call CraftUIControl DisplayAvailableAdvanture");
        Play.Do("call CraftUIControl Button_AdvantureDetail 0");
        Play.Do("call CraftUIControl GotoAdvanture");
        // Single throws unless exactly one AdvantureControl sits on an active object, so the setup
        // fails if none or more than one is active.
        return Engine.Find<AdvantureControl>().Single(a => a.gameObject.activeInHierarchy);
    }

    static object Call(object o, string method, params object[] args)
    {
        // Finds a non-public instance method by name on the object's runtime type and invokes it.
        // A wrong name gives null and then a NullReferenceException, an overloaded name gives an
        // AmbiguousMatchException, and exceptions thrown inside arrive wrapped in a
        // TargetInvocationException.
        return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
    }

    static StuffClass Unit(int hp, int speed)
    {
        // Attribute[0] and HP both get hp, and Attribute[2] gets the value named speed, which the
        // tests vary to decide who acts first and how often blows land. Every other field keeps
        // StuffClass's default until a test sets it.
        StuffClass sc = new StuffClass();
        sc.Attribute[0] = hp;
        sc.HP = hp;
        sc.Attribute[2] = speed;
        return sc;
    }

    [Fact]
    public void HeroWalksTenSlotsAndBringsBackLootRecordAndBestiary()
    {
        AdvantureControl ac = SendGwen();
        List<string> lines = new List<string>();
        // Waits in steps of 5, for at most 120 steps, and stops as soon as slot 0 can act again;
        // every printed line is kept for the "found" check.
        for (int i = 0; i < 120 && !Scene.UA.actAvailable[0]; i++) { lines.AddRange(Play.Do("wait 5")); }
        Assert.True(Scene.UA.actAvailable[0]);
        Assert.Contains(lines, l => l.Contains("found"));
        Assert.Contains(Scene.UA.Mission_text[0].text, new[] { "Success!", "Failed..." });
        // Material counts are taken before collecting. After ButtonClicked 0, each count must rise
        // by its number of copies in Inventory on a win and stay unchanged on a loss. For example,
        // Inventory 5, 5, 7 on a win adds 2 to Material[5] and 1 to Material[7].
        Dictionary<int, int> before = ac.Inventory.Distinct().ToDictionary(id => id, id => AF.User.Material[id]);
        bool win = Scene.UA.win[0];
        Play.Do("call UI_advanture ButtonClicked 0");
        foreach (int id in before.Keys) { Assert.Equal(before[id] + (win ? ac.Inventory.Count(x => x == id) : 0), AF.User.Material[id]); }
        Assert.False(Scene.UA.Advanture[0].activeSelf);
        Assert.Equal("2", AF.User.ShopItem[0][10]);
        Assert.False(ac.GetComponent<CraftControl>().crafting);
        AF.User.SaveAll();
        using (SqliteConnection db = new SqliteConnection("URI=file:" + System.IO.Path.Combine(Play.Save, "Save0.db")))
        {
            db.Open();
            SqliteCommand q = db.CreateCommand();
            q.CommandText = "SELECT value FROM Advanture WHERE ID = 0 AND col = 0";
            Assert.Equal("1", q.ExecuteScalar());
            q.CommandText = "SELECT COUNT(*) FROM EnemyAvailable WHERE col = 0 AND value = '1'";
            Assert.True((long)q.ExecuteScalar() > 0);
            q.CommandText = "SELECT COUNT(*) FROM StuffEnemy WHERE col = 2 AND value != '0'";
            Assert.True((long)q.ExecuteScalar() > 0);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PullingOutEndsTheRunAtTheNextSlot()
    {
        AdvantureControl ac = SendGwen();
        Play.Do("wait 3");
        // The run is still going here, so the same ButtonClicked 0 that collects a finished run in
        // the first test sets pullout instead.
        Play.Do("call UI_advanture ButtonClicked 0");
        Assert.True(ac.pullout);
        for (int i = 0; i < 60 && !Scene.UA.actAvailable[0]; i++) { Play.Do("wait 1"); }
        Assert.True(Scene.UA.actAvailable[0]);
        Assert.True(Scene.UA.win[0]);
        Assert.False(ac.GetComponent<CraftControl>().AdvSuccess.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FasterUnitActsFirstAndHitsMore()
    {
        Play.New();
        AdvantureControl ac = Scene.Prefabs.GetComponentInChildren<AdvantureControl>(true);
        Assert.True(AF.fomula.AttackFirst(Unit(10, 9), Unit(10, 5)));
        Assert.False(AF.fomula.AttackFirst(Unit(10, 5), Unit(10, 9)));
        // With Attribute[2] at 100 against 0, all 50 tries must hit; at 0 against 200, all 50 must
        // miss.
        Assert.True(Enumerable.Range(0, 50).All(i => (bool)Call(ac, "Hit", Unit(10, 100), Unit(10, 0), -1)));
        Assert.True(Enumerable.Range(0, 50).All(i => !(bool)Call(ac, "Hit", Unit(10, 0), Unit(10, 200), -1)));
        StuffClass invisible = Unit(10, 10);
        invisible.Statu[20] = 2;
        // At equal values about nine tries in ten hit (850 to 950 of 1000). With Statu[20] at 2 on
        // the target, the count must fall to 400 to 500, about half.
        int plain = Enumerable.Range(0, 1000).Count(i => (bool)Call(ac, "Hit", Unit(10, 10), Unit(10, 10), -1));
        int unseen = Enumerable.Range(0, 1000).Count(i => (bool)Call(ac, "Hit", Unit(10, 10), invisible, -1));
        Assert.InRange(plain, 850, 950);
        Assert.InRange(unseen, 400, 500);
    }

    [Fact]
    public void DamageFollowsAttackDefenceElementAndStatus()
    {
        Play.New();
        StuffClass att = Unit(50, 5), def = Unit(50, 5);
        att.ATKmin0 = att.ATKmax0 = 10;
        att.Attribute[1] = 5;
        def.DEFmin = def.DEFmax = 3;
        def.Attribute[4] = 2;
        // From the same base of 10, the first flag doubles the result to 20, and the second flag
        // set to false gives 0.
        Assert.Equal(10, AF.fomula.DamageCalculate(att, def, false, true));
        Assert.Equal(20, AF.fomula.DamageCalculate(att, def, true, true));
        Assert.Equal(0, AF.fomula.DamageCalculate(att, def, false, false));
        att.magic0 = 1;
        att.MATKmin0 = att.MATKmax0 = 8;
        att.Attribute[3] = 2;
        def.magic0 = 2;
        // The physical 10 stays, and the magic part adds 15 when the target's magic0 is 2 but only
        // 5 when it matches the attacker's 1.
        Assert.Equal(10 + 15, AF.fomula.DamageCalculate(att, def, false, true));
        def.magic0 = 1;
        Assert.Equal(10 + 5, AF.fomula.DamageCalculate(att, def, false, true));
        att.Statu[25] = 1;
        // Statu[25] on the attacker brings the 15 of the last case down to 7.
        Assert.Equal(7, AF.fomula.DamageCalculate(att, def, false, true));
    }

    [Fact]
    public void StatusesLastTheirTurnsAndPetrifyStopsAtOne()
    {
        Play.New();
        StuffClass sc = Unit(40, 5);
        Assert.True(AF.RS.PutStatusIntoStuffClass(ref sc, 0, 2));
        Assert.False(AF.RS.PutStatusIntoStuffClass(ref sc, 0, 3));
        Assert.True(AF.RS.PutStatusIntoStuffClass(ref sc, 7, 3));
        Assert.True(AF.RS.PutStatusIntoStuffClass(ref sc, 18, 3));
        // Putting status 18 cleared status 7 to 0, and 7 is then refused. So 18 is zeroed by hand
        // before 7 goes on again for the renewal check.
        Assert.Equal(0, sc.Statu[7]);
        Assert.False(AF.RS.PutStatusIntoStuffClass(ref sc, 7, 3));
        sc.Statu[18] = 0;
        AF.RS.PutStatusIntoStuffClass(ref sc, 7, 3);
        // Four renewals take the 2-turn status 0 down to 0, while the 3-turn status 7 stops at 1.
        for (int i = 0; i < 4; i++) { AF.RS.RenewStatusInStuffClass(ref sc); }
        Assert.Equal(0, sc.Statu[0]);
        Assert.Equal(1, sc.Statu[7]);
    }

    [Fact]
    public void AutoreviveBringsAUnitBackOnce()
    {
        AdvantureControl ac = SendGwen();
        for (int i = 0; i < 60 && !Scene.UA.actAvailable[0]; i++) { Play.Do("wait 5"); }
        StuffClass sc = Unit(40, 5);
        sc.HP = 0;
        sc.skills.Add((int)AF.SkillList.autorevive);
        GameObject go = ac.GetComponent<CraftControl>().stuff;
        ac.StartCoroutine((IEnumerator)Call(ac, "CheckSkill269", sc, go));
        Play.Do("wait 5");
        // The unit at 0 of 40 HP comes back with 20 and loses autorevive, so the second call, with
        // the skill gone, leaves HP at 0.
        Assert.Equal(20, sc.HP);
        Assert.DoesNotContain((int)AF.SkillList.autorevive, sc.skills);
        sc.HP = 0;
        ac.StartCoroutine((IEnumerator)Call(ac, "CheckSkill269", sc, go));
        Play.Do("wait 5");
        Assert.Equal(0, sc.HP);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Gwen held on the first slot of her run, which holds food or an enemy.</summary>
    static AdvantureControl Halt(bool food)
    {
        AdvantureControl ac = SendGwen();
        // With every coroutine stopped the run no longer moves. The object on slot 0 is then
        // replaced by a fresh food or enemy instance at the same spot, for the tests to act on by
        // hand.
        ac.StopAllCoroutines();
        ac.GOs[0] = GameObject.Instantiate(food ? AF.item.Food_prefab : AF.item.Enemy_prefab[2], ac.GOs[0].transform.position, Quaternion.identity);
        return ac;
    }

    static FieldInfo Field(string name)
    {
        return typeof(AdvantureControl).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
    }

    [Fact]
    public void EnemyStrikerRevivesItselfAndEvolvingAddsMaxMagicDefenceToMax()
    {
        AdvantureControl ac = Halt(false);
        StuffClass hero = (StuffClass)Field("Mystuff").GetValue(ac), enemy = Unit(40, 200);
        Field("Myenemy").SetValue(ac, enemy);
        // A fast enemy striking while down revives itself, not the hero.
        enemy.HP = 0;
        enemy.ATKmin0 = enemy.ATKmax0 = 5;
        enemy.skills.Add((int)AF.SkillList.autorevive);
        ac.StartCoroutine((IEnumerator)Call(ac, "MeleeSkills", false, false, false, (int)AF.SkillList.focusingstrike, false));
        Play.Do("wait 10");
        Assert.True(enemy.HP >= 20);
        Assert.DoesNotContain((int)AF.SkillList.autorevive, enemy.skills);
        // Evolving against element 1 adds the other min values to its min and the max values to its max.
        enemy.magic0 = 1;
        hero.MDEFmin = new[] { 1, 1, 1, 1, 1, 1 };
        hero.MDEFmax = new[] { 2, 2, 2, 2, 2, 2 };
        ac.StartCoroutine((IEnumerator)Call(ac, "MagicSkills", true, false, 0, 122, false));
        Play.Do("wait 10");
        // With six entries of 1 and 2, index 0 ends at 1 + 5 × 1 = 6 for the minimum and 2 + 5 × 2
        // = 12 for the maximum.
        Assert.Equal(new[] { 6, 12 }, new[] { hero.MDEFmin[0], hero.MDEFmax[0] });
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MineCountsEachOreInItsOwnSlotAndGwenMostlyGetsBadFood()
    {
        AdvantureControl ac = Halt(true);
        for (int i = 0; i < 20; i++) { Call(ac, "PutTreeMineChestIntoInventory", "mine"); }
        // Counter k reveals the drop in column 9 + k: 4 the common ore, 6 the rare one.
        foreach (int k in new[] { 4, 6 }) { Assert.Equal(ac.Inventory.Count(id => id == int.Parse(ac.AdvantureData[9 + k])), int.Parse(AF.User.Advanture[ac.AdvID][k])); }
        int bad = 0;
        for (int i = 0; i < 700; i++)
        {
            // The Info text is read right after StartCoroutine, so the count relies on the message
            // being set before the coroutine's first yield. StopAllCoroutines then ends each trial
            // before the next begins.
            ac.StartCoroutine((IEnumerator)Call(ac, "PutFoodAffectToStuff"));
            if (Scene.UA.Info[0].text.EndsWith(AF.MC.GetString(99))) { bad++; }
            ac.StopAllCoroutines();
        }
        // Gwen (staff 2) eats bad food 5 times in 7.
        Assert.InRange(bad, 450, 550);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NewBadgeLightsForAnUnvisitedLevelFour()
    {
        GwenOnTheStable();
        // The index initializer runs after the list is copied, so it overwrites entry 0 of each
        // copy instead of adding to it. Entries 1 to 3 become "1" and entry 32 becomes "0".
        for (int l = 1; l < 4; l++) { AF.User.Advanture[l] = new List<string>(AF.User.Advanture[0]) { [0] = "1" }; }
        AF.User.Advanture[32] = new List<string>(AF.User.Advanture[0]) { [0] = "0" };
        Play.Do("call CraftControl OnMouseDown");
        Play.Do("call CraftUIControl DisplayAvailableAdvanture");
        Play.Do("call CraftUIControl Button_AdvantureDetail 0");
        for (int l = 1; l < 4; l++) { Play.Do("call CraftUIControl ChangeAdvantureLevel"); }
        Assert.Equal(3, AF.User.advchoice[0]);
        Assert.True(Engine.Find<CraftUIControl>().First().NewAvailebleAdvanture.activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
