/*
 * Resolves the non-damage and special skills of a battle turn and the removal of a defeated enemy,
 * both as coroutines. OtherSkills first picks who acts and who is hit. It then runs the branch for
 * the skill ID, which plays a particle effect and waits half a second before changing status,
 * healing, stealing or dealing damage. Every branch is awaited with StartCoroutine, so messages
 * and effects finish in order before OtherSkillsAnimatorEnd closes the turn. DestroyEnemy reads
 * the shared position index into GOs to update the defeat records and points, remove the enemy
 * object and grant its loot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Mono.Data.Sqlite;
using System.Data;


public partial class AdvantureControl : MonoBehaviour
{
    //獨立技能
    IEnumerator OtherSkills(bool IsStuff, bool hitself, int skillID)
    {

        StuffClass hitter = new StuffClass();
        StuffClass hittee = new StuffClass();
        GameObject hitter_body;
        GameObject hittee_body;
        // IsStuff means the player's Mystuff acts and the target is the enemy at GOs[position];
        // otherwise the roles swap. hitself makes the actor its own target for self-buffs and
        // self-heals.
        if (IsStuff)
        {
            hitter = Mystuff;
            hitter_body = Stuff;
            if (hitself)
            {
                hittee = hitter;
                hittee_body = hitter_body;
            }
            else
            {
                hittee = Myenemy;
                hittee_body = GOs[position];
            }
        }
        else
        {
            hitter = Myenemy;
            hitter_body = GOs[position];
            if (hitself)
            {
                hittee = hitter;
                hittee_body = hitter_body;
            }
            else
            {
                hittee = Mystuff;
                hittee_body = Stuff;
            }
        }
        // Every skill, including an ID that matches no branch, waits here before
        // OtherSkillsAnimatorEnd runs at the end.
        yield return new WaitForSeconds(0.5f);
        #region 回復技

        if (skillID >= 401 && skillID <= 403)//單體回復
        {
            InstanPartical(AF.item.Partical_Advanture[0], hitter_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            int gethurt = 0;
            // Heals a tenth of Attribute[0] per level above 400, rounded half up by adding 0.5
            // before the int cast. For example, skill 402 with Attribute[0] = 200 gives 200 * 0.1
            // * 2 + 0.5 = 40.5, which becomes 40.
            gethurt = (int)(hitter.Attribute[0] * 0.1 * (skillID - 400) + 0.5);
            yield return StartCoroutine(ShowGetHeal(hitter_body, hitter, gethurt, false));
        }
        #endregion

        #region 狀態相關

        if (skillID == 404 || skillID == 405)//移除狀態異常
        {
            InstanPartical(AF.item.Partical_Advanture[57], hitter_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            // Only one branch can run. If the matching status is already zero, the skill only
            // shows its particle.
            if (hitter.Statu[0] > 0 && skillID == 404)
            {
                // If the actor has skill 293, Statu[0] is left unchanged and only the message is
                // shown.
                if (hitter.skills.Contains(293))
                {
                    yield return StartCoroutine(ShowText(AF.MC.GetString(157)));//迷香無效
                }
                else
                {
                    yield return StartCoroutine(ShowText(hitter.Name + AF.MC.GetString(155)));//消除迷香
                    hitter.Statu[0] = 0;
                }
            }
            else if (hitter.Statu[2] > 0 && skillID == 405)
            {
                yield return StartCoroutine(ShowText(hitter.Name + AF.MC.GetString(156)));//慢動無效
                hitter.Statu[2] = 0;
            }
        }
        if (skillID >= 406 && skillID <= 409)//木火土金之力
        {
            InstanPartical(AF.item.Partical_Advanture[52], hitter_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            // Maps skills 406 to 409 onto status IDs 12 to 15, each with a value of 4.
            yield return StartCoroutine(PutStatusIntoSC(hitter, skillID - 406 + 12, 4));
        }
        if (skillID >= 425 && skillID <= 426)//元金之力
        {
            InstanPartical(AF.item.Partical_Advanture[52], hitter_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            // Maps skills 425 and 426 onto status IDs 16 and 17 with a value of 5.
            yield return StartCoroutine(PutStatusIntoSC(hitter, skillID - 425 + 16, 5));
        }

        if (skillID == 436)//偷取金幣
        {
            InstanPartical(AF.item.Partical_Advanture[58], hittee_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(hittee, 34, 1));
        }

        if (skillID == 410)//偷竊
        {
            // Stealing only works when a Stuff actor targets a non-Stuff target. An enemy casting
            // it does nothing beyond the closing animator call.
            if (hitter.Stuff)//玩家無法被偷
            {
                if (!hittee.Stuff)
                {
                    InstanPartical(AF.item.Partical_Advanture[58], hittee_body.transform.position + new Vector3(0, 15f, 0));
                    yield return new WaitForSeconds(0.5f);
                    // The steal flag is set on the target after a successful steal, so each target
                    // can be robbed only once.
                    if (hittee.steal)
                    {
                        yield return StartCoroutine(ShowText(AF.MC.GetString(159)));//偷取失敗
                    }
                    else
                    {
                        List<int> skillAdd = new List<int>();

                        // Item slot 0 of the enemy's table row is always taken.
                        skillAdd.Add(AF.Sys.ReadInt("enemy", "item" + 0.ToString(), hittee.StuffID));
                        if (Mystuff.StuffID == 10)//如果是盜賊
                        {
                            // Random.Range with int bounds excludes the upper bound, so this adds
                            // one extra item from slot 0, 1 or 2.
                            skillAdd.Add(AF.Sys.ReadInt("enemy", "item" + Random.Range(0, 3).ToString(), hittee.StuffID));
                        }
                        // EnemyAvailable stores its flags as the strings "0" and "1". Index 1
                        // records that slot 0 has been seen, and indexes 2 and 3 record slots 1
                        // and 2.
                        if (AF.User.EnemyAvailable[hittee.StuffID][1] == 0.ToString())
                        {
                            AF.User.EnemyAvailable[hittee.StuffID][1] = 1.ToString();
                        }
                        for (int i = 1; i < 3; i++)
                        {
                            // The int range gives 0 to 99, so a drop rate of 30 succeeds on 30 of
                            // the 100 values. Slots 1 and 2 roll independently, so one steal can
                            // yield several items.
                            float odds = Random.Range(0, 100);
                            if (odds < AF.EnemyDropRate[i])
                            {
                                skillAdd.Add(AF.Sys.ReadInt("enemy", "item" + i.ToString(), hittee.StuffID));
                                if (AF.User.EnemyAvailable[hittee.StuffID][1 + i] == 0.ToString())
                                {
                                    AF.User.EnemyAvailable[hittee.StuffID][1 + i] = 1.ToString();
                                }
                            }
                        }

                        // All rolled items are added in one call after the rolls are done.
                        AdditemIntoInventory(skillAdd);

                        yield return new WaitForSeconds(0.5f);

                        hittee.steal = true;

                    }
                }
                else
                {
                    yield break;
                }
            }
        }

        if (skillID == 412)//風盾
        {
            InstanPartical(AF.item.Partical_Advanture[59], hitter_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(hitter, 23, 2));
        }

        #endregion

        #region 傷害
        if (skillID == 413)//光束
        {
            InstanPartical(AF.item.Partical_Advanture[14], hittee_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            // Random.Range(4, 6) yields 4 or 5, because the upper bound is excluded.
            yield return StartCoroutine(PutStatusIntoSC(hittee, 0, Random.Range(4, 6)));
        }
        if (skillID == 414)//黑洞
        {
            InstanPartical(AF.item.Partical_Advanture[10], hittee_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(hittee, 2, Random.Range(4, 6)));
        }
        if (skillID == 415)//吸魂
        {
            InstanPartical(AF.item.Partical_Advanture[60], hitter_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            // Skills 415 and 416 apply the same status 24 to the actor. They differ only in the
            // heal: 20% of Attribute[0] for 415, 50% for 416, both truncated.
            yield return StartCoroutine(PutStatusIntoSC(hitter, 24, 1));
            int HP_percent = 0;
            HP_percent = (int)(hitter.Attribute[0] * 0.2f);
            yield return StartCoroutine(ShowGetHeal(hitter_body, hitter, HP_percent, false));

        }
        if (skillID == 416)//傷手
        {
            InstanPartical(AF.item.Partical_Advanture[60], hitter_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(hitter, 24, 1));
            int HP_percent = 0;
            HP_percent = (int)(hitter.Attribute[0] * 0.5f);
            yield return StartCoroutine(ShowGetHeal(hitter_body, hitter, HP_percent, false));
        }
        if (skillID == 418)//力量削弱
        {
            InstanPartical(AF.item.Partical_Advanture[61], hittee_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            // Random.Range(3, 5) yields 3 or 4.
            yield return StartCoroutine(PutStatusIntoSC(hittee, 25, Random.Range(3, 5)));
        }
        if (skillID >= 419 && skillID <= 421)//自爆攻擊木
        {
            InstanPartical(AF.item.Partical_Advanture[55], hitter_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            // Skills 419 to 421 map onto status IDs 26 to 28 with a value of 1. Skills 422 to 424
            // below map onto 29 to 31 with a value of 2.
            yield return StartCoroutine(PutStatusIntoSC(hitter, skillID - 419 + 26, 1));
        }
        if (skillID >= 422 && skillID <= 424)//自爆攻擊金
        {
            InstanPartical(AF.item.Partical_Advanture[62], hitter_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(hitter, skillID - 422 + 29, 2));
        }
        #endregion

        #region 特殊攻擊

        if (skillID == 427)//通靈
        {
            InstanPartical(AF.item.Partical_Advanture[23], hitter_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(hitter, 32, 1));
        }
        if (skillID == 428)//洗腦
        {
            InstanPartical(AF.item.Partical_Advanture[63], hitter_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(hitter, 33, 1));
        }

        if (skillID == 429)//召喚生物
        {
            InstanPartical(AF.item.Partical_Advanture[11], hittee_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            int odds = Random.Range(0, 100);
            if (odds < 70)
            {
                // The 70% branch applies status 1 with a value of 2 or 3; the other 30% only shows
                // the failure message.
                yield return StartCoroutine(PutStatusIntoSC(hittee, 1, Random.Range(2, 4)));
            }
            else
            {
                yield return StartCoroutine(ShowText(AF.MC.GetString(157)));//失敗
            }
        }
        if (skillID == 430)//斷魂
        {
            GameObject oo;
            // Instantiated by hand rather than through InstanPartical so the effect can be
            // mirrored. It is parented under UA and tracked in Prefabs like the other effects.
            oo = Instantiate(AF.item.Partical_Advanture[64], hitter_body.transform.position + new Vector3(0, 15f, 0), Quaternion.identity) as GameObject;
            oo.transform.parent = UA.transform;
            Prefabs.Add(oo);
            if (IsStuff == false)
            {
                // Flipping the z scale mirrors the effect when the enemy is the caster.
                oo.transform.localScale = new Vector3(1f, 1f, -1f);
            }
            yield return new WaitForSeconds(0.5f);
            // Skills 430 and 431 pass the fixed amounts 99 and 999 to ShowGetHurt. Skill 432
            // passes the actor's own current HP.
            yield return StartCoroutine(ShowGetHurt(hittee_body, hitter, hittee, false, 99, false));
        }
        if (skillID == 431)//暗雷
        {
            InstanPartical(AF.item.Partical_Advanture[65], hittee_body.transform.position);
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(ShowGetHurt(hittee_body, hitter, hittee, false, 999, false));
        }
        if (skillID == 432)//噬骨
        {
            InstanPartical(AF.item.Partical_Advanture[66], hitter_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(ShowGetHurt(hittee_body, hitter, hittee, false, hitter.HP, false));
        }
        if (skillID == 433)//斬妖
        {
            InstanPartical(AF.item.Partical_Advanture[67], hittee_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            int odds = Random.Range(0, 100);
            // When the player strikes the enemy at position 9 that is a BigBoss, or any position-9
            // enemy once AdvID is 32 or more, odds is forced to 100. This makes every roll below
            // fail, and the same guard is repeated for skills 434 and 435.
            if (IsStuff && position == 9)
            {
                if (GOs[9].GetComponent<EnemyAnimator>().BigBoss || AdvID >= 32)
                {
                    odds = 100;
                }
            }
            if (odds < 60)
            {
                // Takes a quarter of the target's current HP, rounded half up. For example, HP 90
                // gives 22.5 + 0.5 = 23.
                int damage = (int)(hittee.HP * 0.25 + 0.5);
                yield return StartCoroutine(InstantKill(hittee_body, hitter, hittee, false, damage));
            }
            else
            {
                yield return StartCoroutine(ShowText(AF.MC.GetString(157)));//失敗
            }
        }
        if (skillID == 434)//斬惡
        {
            InstanPartical(AF.item.Partical_Advanture[67], hittee_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            int odds = Random.Range(0, 100);
            if (IsStuff && position == 9)
            {
                if (GOs[9].GetComponent<EnemyAnimator>().BigBoss || AdvID >= 32)
                {
                    odds = 100;
                }
            }
            if (odds < 40)
            {
                // With a 40% chance, deals half the target's current HP. For example, HP 90 gives
                // 45.5, which becomes 45.
                int damage = (int)(hittee.HP * 0.5 + 0.5);
                yield return StartCoroutine(InstantKill(hittee_body, hitter, hittee, false, damage));

            }
            else
            {
                yield return StartCoroutine(ShowText(AF.MC.GetString(157)));//失敗
            }
        }
        if (skillID == 435)//斬
        {
            InstanPartical(AF.item.Partical_Advanture[67], hittee_body.transform.position + new Vector3(0, 15f, 0));
            yield return new WaitForSeconds(0.5f);
            int odds = Random.Range(0, 100);
            if (IsStuff && position == 9)
            {
                if (GOs[9].GetComponent<EnemyAnimator>().BigBoss || AdvID >= 32)
                {
                    odds = 100;
                }
            }
            if (odds < 20)
            {
                // The 20% chance passes the target's whole current HP to InstantKill.
                int damage = hittee.HP;
                yield return StartCoroutine(InstantKill(hittee_body, hitter, hittee, false, damage));

            }
            else
            {
                yield return StartCoroutine(ShowText(AF.MC.GetString(157)));//失敗
            }
        }
        #endregion
        // Runs after whichever branch matched, so the turn always hands back its animation state
        // with a delay of 1f.
        OtherSkillsAnimatorEnd(IsStuff, 1f);

    }

    //消除敵人
    IEnumerator DestroyEnemy()
    {

        // The ID is read from the enemy object before it is destroyed below, because the later
        // records and loot calls depend on it.
        int EnemyID = GOs[position].GetComponent<EnemyAnimator>().EnemyID;

        // Index 0 of the EnemyAvailable row marks the enemy as encountered, using the string "1".
        if (AF.User.EnemyAvailable[EnemyID][0] == 0.ToString())
        {
            AF.User.EnemyAvailable[EnemyID][0] = 1.ToString();

        }
        // Defeat counts are stored per enemy and per stuffID as strings, so each one is parsed,
        // incremented and written back. A non-numeric entry would make int.Parse throw.
        AF.User.StuffEnemy[EnemyID][stuffID] = (1 + int.Parse(AF.User.StuffEnemy[EnemyID][stuffID])).ToString();
        GOs[position].GetComponent<Self_shaking>().act(0.03f, 50);
        // Adds the enemy's jp value from the table to JP while the component can still be read.
        JP += AF.Sys.ReadInt("enemy", "jp", GOs[position].GetComponent<EnemyAnimator>().EnemyID);
        yield return StartCoroutine(ShowText(Mystuff.Name + AF.MC.GetString(70/*打倒了*/) + Myenemy.Name));
        AF.MC.RenewInfo(Mystuff.PlainName + AF.MC.GetString(276/*打敗*/) + Myenemy.Name);
        // The object is destroyed only after the defeat message, so the shake and the text play on
        // a visible enemy.
        Destroy(GOs[position]);
        yield return StartCoroutine(ShowText(Myenemy.Name + AF.MC.GetString(71)));//逃跑了
        PutEnemyIntoInventory(EnemyID);
        CheckEnemyAchievement(EnemyID);


        if (EnemyID == 2)
        {
            // The count was incremented above, so the third defeat of enemy 2 recorded under
            // stuffID 2 moves tutorial step 9 to 10 and switches the tutor UI.
            if (AF.User.tutorial == 9 && int.Parse(AF.User.StuffEnemy[2][2]) >= 3)
            {
                AF.User.tutorial = 10;
                AF.MC.StopShowingTutor();
                AF.MC.SetTutorUI(32);
                AF.UI_s.tutorial(3);
            }
        }
    }
}
