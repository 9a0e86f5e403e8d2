/*
 * Runs one side-versus-side fight as a chain of coroutines between the player's unit (Mystuff,
 * drawn by Stuff) and the current enemy (Myenemy, drawn by GOs[position]). FightNewTurn picks who
 * acts first and calls FightAct for each side. After every action it checks skill 269, defeat and
 * enemy death, then starts the next turn by yielding to a fresh FightNewTurn. MeleeAttack,
 * ShieldAttack and MagicSkills run the single actions, each choosing Provider and Receiver from
 * the IsStuff flag. They report results through MeleeAttackHitResult, MagicAttackHitResult and
 * PutStatusIntoSC, all of which change the shared Mystuff and Myenemy objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class AdvantureControl : MonoBehaviour {

	IEnumerator FightNewTurn(){
		// Both sprite positions are saved as offsets from AdvantureBase[itemID] and restored at
		// the end of the turn, so the units go back to their places relative to the base even if
		// the base has moved in the meantime.
		Vector3 enemyPosition = GOs [position].transform.position - UA.AdvantureBase [itemID].transform.position;
		Vector3 StuffPosition = Stuff.transform.position - UA.AdvantureBase [itemID].transform.position;
		// The retreat flag is only read here, at the start of a turn. StopAllCoroutines also ends
		// this coroutine's callers, so PullOut takes over and nothing else from the fight keeps
		// running.
		if (pullout) {
			StopAllCoroutines ();
			StartCoroutine (PullOut ());
			yield break;
		}

		int skillStuff = rollSkills(Mystuff);
		int skillEnemy = rollSkills(Myenemy);
		bool AttackOrder;

		// If either side rolled one of these skill IDs, speed is not compared. The player's unit
		// goes first when it rolled one of them, even if the enemy did too. Otherwise the enemy
		// goes first.
		if (skillStuff == 415 || skillStuff == 416 || skillEnemy == 415 || skillEnemy == 416 || skillStuff == 419 || skillStuff == 420 || skillStuff == 421 || skillEnemy == 419 || skillEnemy == 420 || skillEnemy == 421 || skillEnemy == 427 || skillStuff == 427 || skillEnemy == 428 || skillStuff == 428 || skillStuff == 436 || skillEnemy == 436) { //火球術、炎の矢、蛇王の宝玉も使ってたら速度判定を行わない
			if (skillStuff == 415 || skillStuff == 416 || skillStuff == 419 || skillStuff == 420 || skillStuff == 421 || skillStuff == 427 || skillStuff == 428 || skillStuff == 436) {
				AttackOrder = true;
			} else {
				AttackOrder = false;

			}
		} else if (skillStuff == 16 || skillStuff == 17 || skillEnemy == 16 || skillEnemy == 17) {//逃走するなら先攻判定の速度を変更する
			// The speed changes are made on overrideM and overrideE, which AttackFirst receives
			// instead of Mystuff and Myenemy, so the units used in the fight are not slowed down.
			StuffClass overrideM = new StuffClass ();
			StuffClass overrideE = new StuffClass ();
			AF.StuffDB.PutSCinSC (ref overrideM, Mystuff);
			AF.StuffDB.PutSCinSC (ref overrideE, Myenemy);

			// Skill 16 halves Attribute[2] and rounds: 7 gives 7*0.5+0.5=4.0, so 4. Skill 17 sets
			// it to 0.
			if (skillStuff == 16) {
				overrideM.Attribute [2] = (int)(overrideM.Attribute [2] * 0.5f + 0.5f);
			} else if (skillStuff == 17) {
				overrideM.Attribute [2] = 0;
			}

			if (skillEnemy == 16) {
				overrideE.Attribute [2] = (int)(overrideE.Attribute [2] * 0.5f + 0.5f);
			} else if (skillEnemy == 17) {
				overrideE.Attribute [2] = 0;
			}
			AttackOrder = AF.fomula.AttackFirst (overrideM, overrideE);
		} else {
			AttackOrder = AF.fomula.AttackFirst (Mystuff, Myenemy);
		}

		// Skill 206 is applied after every other rule, so a unit that has it always acts first.
		if (Mystuff.skills.Contains (206)) {
			AttackOrder = true;
		}

		// Both branches run the same checks after each action. CheckSkill269 runs before the HP
		// test, so any HP it gives back is seen. The player's death is tested before the enemy's,
		// so if both reach zero the fight is failed.
		if (AttackOrder) {
			yield return StartCoroutine (FightAct (true, skillStuff, false));
			//反射の呪いが発生した場合に発動するチェック（反射魔法ではありません）
			if (Mystuff.HP <= 0 && Mystuff.skills.Contains ((int)AF.SkillList.autorevive)) {
				yield return StartCoroutine (CheckSkill269 (Mystuff, Stuff));
			}
			//非常のコインが発動しMyStuffが死んだ場合はFailedに飛ばされない
			if (Mystuff.HP <= 0) {
				Failed ();
				yield break;
			}
			//反射の呪いが発生した場合に発動するチェック（反射魔法ではありません）
			if (Myenemy.HP <= 0 && Myenemy.skills.Contains ((int)AF.SkillList.autorevive)) {
				yield return StartCoroutine (CheckSkill269 (Myenemy, GOs [position]));
			}
			if (Myenemy.HP <= 0) {
				yield return StartCoroutine (DestroyEnemy ());
				// After an enemy dies, only the player's stats and status panel are refreshed, and
				// skill 270 is checked only for the player's unit.
				AF.RS.RenewStatusInStuffClass (ref Mystuff);
				MyStuffStatus.GetComponent <Self_showstatus> ().Renew ();
				yield return StartCoroutine (CheckSkill270 (Mystuff, Stuff));
				yield break;
			}
			yield return StartCoroutine (FightAct (false, skillEnemy,false));
			//反射の呪いが発生した場合に発動するチェック（反射魔法ではありません）
			if (Mystuff.HP <= 0 && Mystuff.skills.Contains ((int)AF.SkillList.autorevive)) {
				yield return StartCoroutine (CheckSkill269 (Mystuff, Stuff));
			}
			//非常のコインが発動しMyStuffが死んだ場合はFailedに飛ばされない
			if (Mystuff.HP <= 0) {
				Failed ();
				yield break;
			}
			//反射の呪いが発生した場合に発動するチェック（反射魔法ではありません）
			if (Myenemy.HP <= 0 && Myenemy.skills.Contains ((int)AF.SkillList.autorevive)) {
				yield return StartCoroutine (CheckSkill269 (Myenemy, GOs [position]));
			}
			if (Myenemy.HP <= 0) {
				yield return StartCoroutine (DestroyEnemy ());
				AF.RS.RenewStatusInStuffClass (ref Mystuff);
				MyStuffStatus.GetComponent <Self_showstatus> ().Renew ();
				yield return StartCoroutine (CheckSkill270 (Mystuff, Stuff));
				yield break;
			}
		} else {
			yield return StartCoroutine (FightAct (false, skillEnemy,false));
			//反射の呪いが発生した場合に発動するチェック（反射魔法ではありません）
			if (Mystuff.HP <= 0 && Mystuff.skills.Contains ((int)AF.SkillList.autorevive)) {
				yield return StartCoroutine (CheckSkill269 (Mystuff, Stuff));
			}
			//非常のコインが発動しMyStuffが死んだ場合はFailedに飛ばされない
			if (Mystuff.HP <= 0) {
				Failed ();
				yield break;
			}
			//反射の呪いが発生した場合に発動するチェック（反射魔法ではありません）
			if (Myenemy.HP <= 0 && Myenemy.skills.Contains ((int)AF.SkillList.autorevive)) {
				yield return StartCoroutine (CheckSkill269 (Myenemy,GOs[position]));
			}
			if (Myenemy.HP <= 0) {
				yield return StartCoroutine (DestroyEnemy ());
				AF.RS.RenewStatusInStuffClass (ref Mystuff);
				MyStuffStatus.GetComponent <Self_showstatus> ().Renew ();
				yield return StartCoroutine (CheckSkill270 (Mystuff, Stuff));
				yield break;
			}
			yield return StartCoroutine (FightAct (true, skillStuff,false));
			//反射の呪いが発生した場合に発動するチェック（反射魔法ではありません）
			if (Mystuff.HP <= 0 && Mystuff.skills.Contains ((int)AF.SkillList.autorevive)) {
				yield return StartCoroutine (CheckSkill269 (Mystuff, Stuff));
			}
			//非常のコインが発動しMyStuffが死んだ場合はFailedに飛ばされない
			if (Mystuff.HP <= 0) {
				Failed ();
				yield break;
			}
			//反射の呪いが発生した場合に発動するチェック（反射魔法ではありません）
			if (Myenemy.HP <= 0 && Myenemy.skills.Contains ((int)AF.SkillList.autorevive)) {
				yield return StartCoroutine (CheckSkill269 (Myenemy, GOs [position]));
			}
			if (Myenemy.HP <= 0) {
				yield return StartCoroutine (DestroyEnemy ());
				AF.RS.RenewStatusInStuffClass (ref Mystuff);
				MyStuffStatus.GetComponent <Self_showstatus> ().Renew ();
				yield return StartCoroutine (CheckSkill270 (Mystuff, Stuff));
				yield break;
			}
		}

		// This point is reached only when both sides survived. Skill 270 is checked for both sides
		// and both stat sets are refreshed before positions are restored.
		yield return StartCoroutine (CheckSkill270 (Mystuff, Stuff));
		yield return StartCoroutine (CheckSkill270 (Myenemy, GOs [position]));
		AF.RS.RenewStatusInStuffClass (ref Mystuff);
		AF.RS.RenewStatusInStuffClass (ref Myenemy);
		MyStuffStatus.GetComponent <Self_showstatus> ().Renew ();
		GOs [position].transform.position = enemyPosition + UA.AdvantureBase [itemID].transform.position;
		Stuff.transform.position = StuffPosition + UA.AdvantureBase [itemID].transform.position;
		// Each turn yields to the next one, so the chain only ends through a death, Failed or a
		// retreat.
		yield return StartCoroutine (FightNewTurn ());
	}

	//バトルメソッド▼
	IEnumerator MeleeAttack(bool IsStuff,bool critical,bool hitself,bool conter){
		// The new StuffClass instances are replaced straight away, so Provider and Receiver are
		// the shared Mystuff and Myenemy, and damage lands on them directly. With hitself set, the
		// attacker is also the target.
		StuffClass Provider = new StuffClass ();
		StuffClass Receiver = new StuffClass ();
		GameObject ProvGO;
		GameObject ReceGO;


		if (IsStuff) {
			Provider = Mystuff;
			ProvGO = Stuff;
			if (hitself) {	//Is this hiting myself?
				Receiver = Provider;
				ReceGO = ProvGO;
			} else {
				Receiver = Myenemy;
				ReceGO = GOs [position];
			}
		} else {
			Provider = Myenemy;
			ProvGO = GOs [position];
			if (hitself) {	//Is this hiting myself?
				Receiver = Provider;
				ReceGO = ProvGO;
			} else {
				Receiver = Mystuff;
				ReceGO = Stuff;
			}
		}

		//二刀流でのダブル攻撃処理
		bool leftweapon = false;
		bool rightweapon = false;

		if (IsStuff) {
			// Each unit has five Onuse slots starting at stuffID*5. The first two are the left and
			// right hand: stuffID 2 uses slots 10 and 11. An item code below GearCode[7] counts as
			// a weapon.
			if (AF.User.Onuse [stuffID * 5] != null) {
				if (int.Parse(AF.User.Onuse [stuffID * 5] [0]) < AF.GearCode [7]){//左手に武器を持っている
					leftweapon = true;
				}
			}
			if (AF.User.Onuse [stuffID * 5 + 1] != null) {
				if (int.Parse(AF.User.Onuse [stuffID * 5 + 1] [0]) < AF.GearCode [7]){ //右手に武器を持っている
					rightweapon = true;
				}
			}
			//盾で攻撃するスキル「盾打ち」
			if (Provider.skills.Contains (255) && Provider.Stuff) {
				if (Provider.LeftShield) {
					leftweapon = true;
				}
				if (Provider.RightShield) {
					rightweapon = true;
				}
			}
			if (leftweapon == false && rightweapon == false){  //素手でアタックしようとしてるのでバトルスキップ
				yield return StartCoroutine (ShowText (Mystuff.Name + AF.MC.GetString (68)));//武器を所持していません
				yield return StartCoroutine (ShowText (Mystuff.Name + AF.MC.GetString (69) + Myenemy.Name));//攻撃をやめました
				yield return new WaitForSeconds (0.5f);
				yield break;
			}
		} else {	//!IsStuff
			// An enemy always makes a single attack, using the left-hand pass.
			leftweapon = true;
		}

		// i0 and i1 bound the hands that attack. Both hands give 0..1, left only gives 0..0, right
		// only gives 1..1. The last argument of DamageCalculate is true only for the left-hand
		// pass.
		int i0 = 0;
		int i1 = 0;

		if (rightweapon) {
			i1 = 1;
		}
		if (leftweapon == false)
		{
			i0 = 1;
		}

		for(var i = i0; i <= i1;i++){	//最初に左手で攻撃して右手で攻撃するように
			MeleeSkillsAnimator (IsStuff, i,1f);
			if (Hit (Provider, Receiver,-1) == false) {
				yield return StartCoroutine( ShowMiss (ReceGO, Provider.Name));
			} else {
				int damage = 0;
				if (i == 0) {
					damage += AF.fomula.DamageCalculate (Provider, Receiver, critical,true);
				} else {
					damage += AF.fomula.DamageCalculate (Provider, Receiver, critical,false);
				}

				yield return new WaitForSeconds (0.5f);
				yield return StartCoroutine (ShowHits (ReceGO, critical));
				//damageはそのまま利用して相手の侮辱や負荷の呪いなどの処理を計算
				yield return StartCoroutine (MeleeAttackHitResult (IsStuff,hitself, damage,critical,conter));
				// Only between the two hits of a double attack: if either unit died from the
				// left-hand hit, the right hand does not strike.
				if (i0 == 0 && i1 == 1 && i == i0) {	//まだ左手攻撃の場合
					//Enemyやられたら直ちに処理を終了する
					if (Mystuff.HP <= 0 && Mystuff.skills.Contains ((int)AF.SkillList.autorevive)) {
						yield return StartCoroutine (CheckSkill269 (Mystuff, Stuff));
					}
					if (Mystuff.HP <= 0) {
						yield break;
					}
					//反射の呪いが発生した場合に発動するチェック（反射魔法ではありません）
					if (Myenemy.HP <= 0 && Myenemy.skills.Contains ((int)AF.SkillList.autorevive)) {
						yield return StartCoroutine (CheckSkill269 (Myenemy,GOs[position]));
					}
					if (Myenemy.HP <= 0) {
						yield break;
					}
				}

			}
		}
	}

	IEnumerator ShieldAttack(bool IsStuff){
		// The attacker does not change: the player's unit uses Mystuff against Myenemy, and the
		// enemy does the reverse.
		StuffClass Provider = new StuffClass ();
		StuffClass Receiver = new StuffClass ();
		GameObject ReceGO;

		if (IsStuff) {
			Provider = Mystuff;
			Receiver = Myenemy;
			ReceGO = GOs [position];
		} else {
			Provider = Myenemy;
			Receiver = Mystuff;
			ReceGO = Stuff;
		}

		//二刀流でのダブル攻撃処理
		bool leftweapon = false;
		bool rightweapon = false;

		if (IsStuff) {
			// A right shield counts only when a left shield is also held. The loop is therefore
			// 0..0 or 0..1, and with no left shield (i0=1, i1=0) it does not run at all.
			if (Provider.LeftShield) {
				leftweapon = true;
				if (Provider.RightShield) {
					rightweapon = true;
				}
			}
		} else {	//!IsStuff
			leftweapon = true;
		}

		// Critical is rolled once and used for both shield hits, unlike MeleeAttack, which gets it
		// from the caller.
		bool critical = AF.fomula.CriticalCauculate (Provider, Receiver);

		int i0 = 0;
		int i1 = 0;

		if (rightweapon) {
			i1 = 1;
		}
		if (leftweapon == false)
		{
			i0 = 1;
		}
		for(var i = i0; i <= i1;i++){	//最初に左手で攻撃して右手で攻撃するように
			MeleeSkillsAnimator (IsStuff, i,1f);
			if (Hit (Provider, Receiver,-1) == false) {
				yield return StartCoroutine( ShowMiss (ReceGO, Provider.Name));

			} else {
				int damage = 0;
				if (i == 0) {
					damage += AF.fomula.DamageCalculate (Provider, Receiver, critical,true);
				} else {
					damage += AF.fomula.DamageCalculate (Provider, Receiver, critical,false);
				}
				yield return new WaitForSeconds (0.5f);
				//damageはそのまま利用して相手の侮辱や負荷の呪いなどの処理を計算
				yield return StartCoroutine (ShowHits (ReceGO, critical));
				yield return new WaitForSeconds (0.8f);
				// Shield hits always reach MeleeAttackHitResult with the counter flag set to true.
				yield return StartCoroutine (MeleeAttackHitResult (IsStuff,false, damage, critical,true));
			}
		}
	}



	IEnumerator MagicSkills(bool IsStuff,bool hitself,int ReflectNum,int skillID,bool conter){ //反射回数を渡す

		// rate scales the value passed to MagicAttackHitResult. It only becomes 2 when skill 349
		// turns a reflection into an absorption.
		float rate = 1;

		StuffClass Provider = new StuffClass ();
		StuffClass Receiver = new StuffClass ();
		GameObject ProvGO;
		GameObject ReceGO;


		if (IsStuff) {
			Provider = Mystuff;
			ProvGO = Stuff;
			if (hitself) {	//Is this hiting myself?
				Receiver = Provider;
				ReceGO = ProvGO;
			} else {
				Receiver = Myenemy;
				ReceGO = GOs [position];
			}
		} else {
			Provider = Myenemy;
			ProvGO = GOs [position];
			if (hitself) {	//Is this hiting myself?
				Receiver = Provider;
				ReceGO = ProvGO;
			} else {
				Receiver = Mystuff;
				ReceGO = Stuff;
			}
		}
		yield return new WaitForSeconds (0.5f);
		// Statu[22] is the state given by skill 117 further down. Only skills 101–107 and 118–120,
		// and only when they are not counters, can be reflected.
		if (Receiver.Statu [22] > 0) {
			//魔法を反射した時だけ反応するスキル
			if ((skillID >= 101 && skillID <= 107) || (skillID >= 118 && skillID <= 120)) {
				if (conter == false) {
					if (Provider.skills.Contains (349)) {	//反射レッド吸収
						InstanPartical (AF.item.Partical_Advanture [21], ReceGO.transform.position + new Vector3 (0, 15, 0));
						yield return StartCoroutine (ShowSkill (349, Provider, ProvGO));
						rate = 2;
					} else if (ReflectNum > 0) {
						string skillName = "<color=#ffa500ff>" + AF.Sys.ReadString ("Skill", "name" + AF.Lang [AF.LanguageSetting], skillID) + "</color>";
						InstanPartical (AF.item.Partical_Advanture [21], ReceGO.transform.position + new Vector3 (0, 15, 0));
						yield return StartCoroutine (ShowText (Receiver.Name + AF.MC.GetString (140) + skillName));//は反射した！
						ReflectNum--;
						yield return StartCoroutine (MagicSkills (!IsStuff, hitself,ReflectNum ,skillID ,false));
						yield break;
					}
				}
			}
		}
		//～MagicSkillsAnimator~//
		if (skillID == 101 || skillID == 102 || skillID == 103) {
			if (skillID == 101) {	//回復魔法
				InstanPartical (AF.item.Partical_Advanture [20], ReceGO.transform.position + new Vector3 (0, 15, 0));
			} else if (skillID == 102) {	//上級回復魔法
				for (int i = 0; i < 3; i++) {
					InstanPartical (AF.item.Partical_Advanture [20], ReceGO.transform.position + new Vector3 (0, 15, 0) + new Vector3 (Random.Range (-10, 10), Random.Range (-10, 10), 0));
					yield return new WaitForSeconds (0.2f);
				}
			} else {	//超回復魔法
				for (int i = 0; i < 5; i++) {
					InstanPartical (AF.item.Partical_Advanture [20], ReceGO.transform.position + new Vector3 (0, 15, 0) + new Vector3 (Random.Range (-10, 10), Random.Range (-10, 10), 0));
					yield return new WaitForSeconds (0.2f);
				}
			}

			// The heal values 20/100/500 are passed on as they are, times rate. Skill 101 with
			// absorption gives 40.
			int damage = 0;
			if (skillID == 101) {
				damage = 20;
			} else if (skillID == 102) {
				damage = 100;
			} else {
				damage = 500;
			}
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine (MagicAttackHitResult (ReceGO, ProvGO, Provider, Receiver, (int)(damage*rate), skillID,ReflectNum));

		} else if (skillID == 104 || skillID == 105 || skillID == 106) {
			// Units without an element use the plain particle at index 20. Every element has three
			// prefabs in a row: with magic0 = 2, skills 104, 105 and 106 use indices 27, 28 and
			// 29.
			if (Provider.magic0 == 0) {
				if (skillID == 104) {	//無色単体魔法
					InstanPartical (AF.item.Partical_Advanture [20], ReceGO.transform.position + new Vector3 (0, 15, 0));
				} else if (skillID == 105) {	//無色上級単体
					for (int i = 0; i < 3; i++) {
						InstanPartical (AF.item.Partical_Advanture [20], ReceGO.transform.position + new Vector3 (0, 15, 0) + new Vector3 (Random.Range (-10, 10), Random.Range (-10, 10), 0));
						yield return new WaitForSeconds (0.2f);
					}
				} else {	//無色超単体
					for (int i = 0; i < 5; i++) {
						InstanPartical (AF.item.Partical_Advanture [20], ReceGO.transform.position + new Vector3 (0, 15, 0) + new Vector3 (Random.Range (-10, 10), Random.Range (-10, 10), 0));
						yield return new WaitForSeconds (0.2f);
					}
				}
			} else {

				//Make skill partical
				GameObject skillPartical;
				if (skillID == 104) {	
					if (IsStuff) {
						skillPartical = (GameObject)Instantiate (AF.item.Partical_Advanture [20 + 1 + Provider.magic0 * 3],
							ProvGO.transform.position + new Vector3 (15, 15, 0), Quaternion.identity);
						skillPartical.transform.parent = UA.transform;
						Prefabs.Add(skillPartical);
					} else {
						// Enemy casts start on the other side of the caster, and the z scale is
						// flipped so the effect points the other way. Skill 106 appears on the
						// target.
						skillPartical = (GameObject)Instantiate (AF.item.Partical_Advanture [20 + 1 + Provider.magic0 * 3],
							ProvGO.transform.position + new Vector3 (-15, 15, 0), Quaternion.identity);
						skillPartical.transform.parent = UA.transform;
						Prefabs.Add(skillPartical);
						skillPartical.transform.localScale = new Vector3 (1, 1, -1);
					}
				} else if (skillID == 105) {

					if (IsStuff) {
						skillPartical = (GameObject)Instantiate (AF.item.Partical_Advanture [21 + Provider.magic0 * 3 + 1],
							ProvGO.transform.position + new Vector3 (15, 15, 0), Quaternion.identity);
						skillPartical.transform.parent = UA.transform;
						Prefabs.Add(skillPartical);
					} else {
						skillPartical = (GameObject)Instantiate (AF.item.Partical_Advanture [21 + Provider.magic0 * 3 + 1],
							ProvGO.transform.position + new Vector3 (-15, 15, 0), Quaternion.identity);
						skillPartical.transform.parent = UA.transform;
						Prefabs.Add(skillPartical);
						skillPartical.transform.localScale = new Vector3 (1, 1, -1);
					}
				} else {
					skillPartical = (GameObject)Instantiate (AF.item.Partical_Advanture [21 + Provider.magic0 * 3 + 2],
						ReceGO.transform.position, Quaternion.identity);
					skillPartical.transform.parent = UA.transform;
					Prefabs.Add(skillPartical);
				}
			}

			int damage = 0;
			if (skillID == 104) {
				// The base power of 40/100/200 gets an extra Random.Range(MATKmin0, MATKmax0).
				// This is the int overload, so MATKmax0 itself is never rolled.
				damage = AF.fomula.MagicDamageCalculat (Provider, Receiver, Provider.magic0, 40 + Random.Range (Provider.MATKmin0, Provider.MATKmax0));
			} else if (skillID == 105) {
				damage = AF.fomula.MagicDamageCalculat (Provider, Receiver, Provider.magic0, 100 + Random.Range (Provider.MATKmin0, Provider.MATKmax0));
			} else {
				damage = AF.fomula.MagicDamageCalculat (Provider, Receiver, Provider.magic0, 200 + Random.Range (Provider.MATKmin0, Provider.MATKmax0));
			}

			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine (MagicAttackHitResult (ReceGO, ProvGO, Provider, Receiver, (int)(damage*rate), skillID,ReflectNum));

		} else if (skillID == 107 ) {
			InstanPartical (AF.item.Partical_Advanture [42], ReceGO.transform.position);
			yield return new WaitForSeconds (0.5f);
			for (int i = 0; i < 5; i++) {
				InstanPartical (AF.item.Partical_Advanture [43], ReceGO.transform.position + new Vector3 (0, 15, 0) + new Vector3 (Random.Range (-10, 10), Random.Range (-10, 10), 0));
				yield return new WaitForSeconds (0.4f);
			}
			int damage = 0;
			// Skill 107 always uses element 0, whatever the caster's own element.
			damage = AF.fomula.MagicDamageCalculat (Provider, Receiver, 0, 500 + Random.Range (Provider.MATKmin0, Provider.MATKmax0));
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine (MagicAttackHitResult (ReceGO, ProvGO, Provider, Receiver, (int)(damage*rate), skillID,ReflectNum));

		} else if (skillID == 108 || skillID == 109 || skillID == 110 || skillID == 111 || skillID == 112) {
			if (skillID == 108 || skillID == 109 || skillID == 110) {
				InstanPartical (AF.item.Partical_Advanture [44], ProvGO.transform.position + new Vector3 (0, 15, 0));
			} else {
				InstanPartical (AF.item.Partical_Advanture [45], ProvGO.transform.position + new Vector3 (0, 15, 0));
			}
			int heal = 0;
			if (skillID == 108) {
				heal = 50;
			} else if (skillID == 109) {
				heal = 200;
			} else if(skillID == 110) {
				heal = 600;
			} else if(skillID == 111) {
				// Skills 108–112 always target the caster, even on a reflection, since only skills
				// up to 107 can bounce. Skill 111 restores half of Attribute[0], rounded: 75 gives
				// 38. Skill 112 restores all of it.
				heal = (int)(Provider.Attribute [0] * 0.5f + 0.5f);
			} else {
				heal = Provider.Attribute [0];
			}
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine (MagicAttackHitResult (ProvGO,ProvGO, Provider, Provider,heal , skillID,ReflectNum));

		} else if (skillID == 113 || skillID == 114 || skillID == 115 || skillID == 116 || skillID == 117) {
			if (skillID == 113 || skillID == 115) {
				InstanPartical (AF.item.Partical_Advanture [23], ProvGO.transform.position + new Vector3 (0, 15, 0));	//青いスポットライド石化解除系,透明付与
			} else if (skillID == 117) {
				InstanPartical (AF.item.Partical_Advanture [21], ProvGO.transform.position + new Vector3 (0, 15, 0));	//赤いスポットライト行動力付与その他
			} else {
				InstanPartical (AF.item.Partical_Advanture [22], ProvGO.transform.position + new Vector3 (0, 15, 0));	//白いスポットライト防御力	
			}
			yield return new WaitForSeconds (0.5f);

			// These buffs go on the caster for 3 turns. 113→18, 114→19, 115→20, 116→21, and
			// 117→22, the reflection state checked above.
			if (skillID == 113) {
				yield return StartCoroutine (PutStatusIntoSC (Provider, 18,3));
			} else if (skillID == 115) {
				yield return StartCoroutine (PutStatusIntoSC (Provider, 20, 3));
			} else if (skillID == 114) {
				yield return StartCoroutine (PutStatusIntoSC (Provider, 19, 3));
			} else if (skillID == 116) {
				yield return StartCoroutine (PutStatusIntoSC (Provider, 21, 3));
			} else {
				yield return StartCoroutine (PutStatusIntoSC (Provider,22, 3));
			}
		} else if (skillID == 118 || skillID == 119 || skillID == 120) {
			if (skillID == 118) {
				InstanPartical (AF.item.Partical_Advanture [47], ReceGO.transform.position + new Vector3 (0, 15, 0));//黄色いスポットライト弱体化付与
			} else if (skillID == 119) {
				InstanPartical (AF.item.Partical_Advanture [46], ReceGO.transform.position + new Vector3 (0, 15, 0));//紫色のスポットライト呪い付与系
			} else {
				GameObject spotlight = (GameObject)Instantiate (AF.item.Partical_Advanture [48],ProvGO.transform.position + new Vector3 (0, 15, 0), Quaternion.identity);
				spotlight.transform.parent = UA.transform;
				Prefabs.Add(spotlight);
				if (IsStuff == false) {
					spotlight.transform.localScale = new Vector3 (1, 1, -1);
				}
			}
			yield return new WaitForSeconds (0.5f);

			if (skillID == 118) {
				// Random.Range(2, 5) with ints gives 2–4 turns of status 3.
				yield return StartCoroutine (PutStatusIntoSC (Receiver, 3, Random.Range (2, 5)));
			} else if (skillID == 119) {
				yield return StartCoroutine (PutStatusIntoSC (Receiver, 7, 10));
			} else {
				// Each index 0–13 has its own 15% chance. Index 7 lasts 10 turns, index 1 lasts
				// 1–2, and indices 0–11 last 2–3. Indices 12 and 13 are moved up by 4, so they
				// become statuses 16 and 17.
				for (var i = 0; i <= 13; i++) {
					int randum = Random.Range (0, 100);
					if (randum < 15) {
						if (i == 7) {
							yield return StartCoroutine (PutStatusIntoSC (Receiver, 7, 10));
						} else if (i == 1) {
							yield return StartCoroutine (PutStatusIntoSC (Receiver, i, Random.Range (1, 3)));
						} else if (i <= 11) {
							yield return StartCoroutine (PutStatusIntoSC (Receiver, i, Random.Range (2, 4)));
						} else {
							yield return StartCoroutine (PutStatusIntoSC (Receiver, i + 4, Random.Range (2, 4)));
						}	
					}
				}
			}

		} else if (skillID == 121 || skillID == 122) {
			InstanPartical (AF.item.Partical_Advanture [49], ProvGO.transform.position + new Vector3 (0, 15, 0));//緑色のスポットライト魔力弱体系
			yield return new WaitForSeconds (0.5f);

			int EnemyMagic = Receiver.magic0;

			int NegEnemyMagic = 0;
			// Elements are paired as 1↔2, 3↔4 and so on. Odd values go up and even values go down,
			// so 3 becomes 4 and 4 becomes 3. Element 0 is caught by the next check before this
			// value is used.
			if (Receiver.magic0 % 2 == 0) {
				NegEnemyMagic = EnemyMagic - 1;
			} else {
				NegEnemyMagic = EnemyMagic + 1;
			}

			if (EnemyMagic == 0) {
				yield return StartCoroutine (ShowText (AF.MC.GetString (146)));//対象は属性なしだ！
			} else if (skillID == 121) {
				for (int i = 0; i < 2; i++) {
					//behav0と1を相手が出してきた属性の逆に設定
					if (Provider.magic0 != 0) {
						// Only element slots that are not zero are changed, so a caster with no
						// element gets the message that nothing happened.
						Provider.magic0 = NegEnemyMagic;
					}
					if (Provider.magic1 != 0) {
						Provider.magic1 = NegEnemyMagic;
					}
					if (Provider.magic0 == 0 && Provider.magic1 == 0) {//魔力が何もない場合の処理
						yield return StartCoroutine (ShowText (AF.MC.GetString (144)));//しかし効果がなかった！
					} else {
						yield return StartCoroutine (ShowText (Provider.Name + AF.MC.GetString (145) + AF.MC.GetString (4 + NegEnemyMagic)));//は、に調整された
					}
				}

			} else {
				// Elements 1–6 match MDEF indices 0–5. Every other index is added into the slot
				// for the target's element.
				for (int g = 0; g < 6; g++) {
					if (g != EnemyMagic - 1) {//相手の属性は無視
						Provider.MDEFmin [EnemyMagic - 1] += Provider.MDEFmin [g];
						Provider.MDEFmax [EnemyMagic - 1] += Provider.MDEFmax [g];
					}
				}
				yield return StartCoroutine (ShowText (Provider.Name + AF.MC.GetString (147) + AF.MC.GetString (4 + EnemyMagic)));//は、の進化種になった！
			}
		}
		//～MagicAttackをしたときの終了モーション
		MagicSkillsAnimatorEnd (IsStuff, 1f);

		//攻撃対象が死んでた時の処理
		if (Mystuff.HP <= 0 && Mystuff.skills.Contains ((int)AF.SkillList.autorevive)) {
			yield return StartCoroutine (CheckSkill269 (Mystuff, Stuff));
		}
		if (Mystuff.HP <= 0) {
			yield break;
		}
		//反射の呪いが発生した場合に発動するチェック（反射魔法ではありません）
		if (Myenemy.HP <= 0 && Myenemy.skills.Contains ((int)AF.SkillList.autorevive)) {
			yield return StartCoroutine (CheckSkill269 (Myenemy,GOs[position]));
		}
		if (Myenemy.HP <= 0) {
			yield break;
		}

		//魔法を反射した後さらに反射する
		if (conter == false && hitself == false && ReflectNum == 2) {
			if ((skillID >= 101 && skillID <= 107) || (skillID >= 118 && skillID <= 120)) {
				if (Receiver.skills.Contains (241) || Receiver.skills.Contains (242)) {
					if (Receiver.skills.Contains (241)) {
						yield return StartCoroutine (ShowSkill (241, Receiver,ReceGO));	//反射探知
					} else {
						yield return StartCoroutine (ShowSkill (242, Receiver, ReceGO));	//反射強化
					}
					yield return StartCoroutine (FightAct (!IsStuff, skillID, true));	//反射魔法を反射した旨を表現
				}
			}
		}
	}
}
