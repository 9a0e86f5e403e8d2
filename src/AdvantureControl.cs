/*
 * Runs one expedition: it builds a ten-slot row of encounters, lays out scrolling background tiles
 * and a particle effect, then walks the hired character through the slots one by one. `Reset` does
 * the setup in order. It reads the adventure row and the assist item, fills `AdvObjects` with
 * encounter codes, turns them into sprites in `GOs`, and starts `Actions`. `Actions` re-launches
 * itself once per slot. It sets the movement flags that `Update` reads to animate the slide,
 * waits, and then runs the handler for the encounter's tag. `position` is the shared cursor that
 * `Update`, `Actions` and the slot layout all index from.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;

public partial class AdvantureControl : MonoBehaviour {
    /// <summary>
    /// Fields of one adventure row, read with 30 columns. Columns 5–9 hold the five enemy kinds,
    /// 24–25 the special encounters for codes 5 and 6, 26–27 the base percentages for those codes,
    /// and 28–29 the mine and tree prefab indices.
    /// </summary>
    public List<string> AdvantureData;
    public Vector3 StuffPosition_origin;
    public Vector3 StuffPosition_normal;
    private Vector3 ScreenPosition;
    /// <summary>
    /// Lerp progress grows by this much per second, so each slide finishes after 2 seconds, inside
    /// the 2.5 second waits in `Actions`.
    /// </summary>
    private float movespeed = 0.5f;
    private float stuff_move = 0;
    /// <summary>
    /// Index of the encounter being handled, from 0 to 10. Reaching 10 ends the run with `Success`.
    /// </summary>
    private int position;
    /// <summary>
    /// Slot offsets relative to the adventure base. Object t spawns at index t+2. While scrolling
    /// it uses indices down to 1 and up to 11, so at least 12 entries are needed.
    /// </summary>
    public List<Vector3> ItemLocations;
    private float other_move;
    private StuffClass Mystuff;
    private StuffClass Myenemy;
    public int stuffID;
    private int itemID;
    /// <summary>
    /// One encounter code per slot. Codes 0–4 are enemy kinds, and 5 and 6 read columns 24 and 25.
    /// Higher codes are split into mine, tree, chest, mimic and food by the ascending thresholds in
    /// `AF.AdvCode`.
    /// </summary>
    public List<int> AdvObjects;
    /// <summary>
    /// Parsed from column 11 of the shop item; 0 means none. Values 701–725 can add a special
    /// encounter in `LocateAdvObjects`.
    /// </summary>
    public int assistItem;

    /// <summary>
    /// Relative weights, not percentages. `AdvObjectsAdd` divides a random roll over their sum, so
    /// they need not add up to any fixed total.
    /// </summary>
    public float enemyrate;
    public float minerate;
    public float treerate;
    public float chestrate;
    public float mimicorate;
    public float foodrate;

    public int AdvID;
    public float rate;

    private GameObject Stuff;
    /// <summary>
    /// Spawned encounter objects. `GOs[i]` must stay aligned with `AdvObjects[i]`, because
    /// `Actions` reads `GOs[position].tag`.
    /// </summary>
    public List<GameObject> GOs;
    /// <summary>
    /// Background locator offset from the adventure base, captured once. `Update` scrolls from this
    /// fixed origin rather than from the current position.
    /// </summary>
    private Vector3 BGposition;
    private List<GameObject> BGs;

    private bool moveStuff;
    private bool moveOthers;
    private bool movebackstuff;
    /// <summary>
    /// Checked in `Actions` after the opening walk. A request to leave takes effect only at the
    /// next encounter boundary.
    /// </summary>
    public bool pullout;
    
    public List<int> Inventory;
    
    private CharacterAnimator CA;
    
    public GameObject Item_prefab;
    private List<GameObject> ItemDisplay;

    public int JP;
    private UI_advanture UA;

    /// <summary>
    /// Collects spawned effect instances, such as the shock marker made at each encounter.
    /// </summary>
    public List<GameObject> Prefabs;

    public GameObject MyStuffStatus;
    public GameObject Partical;

    public bool StaffAct;

    /// <summary>
    /// Drives the three slide animations each frame. The flags are set and cleared by `Actions`.
    /// `Vector3.Lerp` clamps its factor to 0–1, so once `stuff_move` or `other_move` passes 1 the
    /// sprites stay at their end points for the rest of the wait.
    /// </summary>
    private void Update() {
        if (moveStuff) {
            stuff_move += movespeed * Time.deltaTime;
            // Walks the character in from `StuffPosition_origin` to `StuffPosition_normal`. Both
            // are shifted by `ScreenPosition` and kept relative to this item's adventure base.
            Stuff.transform.position = UA.AdvantureBase[itemID].transform.position + Vector3.Lerp(StuffPosition_origin + ScreenPosition, StuffPosition_normal + ScreenPosition, stuff_move);
        }

        if (movebackstuff) {
            stuff_move += movespeed * Time.deltaTime;
            // Walk-out path: from the resting spot back past the start, a further 40 units left.
            Stuff.transform.position = UA.AdvantureBase[itemID].transform.position + Vector3.Lerp(StuffPosition_normal + ScreenPosition, StuffPosition_origin + ScreenPosition-new Vector3(40, 0, 0), stuff_move);
        }

        if (moveOthers) {
            other_move += movespeed * Time.deltaTime;
            for (int t = 0; t < 10; t++) {
                // Objects two or more slots behind the current one are destroyed. For example, at
                // position 3, objects 0 and 1 go. The null check below then skips them once Unity
                // has removed them.
                if (1 + t - position < 0) {
                    Destroy(GOs[t]);
                }
                if (GOs[t] != null) {
                    // Shifts each remaining object one slot left, from index 3+t−position to
                    // 2+t−position. At position 1, object 1 moves from slot 3 to slot 2, where the
                    // character stands.
                    GOs[t].transform.position = UA.AdvantureBase[itemID].transform.position + Vector3.Lerp(ItemLocations[3 + t - position] + ScreenPosition, ItemLocations[2 + t - position] + ScreenPosition, other_move);
                }
            }

            for (int z = 0; z < BGs.Count; z++) {
                    // The whole background moves as one by placing the shared locator. Each step
                    // scrolls 128 units, half a 256-unit tile, between −128·(position−1) and
                    // −128·position.
                    UA.BGsLocator[itemID].transform.position = UA.AdvantureBase[itemID].transform.position + Vector3.Lerp(BGposition + new Vector3(-128 * (position - 1), 0, 0), BGposition + new Vector3(-128 * (position), 0, 0), other_move);
            }
        }
    }

    /// <summary>
    /// Prepares and launches a new expedition for this crafting slot. Later steps depend on earlier
    /// ones: `Mystuff` and `AdvantureData` must be filled before rates and encounters are chosen,
    /// and `ScreenPosition` must be known before anything is spawned.
    /// </summary>
    public void Reset() {
        if (AF.User.tutorial == 9) {
            AF.UI_s.tutorial(7);
        }
        CheckAdvAchievement();
        itemID = gameObject.GetComponent<CraftControl>().ItemID;
        pullout = false;
        
        Prefabs = new List<GameObject>();

        UA = AF.UI_s.Adv_UI.GetComponent<UI_advanture>();
        // Registers this controller in the UI under its item index, so the adventure panel for
        // that slot can reach it.
        UA.ACs[GetComponent<CraftControl>().ItemID] = this;

        UA.Mission_text[itemID].gameObject.SetActive(false);
        UA.Button_text[itemID].text = AF.MC.GetString(119);
        // The run starts as a win. Code elsewhere can clear this flag when the expedition fails.
        UA.win[itemID] = true;

        ItemDisplay = new List<GameObject>();

        {
            JP = 0;
        }
        {
            // Must run before `CreateObjects` and `Update`, which add `ScreenPosition` to every
            // placement.
            LocateScreenPosition();
        }
        {
            stuffID = gameObject.GetComponent<CraftControl>().StuffID;

            GetComponent<CraftControl>().bar.SetActive(true);
            GetComponent<CraftControl>().craft_rate = 0;
            GetComponent<CraftControl>().bar1.SetActive(true);
            // Resets the second bar to full length and green at the start of each run.
            GetComponent<CraftControl>().bar1_rate.transform.localScale = new Vector3(1, 1, 1);
            GetComponent<CraftControl>().bar1_rate.GetComponent<SpriteRenderer>().color = Color.green;
            StartCoroutine(ShowText(AF.MC.GetString(72)));

            Stuff = GetComponent<CraftControl>().stuff;
            CA = Stuff.GetComponent<CharacterAnimator>();
        }
        {
            itemID = gameObject.GetComponent<CraftControl>().ItemID;
            // Column 11 is stored as text. The literal "0" means no assist item; anything else is
            // parsed, and a non-numeric value would throw here.
            if (AF.User.ShopItem[itemID][11] != 0.ToString()) {
                assistItem = Int32.Parse(AF.User.ShopItem[itemID][11]);
            }
            else {
                assistItem = 0;
            }
            Mystuff = new StuffClass();
            AF.StuffDB.PutDBinStuff(ref Mystuff, stuffID);
            AdvantureData = new List<string>();
            // Reads adventure row `AdvID`, so `AdvID` must be set before `Reset` is called.
            AdvantureData = AF.Sys.ReadLine("Advanture", AdvID, 30);

            // Picks the localized name column by offset: column 1 plus the language setting.
            AF.MC.RenewInfo(Mystuff.PlainName + AF.MC.GetString(275) + AdvantureData[1 + AF.LanguageSetting]);
            RestoreRates();

            // `LocateAdvObjects` reads the rate fields and `Mystuff.skills`, so it runs only after
            // these calls.
            AF.RS.RenewAdvantureControl(this, Mystuff);
            
            AdvObjects = new List<int>();
            LocateAdvObjects(ref AdvObjects);

            UA.Advanture[itemID].SetActive(true);

            RenewStuff();
            CreateObjects();
            CreateBGs();
        }

        {
            position = 0;
            Inventory = new List<int>();
            // `Inventory` is emptied before the first step so that each run collects its own
            // items.
            StartCoroutine(Actions());
        }
    }

    /// <summary>
    /// Handles one slot per invocation, then starts a fresh copy of itself for the next slot
    /// instead of looping. Position 0 first walks the character in. Position 10 calls `Success` and
    /// stops the chain.
    /// </summary>
    IEnumerator Actions() {
        {
            if (position == 0) {
                stuff_move = 0;
                CA.Animate_start(1, "right");
                moveStuff = true;
                yield return new WaitForSeconds(2.5f);
            }
            else if (position == 10) {
                Success();
                yield break;
            }
        }

        //Pull out
        if (pullout) {
            // Stops every coroutine on this component, including the chain of `Actions` calls, so
            // `PullOut` runs alone.
            StopAllCoroutines();
            StartCoroutine(PullOut());
                yield break;
        }

        //Move
        if (position != 10 && position != 0) {
            CA.Animate_start(1, "right");
            other_move = 0;
            moveOthers = true;
            yield return new WaitForSeconds(2.5f);
        }

        //Act
        {
            // Clears both slide flags so `Update` stops repositioning sprites while the encounter
            // plays.
            moveStuff = false;
            moveOthers = false;
        }
        UA.actAvailable[itemID] = false;
        CA.Animate_start(1, "right_still");

        // Shock marker 40 units above the character, parented to it so it follows, and kept in
        // `Prefabs`.
        GameObject G = (GameObject)Instantiate(AF.item.Shock, Stuff.transform.position + new Vector3(0, 40, 0), Quaternion.identity);
        Prefabs.Add(G);
        G.transform.parent = Stuff.transform;

        // Each handler is awaited, so the cursor advances only when it finishes. A tag matching
        // none of these cases moves straight on.
        if (GOs[position].tag == "enemy") {
            yield return StartCoroutine(FightPreparation());
        }
        else if (GOs[position].tag == "mine") {
            yield return StartCoroutine(mineAct());
        }
        else if (GOs[position].tag == "tree") {
            yield return StartCoroutine(treeAct());
        }
        else if (GOs[position].tag == "chest") {
            yield return StartCoroutine(chestAct());
        }
        else if (GOs[position].tag == "food") {
            yield return StartCoroutine(foodAct());
        }
        position++;
        // Ten slots at 0.1 each fill `craft_rate` to 1.0 by the time position reaches 10.
        GetComponent<CraftControl>().craft_rate += 0.1f;
        StartCoroutine(Actions());
        
            
    }

    /// <summary>
    /// Chooses ten encounter codes: nine weighted random picks, then a tenth decided by tutorial
    /// state, assist item and the column 26/27 percentages. `chance` is rolled once up front and
    /// used only for that last slot.
    /// </summary>
    private void LocateAdvObjects(ref List<int> AdvObjects) {
        int chance = UnityEngine.Random.Range(0, 100);
        int chestchance = Int32.Parse(AdvantureData[26]);
        int foodchance = Int32.Parse(AdvantureData[27]);
        int minequality = Int32.Parse(AdvantureData[24]);
        int treequality = Int32.Parse(AdvantureData[25]);
        // Skill 309 raises the column-26 percentage by 20 points. Skill 310, and being stuff 42,
        // each raise the column-27 percentage by 20.
        if (Mystuff.skills.Contains(309)) {
            chestchance += 20;
        }
        if (Mystuff.skills.Contains(310)) {
            foodchance += 20;
        }
        if (Mystuff.StuffID == 42) {
            foodchance += 20;
        }
        for (int i = 0; i < 9; i++) {
            AdvObjectsAdd(ref AdvObjects);
        }
        // This tutorial state on adventure 29 always makes the last slot code 5.
        if (AF.User.tutorial == 99 && AdvID == 29) {
            AdvObjects.Add(5);
        }

        else {
            // Each assist item matches specific quality values in columns 24 or 25, usually a
            // value and that value plus 100. A column-24 match adds code 5; otherwise a column-25
            // match adds code 6. No match adds nothing here, and the roll below fills the slot.
            if (assistItem >= 701 && assistItem <= 725) {
                if (assistItem == 701) {
                    if (minequality == 7 || minequality == 8 || minequality == 107 || minequality == 108) {
                        // `Random.Range` with integers excludes the upper bound, so this adds 5 or
                        // 6 with equal odds.
                        AdvObjects.Add(UnityEngine.Random.Range(5, 7));
                    }
                }
                else if (assistItem == 702) {
                    if (minequality == 18 || minequality == 118) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 18 || treequality == 118) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 703) {
                    if (minequality == 25 || minequality == 125) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 25 || treequality == 125) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 704) {
                    if (minequality == 42 || minequality == 142) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 42 || treequality == 142) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 705) {
                    if (minequality == 28 || minequality == 128) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 28 || treequality == 128) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem >= 706 && assistItem <= 709) {
                    // Matches four values per item. For 707 these are 44, 144, 55 and 155, from
                    // subtracting 663 or 652 and then adding 100 to each.
                    if (minequality == assistItem - 663 || minequality == assistItem- 663 +100 || minequality == assistItem - 652 || minequality == assistItem - 652+100) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == assistItem - 663 || treequality== assistItem - 663 + 100 || treequality ==assistItem - 652 || treequality == assistItem - 652 +100) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 710) {
                    if (minequality == 60 || minequality == 160) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 60 || treequality == 160) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 711) {
                    if (minequality == 59 || minequality == 159) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 59 || treequality == 159) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 712) {
                    if (minequality == 65 || minequality == 165) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 65 || treequality == 165) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 713) {
                    if (minequality == 66 || minequality == 166) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 66 || treequality == 166) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 714) {
                    if (minequality == 71 || minequality == 171) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 71 || treequality == 171) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 715) {
                    if (minequality == 77 || minequality == 177) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 77 || treequality == 177) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 716) {
                    if (minequality == 178) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 178) {
                        AdvObjects.Add(6);
                    }

                }
                else if (assistItem == 717) {
                    if (minequality == 13 || minequality == 113) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 13 || treequality == 113) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 718) {
                    if (minequality == 14 || minequality == 114) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 14 || treequality == 114) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 719) {
                    if (minequality == 21 || minequality == 121) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 21 || treequality == 121) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 720) {
                    if (minequality == 39 || minequality == 139) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 39 || treequality == 139) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 721) {
                    if (minequality == 35 || minequality == 135) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 35 || treequality == 135) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 722) {
                    if (minequality == 52 || minequality == 152) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 52 || treequality == 152) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 723) {
                    if (minequality == 53 || minequality == 153) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 53 || treequality == 153) {
                        AdvObjects.Add(6);
                    }
                }
                else if (assistItem == 724) {
                    if (minequality == 72 || minequality == 172) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 72 || treequality == 172) {
                        AdvObjects.Add(6);
                    }

                }
                else if (assistItem == 725) {
                    if (minequality == 78) {
                        AdvObjects.Add(5);
                    }
                    else if (treequality == 78) {
                        AdvObjects.Add(6);
                    }
                }
                
            }
            // Only fills the tenth slot if the assist item added nothing. The two percentages
            // stack. With 10 and 35 (15 plus 20), a roll of 20 gives code 6, a roll of 5 gives
            // code 5, and a roll of 60 falls through to a normal weighted pick.
            if (AdvObjects.Count < 10) {
                if (chance < chestchance) {
                    AdvObjects.Add(5);
                }
                else if (chance < chestchance + foodchance) {
                    AdvObjects.Add(6);
                }
                else {
                    AdvObjectsAdd(ref AdvObjects);
                }
            }
        }
    }

    /// <summary>
    /// Appends one code by weighted choice. The roll is compared against running sums of the rate
    /// fields. With enemy 50, mine 20, tree 20, chest 5, mimic 0 and food 5, a roll of 72 fails the
    /// enemy test (50) and the mine test (70) and lands on tree (below 90). If every rate is 0, the
    /// roll is 0, every test fails and food is chosen.
    /// </summary>
    private void AdvObjectsAdd(ref List<int> AdvObjects) {
        float totalrate = enemyrate+minerate+treerate+chestrate+mimicorate+foodrate;
        float myrate = UnityEngine.Random.Range(0, totalrate);
        if (myrate < enemyrate) {
            // Enemy kind 0–4, later used as the offset into columns 5–9.
            int myenemy = UnityEngine.Random.Range(0, 5);
            if (AdvID == 0) {
                if (AdvObjects.Count < 5) {
                    // On adventure 0, the first five slots become enemy kind 0 when the stuff's
                    // four summed attributes are under 60.
                    if (Mystuff.Attribute_o[1] + Mystuff.Attribute_o[2] + Mystuff.Attribute_o[3] + Mystuff.Attribute_o[4] < 60) {
                        myenemy = 0;
                    }
                }
            }
            AdvObjects.Add(myenemy);
        }
        else if (myrate < enemyrate + minerate) {
            AdvObjects.Add(AF.AdvCode[1]);
        }
        else if (myrate < enemyrate + minerate + treerate) {
            AdvObjects.Add(AF.AdvCode[2]);
        }
        else if (myrate < enemyrate + minerate + treerate + chestrate) {
            AdvObjects.Add(AF.AdvCode[3]);
        }
        else if (myrate < enemyrate + minerate + treerate + chestrate + mimicorate) {
            AdvObjects.Add(AF.AdvCode[4]);
        }
        else {
            AdvObjects.Add(AF.AdvCode[5]);
        }
    }

    /// <summary>
    /// Finds the horizontal offset that places the scene relative to the screen's left side. Aspect
    /// ratios of 1.5 or narrower use a fixed −234. Wider screens scale to 320 units of height. For
    /// 1920×1080, the rate is 3.375, the width is about 568.9 units, and the offset is −284.4 + 6 ≈
    /// −278.4.
    /// </summary>
    private void LocateScreenPosition() {
        float screenResolution = (float)Screen.width / (float)Screen.height;
        if (screenResolution == 1.5f) {
            ScreenPosition = new Vector3(-234, 0, 0);
        }
        else if (screenResolution < 1.5f) {
            ScreenPosition = new Vector3(-234, 0, 0);
        }
        else {
            float rate = Screen.height / 320f;
            ScreenPosition = new Vector3(-(Screen.width / rate) / 2 + 6, 0, 0);
        }
    }

    /// <summary>
    /// Turns each code in `AdvObjects` into a sprite at `ItemLocations[i+2]`. Each branch must add
    /// exactly one object, so that `GOs[i]` matches slot i and the following `GOs[i]` lines reach
    /// the object just made.
    /// </summary>
    private void CreateObjects() {
        GOs = new List<GameObject>();
        // This tutorial state replaces the whole random layout with a fixed sequence that
        // alternates enemy kind 0 with the other encounter types.
        if (AF.User.tutorial == 9) {
            AdvObjects[0] = 0;
            AdvObjects[1] = AF.AdvCode[1];
            AdvObjects[2] = 0;
            AdvObjects[3] = AF.AdvCode[2];
            AdvObjects[4] = 0;
            AdvObjects[5] = AF.AdvCode[5];
            AdvObjects[6] = 0;
            AdvObjects[7] = AF.AdvCode[3];
            AdvObjects[8] = 0;
            AdvObjects[9] = 0;
        }
        // Adventures from 32 on turn mimic codes into a random enemy kind 0–3 and always end with
        // code 5.
        if (AdvID >= 32) {
            for (int i = 0; i < AdvObjects.Count; i++) {
                if (AdvObjects[i] >= AF.AdvCode[4]&&AdvObjects[i]<AF.AdvCode[5]) {
                    AdvObjects[i] = UnityEngine.Random.Range(0, 4);
                }
            }
            AdvObjects[9] = 5;
        }
        for (int i = 0; i < 10; i++) {
            GameObject Go = null;
            int AdvH = AdvObjects[i];
            // Adventure 0 shows mimics as enemy kind 0 at spawn time only; `AdvObjects` keeps the
            // mimic code.
            if (AdvID == 0 && AdvH >= AF.AdvCode[4] && AdvH < AF.AdvCode[5]) {
                AdvH = 0;
            }
            if (AdvH < 5) {
                // Values above 200 or 100 select prefab value−200 or value−100, while `EnemyID`
                // keeps the full value. For example, 215 uses prefab 15 with `EnemyID` 215. Values
                // of 100 or less set no `EnemyID`.
                int enemyqual = Int32.Parse(AdvantureData[5 + AdvH]);
                if (enemyqual > 200) {
                    Go = AF.item.Enemy_prefab[enemyqual - 200];
                    GOs.Add((GameObject)Instantiate(Go, UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition, Quaternion.identity));
                    GOs[i].transform.SetParent(UA.AdvantureBase[itemID].transform);
                    GOs[i].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                    GOs[i].GetComponent<SpriteRenderer>().sortingOrder = 2;
                    GOs[i].GetComponent<EnemyAnimator>().EnemyID = enemyqual;
                }
                else if (enemyqual > 100) {
                    Go = AF.item.Enemy_prefab[enemyqual - 100];
                    GOs.Add((GameObject)Instantiate(Go, UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition, Quaternion.identity));
                    GOs[i].transform.SetParent(UA.AdvantureBase[itemID].transform);
                    GOs[i].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                    GOs[i].GetComponent<SpriteRenderer>().sortingOrder = 2;
                    GOs[i].GetComponent<EnemyAnimator>().EnemyID = enemyqual;
                }
                else {
                    Go = AF.item.Enemy_prefab[enemyqual];
                    GOs.Add((GameObject)Instantiate(Go, UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition, Quaternion.identity));
                    GOs[i].transform.SetParent(UA.AdvantureBase[itemID].transform);
                    GOs[i].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                    GOs[i].GetComponent<SpriteRenderer>().sortingOrder = 2;
                }
            }
            else if (AdvH < 7) {
                // Codes 5 and 6 read columns 24 and 25, the same quality values that
                // `LocateAdvObjects` matched against the assist item.
                int enemyqual = Int32.Parse(AdvantureData[AdvH + 19]);
                // Three quality values get dedicated prefabs with their own placement offsets. 77
                // and 177 share prefab 77 but keep distinct IDs.
                if (enemyqual == 77||enemyqual==177) {
                    GOs.Add((GameObject)Instantiate(AF.item.Enemy_prefab[77], UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition+new Vector3(35,40,0), Quaternion.identity));
                    GOs[i].transform.SetParent(UA.AdvantureBase[itemID].transform);
                    GOs[i].GetComponent<EnemyAnimator>().EnemyID = enemyqual;
                }
                else if (enemyqual == 78) {
                    GOs.Add((GameObject)Instantiate(AF.item.Enemy_prefab[78], UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition + new Vector3(57, 42, 0), Quaternion.identity));
                    GOs[i].transform.SetParent(UA.AdvantureBase[itemID].transform);
                }
                else if (enemyqual == 178) {
                    GOs.Add((GameObject)Instantiate(AF.item.Enemy_prefab[79], UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition + new Vector3(80, 42, 0), Quaternion.identity));
                    GOs[i].transform.SetParent(UA.AdvantureBase[itemID].transform);
                }
                else if (enemyqual > 200) {
                    Go = AF.item.Enemy_prefab[enemyqual - 200];
                    GOs.Add((GameObject)Instantiate(Go, UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition, Quaternion.identity));
                    GOs[i].transform.SetParent(UA.AdvantureBase[itemID].transform);
                    GOs[i].GetComponent<EnemyAnimator>().EnemyID = enemyqual;
                }
                else if (enemyqual > 100) {
                    Go = AF.item.Enemy_prefab[enemyqual - 100];
                    GOs.Add((GameObject)Instantiate(Go, UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition, Quaternion.identity));
                    GOs[i].transform.SetParent(UA.AdvantureBase[itemID].transform);
                    GOs[i].GetComponent<EnemyAnimator>().EnemyID = enemyqual;
                }
                else {
                    Go = AF.item.Enemy_prefab[enemyqual];
                    GOs.Add((GameObject)Instantiate(Go, UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition, Quaternion.identity));
                    GOs[i].transform.SetParent(UA.AdvantureBase[itemID].transform);
                }
                // Sorting is applied inside a try block, so an object of this kind without a
                // `SpriteRenderer` does not stop the loop. Any exception is ignored.
                try {
                    GOs[i].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                    GOs[i].GetComponent<SpriteRenderer>().sortingOrder = 2;
                }
                catch {
                }
            }
            else if (AdvH < AF.AdvCode[2]) {
                int minequal = Int32.Parse(AdvantureData[28]);
                Go = AF.item.Mine[minequal];
                GOs.Add((GameObject)Instantiate(Go, UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition, Quaternion.identity));
                GOs[i].transform.parent = UA.AdvantureBase[itemID].transform;
                GOs[i].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                GOs[i].GetComponent<SpriteRenderer>().sortingOrder = 1;
            }
            else if (AdvH < AF.AdvCode[3]) {
                int treequal = Int32.Parse(AdvantureData[29]);
                Go = AF.item.Tree[treequal];
                GOs.Add((GameObject)Instantiate(Go, UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition, Quaternion.identity));
                GOs[i].transform.parent = UA.AdvantureBase[itemID].transform;
                GOs[i].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                GOs[i].GetComponent<SpriteRenderer>().sortingOrder = 1;
            }
            else if (AdvH < AF.AdvCode[4]) {
                // `AdvID` modulo 4 picks the chest variant: remainders 0 and 2 use chest 0, and 1
                // and 3 use chest 1.
                int quality = AdvID % 4;
                int chestqual = 0;
                if (quality == 0 || quality == 2) {
                    chestqual = 0;
                }
                else {
                    chestqual = 1;
                }
                Go = AF.item.Chest[chestqual];
                GOs.Add((GameObject)Instantiate(Go, UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition, Quaternion.identity));
                GOs[i].transform.parent = UA.AdvantureBase[itemID].transform;
                GOs[i].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                GOs[i].GetComponent<SpriteRenderer>().sortingOrder = 1;
            }
            else if (AdvH < AF.AdvCode[5]) {
                // Remainders 0–3 map to mimic IDs 0, 1, 100 and 101. The prefab index drops the
                // 100, but `EnemyID` keeps it, matching the enemy convention above.
                int quality = AdvID % 4;
                int micvar = 0;
                if (quality == 0) {
                    micvar = 0;
                }
                else if (quality == 1) {
                    micvar = 1;
                }
                else if (quality == 2) {
                    micvar = 100;
                }
                else if (quality == 3) {
                    micvar = 101;
                }
                int micvar2 = micvar;
                if (micvar >= 100) {
                    micvar2 -= 100;
                }
                Go = AF.item.Enemy_prefab[micvar2];
                GOs.Add((GameObject)Instantiate(Go, UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition, Quaternion.identity));
                GOs[i].transform.parent = UA.AdvantureBase[itemID].transform;
                GOs[i].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                GOs[i].GetComponent<SpriteRenderer>().sortingOrder = 2;
                GOs[i].GetComponent<EnemyAnimator>().EnemyID = micvar;
            }
            else if (AdvH < AF.AdvCode[6]) {
                // Picks a random food sprite and records its index in `FoodID`, so the food
                // handler can tell which food it is. Food sorts at order 4, above the other
                // encounters.
                int foodvar = UnityEngine.Random.Range(0, AF.item.Food.Count);
                Go = AF.item.Food_prefab;
                GOs.Add((GameObject)Instantiate(Go, UA.AdvantureBase[itemID].transform.position + ItemLocations[i + 2] + ScreenPosition, Quaternion.identity));
                GOs[i].transform.parent = UA.AdvantureBase[itemID].transform;
                GOs[i].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                GOs[i].GetComponent<SpriteRenderer>().sortingOrder = 4;
                GOs[i].GetComponent<FoodID>().ID = foodvar;
                GOs[i].GetComponent<SpriteRenderer>().sprite = AF.item.Food[foodvar];
            }
        }
    }

    /// <summary>
    /// Lays out seven background tiles under the item's locator and records the locator's offset
    /// for scrolling. The tile set is chosen from the `AF.AdvBG` bounds. Adventures below 32 share
    /// a set per group of four IDs; later ones use one set each.
    /// </summary>
    private void CreateBGs() {
        BGs = new List<GameObject>();
        for (int i = 0; i < 7; i++) {
            int chance = 0;
            if (AdvID<32) {
                // Integer `Random.Range` excludes its upper bound, so tiles come from
                // `AF.AdvBG[k]` up to but not including `AF.AdvBG[k+1]`.
                chance = UnityEngine.Random.Range(AF.AdvBG[AdvID/4],AF.AdvBG[AdvID/4+1]);
            }
            else {
                chance = UnityEngine.Random.Range(AF.AdvBG[AdvID - 32], AF.AdvBG[AdvID - 32 + 1]);
            }
            GameObject BG = (GameObject)Instantiate(AF.item.BGs[chance], Vector3.zero, Quaternion.identity);
            BG.transform.SetParent(UA.BGsLocator[itemID].transform);
            // Tiles sit 256 units apart, starting at (128, 48) in local space: seven tiles span
            // 1792 units, more than the 9×128 scrolled over a run.
            BG.transform.localPosition = new Vector3(256 * i, 0, 0) + new Vector3(128, 48, 0);
            BGs.Add(BG);
        }
        // Taken after the tiles are parented, relative to the adventure base. `Update` adds it
        // back to the base when scrolling.
        BGposition = UA.BGsLocator[itemID].transform.position - UA.AdvantureBase[itemID].transform.position;

        if (AdvID < 32) {
            // The particle effect is placed midway between the first two tiles and uses the same
            // group index as the tile set.
            Partical = (GameObject)Instantiate(AF.item.ParticalAdvantureBG[AdvID/4], (BGs[0].transform.position + BGs[1].transform.position) / 2, Quaternion.identity);
            Partical.transform.parent = UA.AdvantureBase[itemID].transform;
        }
        else {
            Partical = (GameObject)Instantiate(AF.item.ParticalAdvantureBG[AdvID - 32], (BGs[0].transform.position + BGs[1].transform.position) / 2, Quaternion.identity);
            Partical.transform.parent = UA.AdvantureBase[itemID].transform;
        }
    }
}
