/*
 * Runs a complete card battle in one synchronous pass and records every action for later playback.
 * WaitForBattleResult resets the shared MainPlayer result fields, copies the two 2×3 grids and
 * calls GetPetCardInit. GetPetCardInit orders all living cards by speed, loops through rounds and
 * hands each turn slot to SelectAttack. SelectAttack finds the card holding that slot, picks a
 * skill through CanAttack, CanUseSkill and SelectSkill, fills the shared defender list with
 * SelectSelf or SelectDefender, applies heals, effects and damage, and stores one BattleInfo per
 * action in allBattleInfo. Effect counts live in each card's addEffect dictionary:
 * ReduceEffectRoundCount counts them down each round, and AddAttribute and RemoveAttribute apply
 * or undo their stat changes. PetCardSort must run before any SelectAttack call, because the turn
 * loop and the outcome checks read the alive counts and attackNum values it sets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using _BaseConfig;
using _BaseData;

/// <summary>
/// As a MonoBehaviour, it reports the end of a battle with SendMessage on its own GameObject, so a
/// component there must define WaitForBattleResultCompleteController; with the default options
/// Unity logs an error when none does. Several fields are static and therefore shared by every
/// instance of this class.
/// </summary>
public class GetBattleResult : MonoBehaviour
{
    #region 组件
    /// <summary>
    /// Number of living cards on the right grid. PetCardSort recounts it from the grid at the start
    /// of each wave, and each death there lowers it by one. GetPetCardInit ends or advances the
    /// wave when it reaches 0.
    /// </summary>
    private static int rightCount;
    /// <summary>
    /// Number of living cards on the left grid, kept the same way as rightCount. The initializer is
    /// never relied on, because PetCardSort sets the value to 0 before counting.
    /// </summary>
    private static int leftCount = 0;
    /// <summary>
    /// Turn slot that GetPetCardInit hands to SelectAttack before each call. Only the card whose
    /// attackNum equals it acts.
    /// </summary>
    private static int _attackNum;


	//计数器
	private static int allRound;

	//皮卡信息
	private PetCard[,] petCardLeft = new PetCard[2, 3];
	/// <summary>
	/// Indexed [row, column]. Row 0 is the front row that SelectDefender tries first, and row 1 is
	/// the back row. Empty or defeated slots are null.
	/// </summary>
	private PetCard[,] petCardRight = new PetCard[2, 3];
    /// <summary>
    /// Every card alive at the start of the current wave, sorted by attackSpeed. A card's index in
    /// this list equals its attackNum, and the list count sets how many turn slots each round has.
    /// </summary>
    private List<PetCard> allPetCard = new List<PetCard>();	

	//技能数据
	private static MwSkillTemplate skillData;
    /// <summary>
    /// Holds the instant-heal template being applied. Like the effect fields below, it only has
    /// meaning right after the branch that assigns it.
    /// </summary>
    private static MwEffectHeal mwEffect;

    //目标
    private List<PetCard> defender = new List<PetCard>();	
    /// <summary>
    /// One cast of the current effect template per effect kind. Each is assigned and read within a
    /// single branch of SelectAttack and carries nothing from one action to the next.
    /// </summary>
    private MwEffect_ContinuedEffect_Debuff deBuff;
    private MwEffect_ContinuedEffect_Damege damageBuff;
    private MwEffect_ContinuedEffect_Symptom sympotBuff;
    private MwEffect_Cloak cloakBuff;
    private MwEffectHeal_Continue heal_ContinueBuff;
    private MwEffect_ContinuedShield shieldBuff;
    private MwEffect_ContinuedEffect_Buff effect_Buff;

    /// <summary>
    /// Key for the next entry in allBattleInfo. WaitForBattleResult resets it to 0, and it keeps
    /// growing across all waves of one battle.
    /// </summary>
    private static int allAttackRound;

	/// <summary>
	/// Wave number within one battle: 1, 2 or 3 in an adventure. Both the initializer and the reset
	/// to 0 are overwritten by the increment in GetPetCardInit before they are read.
	/// </summary>
	int battleCount = 1;
    #endregion

    // Use this for initialization
	void Start () {
        
	}

	/// <summary>
	/// The state is reset and both teams are copied before a run. Clone gives shallow copies, so
	/// the PetCard objects inside are still the player's own cards.
	/// </summary>
	void WaitForBattleResult (){
		// Only SelectAttack sets this to 1, and only on a win, so a loss or a timeout leaves the 0
		// written here.
		MainPlayer.mainPlayer.isBattleWinOrFail = 0;
		// Each left card defeated raises deadCount, and the total runs over every wave of the
		// battle.
		MainPlayer.mainPlayer.deadCount = 0;
		// Keys restart at 0 through allAttackRound, so entries left from an earlier battle would
		// collide with the new ones.
		MainPlayer.mainPlayer.allBattleInfo.Clear ();
         allAttackRound = 0;
		battleCount = 0;
		petCardLeft = MainPlayer.mainPlayer.myBattlePetCard.Clone () as PetCard[,];
		// The first wave always faces group 1. In an adventure, GetPetCardInit later replaces this
		// grid with groups 2 and 3 and keeps petCardLeft.
		petCardRight = MainPlayer.mainPlayer.heBattlePetCard_Group1.Clone() as PetCard[,];
		// The whole battle runs inside this call. When it returns, every action is in
		// allBattleInfo, and for the handled battle types the completion message has already been
		// sent.
		GetPetCardInit ();
	}
	
	#region 逻辑	
	/// <summary>
	/// 初始战斗准备
	/// </summary>
	public void GetPetCardInit()
	{
		// Each wave restarts the round counter at 1, so every wave gets its own round budget.
		allRound = 1;
		// battleCount counts waves. WaitForBattleResult sets it to 0, so the first call here makes
		// it 1.
		battleCount ++;

		//皮卡操作速度排序
		PetCardSort();		
		
		// The loop runs at most 40 rounds, but it exits on round 31 in every battle type that is
		// handled, so 40 is reached only for other types.
		for(;allRound<=40;)
		{
			//buff的回合减1轮
			ReduceEffectRoundCount(petCardLeft);
			// Both grids tick before the timeout check and before any card acts. An effect applied
			// with a count of 2 during round 3 reads 1 at the start of round 4 and is removed at
			// the start of round 5.
			ReduceEffectRoundCount(petCardRight);

			// Reaching round 31 with both sides standing counts as a timeout. It records no win,
			// and in an adventure it moves on to the next wave instead of failing. A side wiped out
			// by the last action of round 30 is left to the outcome check below.
			if(allRound == 31 && leftCount != 0 && rightCount != 0){

				// These four battle types fight a single enemy group, so a timeout simply ends the
				// battle.
				if(MainPlayer.mainPlayer.currentBattleType == battleType.searchRes || MainPlayer.mainPlayer.currentBattleType == battleType.Reward || MainPlayer.mainPlayer.currentBattleType == battleType.BlunderAttack 
					|| MainPlayer.mainPlayer.currentBattleType == battleType.SectionTest)
				{
					MainPlayer.mainPlayer.isBattleWinOrFail = 0;
					// SendMessage calls the named method on every component of this GameObject,
					// and the return then ends the simulation.
					gameObject.SendMessage ("WaitForBattleResultCompleteController");									
					return;
				}else if(MainPlayer.mainPlayer.currentBattleType == battleType.Adventure){

					// The next wave is started by a recursive call, followed by an immediate
					// return, so the outer loop never resumes. There are three waves in total.
					if(battleCount == 1){

						// The left grid is not reset. Survivors carry their current HP, shields
						// and active effects into the next wave, and defeated left cards stay
						// null.
						petCardRight = MainPlayer.mainPlayer.heBattlePetCard_Group2.Clone() as PetCard[,];
						// The recursive call resets allRound to 1 and runs PetCardSort again on
						// the new pair of grids.
						GetPetCardInit ();

						return;
					}else if(battleCount == 2){

						petCardRight = MainPlayer.mainPlayer.heBattlePetCard_Group3.Clone() as PetCard[,];
						GetPetCardInit ();
						
						return;
					}else if(battleCount == 3){

						// A timeout in the third wave ends the adventure without a win.
						MainPlayer.mainPlayer.isBattleWinOrFail = 0;
						gameObject.SendMessage ("WaitForBattleResultCompleteController");
						
						return;
					}
				}
			}

			// Cards act in speed order through their index in allPetCard. The outcome check before
			// each action stops the wave as soon as one side is empty.
			for (int i = 0; i < allPetCard.Count; i++) 
			{
				// The check also runs before the first action of each round, so a side wiped out
				// by the last action of a round is caught before anyone acts again.
				if (leftCount == 0 || rightCount == 0) {

					// These types need no more work here. isBattleWinOrFail is already 1 if
					// SelectAttack wiped out the right side, and it is still 0 if the left side
					// fell.
					if (MainPlayer.mainPlayer.currentBattleType == battleType.searchRes || MainPlayer.mainPlayer.currentBattleType == battleType.Reward || MainPlayer.mainPlayer.currentBattleType == battleType.BlunderAttack || 
						MainPlayer.mainPlayer.currentBattleType == battleType.SectionTest) { 	
						gameObject.SendMessage ("WaitForBattleResultCompleteController");									
						return;
					} else if (MainPlayer.mainPlayer.currentBattleType == battleType.Adventure) {

						// An adventure is lost as soon as the left side is wiped out, whatever
						// wave it is on.
						if(leftCount == 0){
							
							gameObject.SendMessage ("WaitForBattleResultCompleteController");
							
							return;
						}

						// If the left side is not empty, the right side must be, so the next enemy
						// group is loaded.
						if (battleCount == 1) {

							// This is the same wave change as on the timeout path: group 2
							// replaces the cleared right grid, and the survivors on the left fight
							// on.
							petCardRight = MainPlayer.mainPlayer.heBattlePetCard_Group2.Clone () as PetCard[,];
							GetPetCardInit ();

							return;
						} else if (battleCount == 2) {

							petCardRight = MainPlayer.mainPlayer.heBattlePetCard_Group3.Clone () as PetCard[,];
							GetPetCardInit ();

							return;
						} else if (battleCount == 3) {

							// When the third group is cleared, SelectAttack has already set the
							// win flag, so only the completion message remains.
							gameObject.SendMessage ("WaitForBattleResultCompleteController");
                            
							return;
						}
					}
				}
				//攻击者
				_attackNum = i;
				// The returned attacker is not used here. If the card holding slot i died earlier
				// in the wave, its grid slot is null, no card matches, and the call records
				// nothing.
				SelectAttack();			
			}
			// A round ends only after every slot has had its turn, including the slots of dead
			// cards.
			allRound++;					
		}
	}
	
	/// <summary>
	/// 选择攻击者
	/// </summary>
	/// <returns>攻击者</returns>
	private PetCard SelectAttack()
	{
		// A new record is made on every call. It is stored only if a living card owns the slot and
		// is not blocked from attacking.
		BattleInfo battleinfo = new BattleInfo ();
        // Stays null when no living card holds the current slot, and that null is what the method
        // returns.
        PetCard attacker = null;

        // defender is shared across turns and must be emptied before each new action selects its
        // targets.
        if (defender.Count != 0)
        {
            defender.Clear();
        }

        //判断阵位
        for (int i = 0; i < petCardLeft.GetLength(0); i++)
        {
            for (int j = 0; j < petCardLeft.GetLength(1); j++)
            {
                // The left grid is scanned slot by slot. i and j are the acting card's row and
                // column, which SelectSelf and SelectDefender use for targeting.
                if (petCardLeft[i, j] != null)
                {
	                // Only the card whose attackNum matches the current slot acts. The left grid
	                // is searched first, then the right one.
	                if (petCardLeft[i, j].attackNum == _attackNum) {
		                // attacker is set before the symptom checks, so a blocked card is still
		                // the value returned.
		                attacker = petCardLeft [i, j];
		                // CanAttack returns false when a symptom blocks normal attacks, and the
		                // card then loses its turn without any record.
		                if (!CanAttack (attacker)) {
			                // Returning here skips the record and also the scan of the right grid
			                // below.
			                return attacker;
		                } else {
			                // A symptom that blocks skills forces skill index 0, so skillList must
			                // never be empty.
			                if (!CanUseSkill (attacker)) {
				                // When skills are blocked, the basic skill in slot 0 is used
				                // without any random choice.
				                skillData = GameData.DictSkillTemplate [attacker.skillList [0]];
			                } else {
				                SelectSkill (attacker.skillList);
			                }
		                }
		                // skillData is static, and one of the two branches above has just set it,
		                // so it always belongs to this attacker.
		                battleinfo.skill_ID = skillData.SkillId;
		                // The self and friend effect ids are merged into one list and applied to
		                // every ally target. The list is not used when the skill targets enemies.
		                List<int> skillEffect = new List<int> (); //技能里面带的效果
		                // SelfEffectList entries come first and FriendsEffect entries follow,
		                // which sets the order in which effects reach each ally.
		                for (int m = 0; m < skillData.SelfEffectList.Count; m++) {
			                skillEffect.Add (skillData.SelfEffectList [m]);
		                }
		                for (int m = 0; m < skillData.FriendsEffect.Count; m++) {
			                skillEffect.Add (skillData.FriendsEffect [m]);
		                }

		                battleinfo.attack_Pos = attacker.standPos;
		                // Self and Friend skills act on the attacker's own grid. Every other usage
		                // type is treated as an attack on the opposing grid.
		                if (skillData.UsageType == eUsageType.Self || skillData.UsageType == eUsageType.Friend) {
			                SelectSelf (i, j, petCardLeft);
			                // Each target is looked up in the grid by reference, so its slot (k,
			                // m) is known if it has to be cleared.
			                for (int p = 0; p < defender.Count; p++) {
				                for (int k = 0; k < petCardLeft.GetLength (0); k++) {
					                for (int m = 0; m < petCardLeft.GetLength (1); m++) {
						                if (petCardLeft [k, m] == defender [p]) {
							                for (int n = 0; n < skillEffect.Count; n++) {
								                // The indexer throws if an effect id is missing from
								                // the template table, so every id in a skill's lists
								                // needs an entry there.
								                MwEffectTemplate effectTemp = GameData.DictEffectTemplate [skillEffect [n]];
								                // The type tests are tried in order and the first
								                // match wins, so each effect id is handled by one
								                // branch for each target.
								                if (effectTemp is MwEffectHeal_Continue) {
									                heal_ContinueBuff = effectTemp as MwEffectHeal_Continue;
									                if (petCardLeft [k, m].addEffect.ContainsKey (skillEffect [n])) {
										                // Heal-over-time effects store SingleCycle as the
										                // remaining count, while the other kinds store
										                // Duration. ReduceEffectRoundCount counts both down
										                // the same way.
										                petCardLeft [k, m].addEffect [skillEffect [n]] = heal_ContinueBuff.SingleCycle;
									                } else {
										                petCardLeft [k, m].addEffect.Add (skillEffect [n], heal_ContinueBuff.SingleCycle);
									                }                               
								                } else if (effectTemp is MwEffect_ContinuedShield) {
									                shieldBuff = effectTemp as MwEffect_ContinuedShield;
									                // A recast refreshes the remaining count instead of
									                // adding a second entry, because addEffect holds one
									                // count per effect id.
									                if (petCardLeft [k, m].addEffect.ContainsKey (skillEffect [n])) {
										                petCardLeft [k, m].addEffect [skillEffect [n]] = shieldBuff.Duration;
										                // A recast shield replaces the current value rather
										                // than adding to it.
										                petCardLeft [k, m].shieldHp = (int)shieldBuff.m_ShieldValue;
									                } else {
										                // A new shield sets shieldHp to the template value.
										                // The attack branches then drain the shield before
										                // HP.
										                petCardLeft [k, m].addEffect.Add (skillEffect [n], shieldBuff.Duration);
										                petCardLeft [k, m].shieldHp = (int)shieldBuff.m_ShieldValue;
									                }    
								                } else if (effectTemp is MwEffect_ContinuedEffect_Buff) {
									                effect_Buff = effectTemp as MwEffect_ContinuedEffect_Buff;

									                if (petCardLeft [k, m].addEffect.ContainsKey (skillEffect [n])) {
										                petCardLeft [k, m].addEffect [skillEffect [n]] = effect_Buff.Duration;
									                } else {
										                petCardLeft [k, m].addEffect.Add (skillEffect [n], effect_Buff.Duration);
										                // The attribute change applies only on the first
										                // application. Re-casting an active buff only
										                // refreshes its duration, so bonuses never stack.
										                AddAttribute (petCardLeft [k, m], effectTemp);
									                }
								                } else if (effectTemp is MwEffect_Cloak) {
									                // A snapshot copy of the dictionary is iterated,
									                // because entries are removed inside the loop.
									                // Iterating the live dictionary would throw.
									                foreach (KeyValuePair<int, float> key in new List<KeyValuePair<int, float>> (petCardLeft [k, m].addEffect)) {
										                if (GameData.DictEffectTemplate [key.Key] is MwEffect_ContinuedEffect_Debuff) {
											                MwEffect_ContinuedEffect_Debuff deBuffTmpo = GameData.DictEffectTemplate [key.Key] as MwEffect_ContinuedEffect_Debuff;
											                if (deBuffTmpo.CanDispel) {
												                petCardLeft [k, m].addEffect.Remove (key.Key);
												                // AddAttribute gives back the stat loss that
												                // RemoveAttribute applied when the debuff landed.
												                // This is the same undo that ReduceEffectRoundCount
												                // does on expiry.
												                AddAttribute (petCardLeft [k, m], deBuffTmpo);
											                }
										                }
									                }

								                } else if (effectTemp is MwEffect_ContinuedEffect_Symptom) {
									                // An ally skill that carries a symptom effect
									                // removes that same effect id from the target.
									                // Dictionary.Remove does nothing when the id is not
									                // present.
									                petCardLeft [k, m].addEffect.Remove (effectTemp.EffectId);

								                } else if (effectTemp is MwEffectHeal) {
									                mwEffect = effectTemp as MwEffectHeal;
									                if (mwEffect.HealParam.m_AtrtId == 4) {
										                // When m_AtrtId is 4, the base heal is a fraction of
										                // the target's initial max HP; otherwise it is flat.
										                // For example, 0.1 × 2000 + 0.5 × 100 magic = 250,
										                // before the star-soul multiplier.
										                float heal = mwEffect.HealParam.m_BaseHeal * petCardLeft [k, m].initialMaxHp + mwEffect.HealParam.m_MagicAttackRevise * attacker.magicAttack;
										                // The star-soul bonus for a heal compares the
										                // attacker's element with the healed ally's element,
										                // through the same call that damage uses.
										                var starSoulTempo = 1 + StarSoulAddition (attacker.property, petCardLeft [k, m].property, attacker.starSoulId);
										                // The heal is recorded as a positive hurt_HP entry
										                // and cast to int, so 250.9 becomes 250.
										                battleinfo.hurt_HP.Add ((int)(heal * starSoulTempo));
										                petCardLeft [k, m].HP += (int)(heal*starSoulTempo);
									                } else {
										                // For any other m_AtrtId the base is flat. An
										                // m_BaseHeal of 100 plus 0.5 × 200 magic gives 200
										                // before the star-soul multiplier.
										                float heal = mwEffect.HealParam.m_BaseHeal + mwEffect.HealParam.m_MagicAttackRevise * attacker.magicAttack;
										                var starSoulTempo = 1 + StarSoulAddition (attacker.property, petCardLeft [k, m].property, attacker.starSoulId);
										                battleinfo.hurt_HP.Add ((int)(heal*starSoulTempo));
										                petCardLeft [k, m].HP += (int)(heal*starSoulTempo);
									                }
								                }
							                }

							                // Each ally target gets one defender_Pos entry, in
							                // defender order, and the per-target lists follow that
							                // order.
							                battleinfo.defender_Pos.Add (defender [p].standPos);
							                // A target hit only by non-heal effects has added
							                // nothing to hurt_HP. A 0 is padded in so the index
							                // stays aligned with defender_Pos. This holds only
							                // while each target adds at most one heal entry.
							                if (battleinfo.hurt_HP.Count == p) {
								                battleinfo.hurt_HP.Add (0);
							                }
							                // Ally effects never miss or crit, so each is recorded
							                // as a hit without a crit.
							                battleinfo.isHit.Add (1);
							                battleinfo.isCrit.Add (0);
							                // Heals may push HP past maxHP, and it is clamped
							                // here, after the amount healed has already been
							                // recorded.
							                if (petCardLeft [k, m].HP > petCardLeft [k, m].maxHP) {
								                petCardLeft [k, m].HP = petCardLeft [k, m].maxHP;
							                }
							                // currentHP is recorded after the clamp, so playback
							                // sees the capped value while hurt_HP keeps the full
							                // amount healed.
							                battleinfo.currentHP.Add (petCardLeft [k, m].HP);

							                if (petCardLeft [k, m].HP <= 0) {
								                petCardLeft [k, m] = null;
								                leftCount--;
								                // A left card that falls here also counts toward
								                // deadCount, just as one that falls to damage does.
								                MainPlayer.mainPlayer.deadCount++;
								                if (leftCount == 0) {
									
									                // A wiped-out left side ends the battle as a loss,
									                // so no win flag is set.
									                battleinfo.isOver = 1;
								                } else {
									                battleinfo.isOver = 0;
								                }
								                battleinfo.dead.Add (1);
							                } else {
								                battleinfo.dead.Add (0);
							                }
						                }
					                }
				                }
			                }
			                //脱战状态信息
			                foreach (KeyValuePair<int, float> key in attacker.addEffect) {
				                // Each heal-over-time on the attacker ticks once per action, after
				                // the ally skill has resolved. Every tick adds to HP, but buff_hp
				                // is overwritten, so with two such effects it holds only the
				                // amount of the last one enumerated.
				                if (GameData.DictEffectTemplate [key.Key] is MwEffectHeal_Continue) {
                                heal_ContinueBuff = GameData.DictEffectTemplate[key.Key] as MwEffectHeal_Continue;
                                if (heal_ContinueBuff.HealParam.m_AtrtId == 4)
                                {
                                    // The tick uses the same formula as an instant heal, without
                                    // the star-soul multiplier. For example, 0.05 × 2000 with no
                                    // magic term gives 100 HP.
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    battleinfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                }
                                else 
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal  + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    battleinfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);                                
                                }
				                }
			                }
			                // Reported after the tick, so playback shows the attacker's HP with
			                // the heal included.
			                battleinfo.attackCurrentHp = attacker.HP;

		                } else {
			                // A left attacker always targets the right grid. i and j are the
			                // attacker's own row and column, which steer single and fan targeting.
			                SelectDefender (i, j, petCardRight);
			                // The defender list is filled from the opposing grid before the
			                // attacker's heal-over-time ticks, so the tick does not depend on the
			                // targets.
			                foreach (KeyValuePair<int, float> key in attacker.addEffect) {
				                if (GameData.DictEffectTemplate [key.Key] is MwEffectHeal_Continue) {
                                heal_ContinueBuff = GameData.DictEffectTemplate[key.Key] as MwEffectHeal_Continue;
                                if (heal_ContinueBuff.HealParam.m_AtrtId == 4)
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    battleinfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                }
                                else 
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    battleinfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal  + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);                                
                                }
				                }
			                }
			                battleinfo.attackCurrentHp = attacker.HP;

			                //伤害计算
			                for (int k = 0; k < defender.Count; k++) {
				                // Each enemy target is found by reference, so its slot (l, m) can
				                // be cleared if it dies.
				                for (int l = 0; l < petCardRight.GetLength (0); l++) {
					                for (int m = 0; m < petCardRight.GetLength (1); m++) {
						                if (petCardRight [l, m] == defender [k]) {

                            			//命中值
							                    float hitRate = 0;
                                                // hit and miss are floats, so this is a true ratio.
                                                // With hit 80, miss 20 and HitRevise 0.1, hitRate is
                                                // 0.8 + 0.1 = 0.9. If hit and miss are both 0, the
                                                // division gives NaN, and Random.value <= NaN is
                                                // false, so the attack always misses.
                                                hitRate = attacker.hit / (attacker.hit + defender[k].miss) + skillData.HitRevise;
                                                //暴击值
                                                float critRate = 0;
                                                // This is the chance of a crit, from 0 to 1. With
                                                // crit 30 and toughness 70, critRate is 0.3. It is
                                                // compared against a fresh Random.value only after
                                                // the hit succeeds.
                                                critRate = attacker.crit / (attacker.crit + defender[k].toughness);                                                

							                    //伤害值
							                    float hurtNum = 0;
							                    // All the damage parts are floats. They are
							                    // truncated to int only when HP is changed.
							                    float phyDamage = 0;
                                                float magDamage = 0;
							                    float phyDamageRevise = 0;
                                                float magDamageRevise = 0;
							                    float phyDamageReviseFact = 0, magDamageReviseFact = 0;
                                                // This factor shrinks as defence grows: defence 1000
                                                // gives 1 / 1.1 ≈ 0.909.
                                                phyDamageReviseFact = 1 / (1 + defender[k].physicalDef * 0.0001f);
                                                // The value lies between 0 and 2. For example,
                                                // attack 300 against defence 100 gives 1 - (100 -
                                                // 300) / 400 = 1.5. When both attack and defence are
                                                // 0, this divides 0 by 0 and the damage becomes NaN.
                                                phyDamageRevise = 1 - (defender[k].physicalDef - attacker.physicalAttack)/(defender[k].physicalDef + attacker.physicalAttack);
                                                // Example: attack 300 against defence 100, with
                                                // m_PhysicalAttackRevise 1, gives 300 × 0.990 × 1.5
                                                // ≈ 445.5 physical damage.
                                                phyDamage = attacker.physicalAttack * phyDamageReviseFact*phyDamageRevise*skillData.DirectDamageParam.m_PhysicalAttackRevise;

                                                magDamageReviseFact = 1 / (1 + defender[k].magicDef * 0.0001f);
                                                magDamageRevise = 1 - (defender[k].magicDef - attacker.magicAttack) / (defender[k].magicDef + attacker.magicAttack);
                                                // The magic part follows the same formula with the
                                                // magic stats. A skill with m_MagicAttackRevise 0
                                                // adds no magic damage.
                                                magDamage = attacker.magicAttack * magDamageReviseFact * magDamageRevise * skillData.DirectDamageParam.m_MagicAttackRevise;
                                                // m_AddtiveHarm is added after both scaled parts, so
                                                // it is a flat bonus that the star-soul multiplier
                                                // below still scales.
                                                hurtNum = phyDamage + magDamage + skillData.DirectDamageParam.m_AddtiveHarm;

                                                //根据技能属性和目标属性增伤	
                                                hurtNum *= 1 + StarSoulAddition(attacker.property,defender[k].property,attacker.starSoulId) ;
							    

							                    // One Random.value draw decides the hit. Effects
							                    // from the skill land only on a hit, so a miss
							                    // applies neither damage nor debuffs.
							                    if (UnityEngine.Random.value <= hitRate) {

								                    //将技能附加的buff放到目标身上
								                    for (int n = 0; n < skillData.AddtivedEffect.Count; n++) {
									                    // Added effects land on the enemy target itself, not
									                    // on allies. They are looked up in the same template
									                    // table.
									                    MwEffectTemplate effectTemplate = GameData.DictEffectTemplate [skillData.AddtivedEffect [n]];
									                    // Damage-over-time entries store SingleCycle as
									                    // their count, just as heal-over-time entries on
									                    // allies do.
									                    if (effectTemplate is MwEffect_ContinuedEffect_Damege) {
										                    damageBuff = effectTemplate as MwEffect_ContinuedEffect_Damege;

										                    if (petCardRight [l, m].addEffect.ContainsKey (skillData.AddtivedEffect [n])) {
											                    petCardRight [l, m].addEffect [skillData.AddtivedEffect [n]] = damageBuff.SingleCycle;
										                    } else {
											                    petCardRight [l, m].addEffect.Add (skillData.AddtivedEffect [n], damageBuff.SingleCycle);
										                    }

									                    } else if (effectTemplate is MwEffect_ContinuedEffect_Symptom) {
										                    sympotBuff = effectTemplate as MwEffect_ContinuedEffect_Symptom;

										                    if (petCardRight [l, m].addEffect.ContainsKey (skillData.AddtivedEffect [n])) {
											                    petCardRight [l, m].addEffect [skillData.AddtivedEffect [n]] = sympotBuff.Duration;
										                    } else {
											                    petCardRight [l, m].addEffect.Add (skillData.AddtivedEffect [n], sympotBuff.Duration);
										                    }

									                    } else if (effectTemplate is MwEffect_ContinuedEffect_Debuff) {
										                    deBuff = effectTemplate as MwEffect_ContinuedEffect_Debuff;

										                    if (petCardRight [l, m].addEffect.ContainsKey (skillData.AddtivedEffect [n])) {
											                    petCardRight [l, m].addEffect [skillData.AddtivedEffect [n]] = deBuff.Duration;
										                    } else {
											                    petCardRight [l, m].addEffect.Add (skillData.AddtivedEffect [n], deBuff.Duration);
											                    // RemoveAttribute takes away the stat change only on
											                    // first application. Recasting a debuff refreshes
											                    // its count without lowering the stats again.
											                    RemoveAttribute (petCardRight [l, m], effectTemplate);
										                    }
									                    } else if (effectTemplate is MwEffect_Cloak) {
										                    // Cloak on an enemy strips its dispellable buffs and
										                    // takes their bonuses back through RemoveAttribute.
										                    // This mirrors cloak on an ally, which strips
										                    // debuffs.
										                    foreach (KeyValuePair<int, float> key in new List<KeyValuePair<int, float>> (petCardRight[l,m].addEffect)) {
											                    if (GameData.DictEffectTemplate [key.Key] is MwEffect_ContinuedEffect_Buff) {
												                    MwEffect_ContinuedEffect_Buff buffTemplate = GameData.DictEffectTemplate [key.Key] as MwEffect_ContinuedEffect_Buff;
												                    if (buffTemplate.CanDispel) {
													                    petCardRight [l, m].addEffect.Remove (key.Key);
													                    RemoveAttribute (petCardRight[l,m], buffTemplate);
												                    }
											                    }
										                    }
									                    }
								                    }

													battleinfo.isHit.Add (1);
								                    // A second, independent draw decides the crit. With
								                    // hitRate 0.9 and critRate 0.3, the overall chance
								                    // of a crit is 0.27.
								                    if (UnityEngine.Random.value <= critRate) {
									                    battleinfo.isCrit.Add (1);
                                                        // The crit multiplier is applied before the shield,
                                                        // so a crit also drains the shield faster.
                                                        hurtNum *= 1.5f;
								                    } else {
									                    battleinfo.isCrit.Add (0);
								                    }

								                    //目标的护盾值进行计算
								                    if (petCardRight [l, m].shieldHp > 0) {
									                    // Example: 500 damage against a 200 shield empties
									                    // the shield and leaves 300 for HP. 150 damage
									                    // against the same shield leaves it at 50 and deals
									                    // nothing to HP.
									                    if (hurtNum > petCardRight [l, m].shieldHp) {
                                                            hurtNum -= petCardRight[l, m].shieldHp;    
										                    petCardRight [l, m].shieldHp = 0;
									                    } else {
										                    // The shield loses the truncated amount, so 150.7
										                    // damage takes 150 from it.
										                    petCardRight [l, m].shieldHp -= (int)hurtNum;
										                    hurtNum = 0;                                                                                       

									                    }
								                    }

                                                    // Damage-over-time effects on the target add their
                                                    // flat harm on every hit, after the shield. Shields
                                                    // therefore never absorb this part.
                                                    foreach (KeyValuePair<int, float> key in petCardRight[l,m].addEffect)
                                                    {

                                                        if (GameData.DictEffectTemplate[key.Key] is MwEffect_ContinuedEffect_Damege)
                                                        {

                                                            MwEffect_ContinuedEffect_Damege damegeHurtTemplate = GameData.DictEffectTemplate[key.Key] as MwEffect_ContinuedEffect_Damege;
                                                            // This loop runs after the hit's added effects were
                                                            // placed, so a damage-over-time applied by this very
                                                            // hit already adds its harm here. Each harm value is
                                                            // truncated to int before it is added.
                                                            hurtNum += (int)damegeHurtTemplate.m_Damage.m_AddtiveHarm;
                                                        }
                                                    }

								                    // A negative hurt_HP entry is damage, and the
								                    // positive heal entries elsewhere share the same
								                    // list for playback.
								                    battleinfo.hurt_HP.Add (-(int)hurtNum);
								                    // hurtNum is truncated again here and in hurt_HP, so
								                    // 445.9 damage removes 445 HP. HP may drop below 0.
								                    petCardRight [l, m].HP -= (int)hurtNum; //伤害值也要进行处理


								                    // HP is not raised back to 0, so currentHP may be
								                    // negative for a defeated card.
								                    battleinfo.currentHP.Add (petCardRight [l, m].HP);

								                    // A defeated card is removed from the grid by
								                    // setting its slot to null. Its entry in allPetCard
								                    // remains, but it can no longer match an attackNum,
								                    // so it never acts again.
								                    if (petCardRight [l, m].HP <= 0) {

								                        // Nulling the slot removes the card from targeting,
								                        // from UpdateBuff snapshots and from future turns.
								                        petCardRight[l, m] = null;
								                        rightCount--;
								                        // Here the count reaching 0 only marks the record.
								                        // GetPetCardInit sees the count before the next slot
								                        // and then ends the battle or moves to the next
								                        // wave.
								                        if (rightCount == 0)
								                        {    
											                if (MainPlayer.mainPlayer.currentBattleType == battleType.searchRes || MainPlayer.mainPlayer.currentBattleType == battleType.Reward || MainPlayer.mainPlayer.currentBattleType == battleType.BlunderAttack 
													                || MainPlayer.mainPlayer.currentBattleType == battleType.SectionTest) {
									                            battleinfo.win = 1;
									                            MainPlayer.mainPlayer.isBattleWinOrFail = 1;														
                                                                battleinfo.isOver = 1;
											                } else if (MainPlayer.mainPlayer.currentBattleType == battleType.Adventure) {

										                        // In an adventure only the third wave ends the
										                        // battle with a win. Clearing an earlier wave sets
										                        // only nodeIsOver, and GetPetCardInit loads the next
										                        // group.
										                        if (battleCount == 3)
										                        {
                                                                    battleinfo.win = 1;
                                                                    MainPlayer.mainPlayer.isBattleWinOrFail = 1;														
                                                                    battleinfo.isOver = 1;
                                                                }
										                        else 
										                        {
                                                                    // nodeIsOver marks the end of a wave without ending
                                                                    // the battle, and isOver is not written in this
                                                                    // case.
                                                                    battleinfo.nodeIsOver = 1;
										                        }
									
								                        }
								                    } else {
									                    // isOver is a single value for the whole action.
									                    // Each surviving target writes 0, and a later write
									                    // replaces an earlier one.
									                    battleinfo.isOver = 0;
								                    }
								                    // Each defeated target adds one dead entry of 1,
								                    // which keeps dead the same length as isHit.
								                    battleinfo.dead.Add (1);
                                                    
														
                                            							
						                        } else {
							                        // Survivors get 0, so every hit target adds exactly
							                        // one dead entry.
							                        battleinfo.dead.Add (0);
						                        }
					                        } else {
						                        //命中值为0的情况
						                        battleinfo.isHit.Add (0);
						                        // A miss records a full set of zero entries plus the
						                        // unchanged HP, which keeps the per-target lists
						                        // aligned with defender_Pos.
						                        battleinfo.isCrit.Add (0);
						                        battleinfo.dead.Add (0);
						                        battleinfo.isOver = 0;
						                        battleinfo.hurt_HP.Add (0);
						                        battleinfo.currentHP.Add (petCardRight [l, m].HP);
					                        }
                                            // defender_Pos is added after the per-target lists,
                                            // once per target in every branch, so all the lists
                                            // keep the same length.
                                            battleinfo.defender_Pos.Add (defender[k].standPos);

					                    }
				                    }
                            
			                    }

		                    }
		                }
	                    // roundCount is the round within the current wave, because allRound
	                    // restarts at 1 in each wave.
	                    battleinfo.roundCount = allRound;
	                    //更新buff的剩余状态信息
                        UpdateBuff(battleinfo);
	                    // Each action is stored under a running index that continues across waves.
	                    // Playback reads the entries in this order.
	                    MainPlayer.mainPlayer.allBattleInfo.Add (allAttackRound++, battleinfo);
                    }
                            					
                }
            }
        }	

        // Both grids are scanned on every call. A card that acted on the left has its attackNum
        // unique, so the right-side scan finds no second actor.
        for (int i = 0; i < petCardRight.GetLength(0); i++)
        {
            // This block mirrors the left one above with the roles swapped: ally skills use
            // petCardRight, and attacks target petCardLeft.
            for (int j = 0; j < petCardRight.GetLength(1); j++)
            {
                if (petCardRight[i, j] != null) {
	                if (petCardRight [i, j].attackNum == _attackNum) {
		                attacker = petCardRight [i, j];
		                if (!CanAttack (attacker)) {
			                // As on the left, a blocked attacker records nothing.
			                return attacker;
		                } else {
			                if (!CanUseSkill (attacker)) {
				                // As on the left, the skill falls back to slot 0 when a symptom
				                // blocks skills.
				                skillData = GameData.DictSkillTemplate [attacker.skillList [0]];
			                } else {
				                SelectSkill (attacker.skillList);
			                }

		                }
		                battleinfo.skill_ID = skillData.SkillId;
		                List<int> skillEffect = new List<int> (); //技能里面带的效果
		                for (int m = 0; m < skillData.SelfEffectList.Count; m++) {
			                skillEffect.Add (skillData.SelfEffectList [m]);
		                }
		                for (int m = 0; m < skillData.FriendsEffect.Count; m++) {
			                skillEffect.Add (skillData.FriendsEffect [m]);
		                }

		                battleinfo.attack_Pos = attacker.standPos;
		                if (skillData.UsageType == eUsageType.Self || skillData.UsageType == eUsageType.Friend) {

			                // For a right-side caster, ally targets come from the right grid.
			                SelectSelf (i, j, petCardRight);
			                for (int p = 0; p < defender.Count; p++) {
				                for (int k = 0; k < petCardRight.GetLength (0); k++) {
					                for (int m = 0; m < petCardRight.GetLength (1); m++) {
						                if (petCardRight [k, m] == defender [p]) {

							                for (int n = 0; n < skillEffect.Count; n++) {

								                MwEffectTemplate effectTemp = GameData.DictEffectTemplate [skillEffect [n]];
								                if (effectTemp is MwEffectHeal_Continue) {
									                heal_ContinueBuff = effectTemp as MwEffectHeal_Continue;
									                // The refresh rule matches the left side: one count
									                // per effect id, overwritten on a recast.
									                if (petCardRight [k, m].addEffect.ContainsKey (skillEffect [n])) {
										                petCardRight [k, m].addEffect [skillEffect [n]] = heal_ContinueBuff.SingleCycle;
									                } else {
										                petCardRight [k, m].addEffect.Add (skillEffect [n], heal_ContinueBuff.SingleCycle);
									                }                               
								                } else if (effectTemp is MwEffect_ContinuedShield) {
									                shieldBuff = effectTemp as MwEffect_ContinuedShield;
									                if (petCardRight [k, m].addEffect.ContainsKey (skillEffect [n])) {
										                petCardRight [k, m].addEffect [skillEffect [n]] = shieldBuff.Duration;
										                petCardRight [k, m].shieldHp = (int)shieldBuff.m_ShieldValue;

									                } else {
										                petCardRight [k, m].addEffect.Add (skillEffect [n], shieldBuff.Duration);
										                petCardRight [k, m].shieldHp = (int)shieldBuff.m_ShieldValue;
									                }    
								                } else if (effectTemp is MwEffect_ContinuedEffect_Buff) {
									                effect_Buff = effectTemp as MwEffect_ContinuedEffect_Buff;
									                if (petCardRight [k, m].addEffect.ContainsKey (skillEffect [n])) {
										                petCardRight [k, m].addEffect [skillEffect [n]] = effect_Buff.Duration;
									                } else {
										                petCardRight [k, m].addEffect.Add (skillEffect [n], effect_Buff.Duration);
										                AddAttribute (petCardRight [k, m], effectTemp);
									                }                                 

								                } else if (effectTemp is MwEffect_Cloak) {
									                foreach (KeyValuePair<int, float> key in new List<KeyValuePair<int, float>> (petCardRight [k, m].addEffect)) {
										                if (GameData.DictEffectTemplate [key.Key] is MwEffect_ContinuedEffect_Debuff) {
											                MwEffect_ContinuedEffect_Debuff deBuffTmpo = GameData.DictEffectTemplate [key.Key] as MwEffect_ContinuedEffect_Debuff;
											                if (deBuffTmpo.CanDispel) {
												                petCardRight [k, m].addEffect.Remove (key.Key);
												                AddAttribute (petCardRight [k, m], deBuffTmpo);
											                }
										                }
									                }

								                } else if (effectTemp is MwEffect_ContinuedEffect_Symptom) {
									                petCardRight [k, m].addEffect.Remove (effectTemp.EffectId);

								                } else if (effectTemp is MwEffectHeal) {
									                mwEffect = effectTemp as MwEffectHeal;
									                if (mwEffect.HealParam.m_AtrtId == 4) {
										                // The heal formulas match the left side, scaled by
										                // the right caster's star soul against the ally's
										                // element.
										                float heal = mwEffect.HealParam.m_BaseHeal * petCardRight [k, m].initialMaxHp + mwEffect.HealParam.m_MagicAttackRevise * attacker.magicAttack;
										                var starSoulTempo = 1 + StarSoulAddition (attacker.property, petCardRight [k, m].property, attacker.starSoulId);
										                battleinfo.hurt_HP.Add ((int)(heal * starSoulTempo));
										                petCardRight [k, m].HP += (int)(heal * starSoulTempo);
									                } else {
										                float heal = mwEffect.HealParam.m_BaseHeal + mwEffect.HealParam.m_MagicAttackRevise * attacker.magicAttack;
										                var starSoulTempo = 1 + StarSoulAddition (attacker.property, petCardRight [k, m].property, attacker.starSoulId);
										                battleinfo.hurt_HP.Add ((int)(heal * starSoulTempo));
										                petCardRight [k, m].HP += (int)(heal * starSoulTempo);
									                }
								                }
							                }

							                // Each ally target gets one defender_Pos entry, padded
							                // with a 0 heal where needed, exactly as on the left.
							                battleinfo.defender_Pos.Add (defender [p].standPos);
							                if (battleinfo.hurt_HP.Count == p) {
								                battleinfo.hurt_HP.Add (0);
							                }
							                battleinfo.isHit.Add (1);
							                battleinfo.isCrit.Add (0);
							                // HP is clamped to maxHP after the heal is recorded,
							                // as on the left.
							                if (petCardRight [k, m].HP > petCardRight [k, m].maxHP) {
								                petCardRight [k, m].HP = petCardRight [k, m].maxHP;
							                }
							                battleinfo.currentHP.Add (petCardRight [k, m].HP);

							                // A healing action cannot bring HP to 0 or below
							                // unless a negative heal is configured. This branch
							                // mirrors the damage handling.
							                if (petCardRight [k, m].HP <= 0) {
								                petCardRight [k, m] = null;
								                rightCount--;
								                battleinfo.dead.Add (1);
								                if (rightCount == 0) {
								                    battleinfo.win = 1;
								                    MainPlayer.mainPlayer.isBattleWinOrFail = 1;
								                    battleinfo.isOver = 1;
								                } else {
									                battleinfo.isOver = 0;
								                }
							                } else {
								                battleinfo.dead.Add (0);
							                }

						                }
					                }
				                }
			                }

			                // The right attacker's heal-over-time ticks once after its ally skill,
			                // and buff_hp holds the amount of the last tick.
			                foreach (KeyValuePair<int, float> key in attacker.addEffect)
		                    {
			                    if (GameData.DictEffectTemplate [key.Key] is MwEffectHeal_Continue) {
                                heal_ContinueBuff = GameData.DictEffectTemplate[key.Key] as MwEffectHeal_Continue;
                                if (heal_ContinueBuff.HealParam.m_AtrtId == 4)
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    battleinfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                }
                                else 
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
			                        battleinfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal  + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);                                
                                }
			                    }
		                    }

			                battleinfo.attackCurrentHp = attacker.HP;
		                } else {
			                // A right attacker always targets the left grid.
			                SelectDefender (i, j, petCardLeft);
			                
			                // The tick comes after targets are chosen and before damage, as in the
			                // left attack branch.
			                foreach (KeyValuePair<int, float> key in attacker.addEffect) {

				                if (GameData.DictEffectTemplate [key.Key] is MwEffectHeal_Continue) {
                                heal_ContinueBuff = GameData.DictEffectTemplate[key.Key] as MwEffectHeal_Continue;
                                if (heal_ContinueBuff.HealParam.m_AtrtId == 4)
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
                                    battleinfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal * attacker.initialMaxHp + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                }
                                else 
                                {
                                    attacker.HP += (int)(heal_ContinueBuff.HealParam.m_BaseHeal + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                    if (attacker.HP > attacker.maxHP)
                                    {
                                        attacker.HP = attacker.maxHP;
                                    }
			                        battleinfo.buff_hp = (int)(heal_ContinueBuff.HealParam.m_BaseHeal  + heal_ContinueBuff.HealParam.m_MagicAttackRevise * attacker.magicAttack);
                                }

				                }
			                }
			                battleinfo.attackCurrentHp = attacker.HP;

			                //伤害计算
			                for (int k = 0; k < defender.Count; k++) {
				                for (int l = 0; l < petCardLeft.GetLength (0); l++) {
					                for (int m = 0; m < petCardLeft.GetLength (1); m++) {
						                if (petCardLeft [l, m] == defender [k]) {
                                            //命中值
							                    float hitRate = 0;
                                                // The hit and crit formulas match the left side,
                                                // with a right attacker against a left target.
                                                hitRate = attacker.hit / (attacker.hit + defender[k].miss) + skillData.HitRevise;
                                                //暴击值
                                                float critRate = 0;
                                                critRate = attacker.crit / (attacker.crit + defender[k].toughness);

							                    //伤害值
							                    float hurtNum = 0;
                                                float phyDamage = 0;
                                                float magDamage = 0;
                                                float phyDamageRevise = 0;
                                                float magDamageRevise = 0;
                                                float phyDamageReviseFact = 0, magDamageReviseFact = 0;
                                                phyDamageReviseFact = 1 / (1 + defender[k].physicalDef * 0.0001f);
                                                phyDamageRevise = 1 - (defender[k].physicalDef - attacker.physicalAttack) / (defender[k].physicalDef + attacker.physicalAttack);
                                                phyDamage = attacker.physicalAttack * phyDamageReviseFact * phyDamageRevise * skillData.DirectDamageParam.m_PhysicalAttackRevise;

                                                magDamageReviseFact = 1 / (1 + defender[k].magicDef * 0.0001f);
                                                magDamageRevise = 1 - (defender[k].magicDef - attacker.magicAttack) / (defender[k].magicDef + attacker.magicAttack);
                                                magDamage = attacker.magicAttack * magDamageReviseFact * magDamageRevise * skillData.DirectDamageParam.m_MagicAttackRevise;
                                                hurtNum = phyDamage + magDamage + skillData.DirectDamageParam.m_AddtiveHarm;


                                                //根据技能属性和目标属性增伤	
                                                hurtNum *= 1 + StarSoulAddition(attacker.property,defender[k].property,attacker.starSoulId) ;            

							                    // A miss again skips both the added effects and the
							                    // damage.
							                    if (UnityEngine.Random.value <= hitRate) {
								                    //将技能附加的buff放到目标身上
								                    for (int n = 0; n < skillData.AddtivedEffect.Count; n++) {
									                    MwEffectTemplate effectTemplate = GameData.DictEffectTemplate [skillData.AddtivedEffect [n]];
									                    if (effectTemplate is MwEffect_ContinuedEffect_Damege) {
										                    damageBuff = effectTemplate as MwEffect_ContinuedEffect_Damege;
										                    if (petCardLeft [l, m].addEffect.ContainsKey (skillData.AddtivedEffect [n])) {
											                    petCardLeft [l, m].addEffect [skillData.AddtivedEffect [n]] = damageBuff.SingleCycle;
										                    } else {
											                    petCardLeft [l, m].addEffect.Add (skillData.AddtivedEffect [n], damageBuff.SingleCycle);
										                    }

									                    } else if (effectTemplate is MwEffect_ContinuedEffect_Symptom) {
										                    sympotBuff = effectTemplate as MwEffect_ContinuedEffect_Symptom;
										                    if (petCardLeft [l, m].addEffect.ContainsKey (skillData.AddtivedEffect [n])) {
											                    petCardLeft [l, m].addEffect [skillData.AddtivedEffect [n]] = sympotBuff.Duration;
										                    } else {
											                    petCardLeft [l, m].addEffect.Add (skillData.AddtivedEffect [n], sympotBuff.Duration);
										                    }
									                    } else if (effectTemplate is MwEffect_ContinuedEffect_Debuff) {
										                    deBuff = effectTemplate as MwEffect_ContinuedEffect_Debuff;
										                    if (petCardLeft [l, m].addEffect.ContainsKey (skillData.AddtivedEffect [n])) {
											                    petCardLeft [l, m].addEffect [skillData.AddtivedEffect [n]] = deBuff.Duration;
										                    } else {
											                    petCardLeft [l, m].addEffect.Add (skillData.AddtivedEffect [n], deBuff.Duration);

											                    // The left target's stats are lowered only on the
											                    // first application of the debuff.
											                    RemoveAttribute (petCardLeft [l, m], effectTemplate);
										                    }

									                    } else if (effectTemplate is MwEffect_Cloak) {
										                    foreach (KeyValuePair<int, float> key in new List<KeyValuePair<int, float>> (petCardLeft [l, m].addEffect)) {
											                    if (GameData.DictEffectTemplate [key.Key] is MwEffect_ContinuedEffect_Buff) {
												                    MwEffect_ContinuedEffect_Buff buffTemplate = GameData.DictEffectTemplate [key.Key] as MwEffect_ContinuedEffect_Buff;
												                    if (buffTemplate.CanDispel) {
													                    petCardLeft [l, m].addEffect.Remove (key.Key);
													                    RemoveAttribute (petCardLeft [l, m], buffTemplate);
												                    }
											                    }
										                    }
									                    }
								                    }

								                    battleinfo.isHit.Add (1);
								                    // A crit raises damage by half before the shield
								                    // takes its share, as on the left.
								                    if (UnityEngine.Random.value <= critRate) {
									                    battleinfo.isCrit.Add (1);
                                                        hurtNum *= 1.5f;
								                    } else {
									                    battleinfo.isCrit.Add (0);
								                    }

								                    //目标的护盾值进行计算
								                    if (petCardLeft [l, m].shieldHp > 0) {
									                    if (hurtNum > petCardLeft [l, m].shieldHp) {
										                    hurtNum -= petCardLeft [l, m].shieldHp;
										                    petCardLeft [l, m].shieldHp = 0;

									                    } else {
										                    petCardLeft [l, m].shieldHp -= (int)hurtNum;
										                    hurtNum = 0;                                                                                  
									                    }
								                    }
                                                    // Damage-over-time effects on the left target add
                                                    // their flat harm after the shield.
                                                    foreach (KeyValuePair<int, float> key in petCardLeft[l,m].addEffect)
                                                    {

                                                        if (GameData.DictEffectTemplate[key.Key] is MwEffect_ContinuedEffect_Damege)
                                                        {

                                                            MwEffect_ContinuedEffect_Damege damegeHurtTemplate = GameData.DictEffectTemplate[key.Key] as MwEffect_ContinuedEffect_Damege;
                                                            hurtNum += (int)damegeHurtTemplate.m_Damage.m_AddtiveHarm;
                                                        }
                                                    }

								                    // The damage is a negative entry, truncated as on
								                    // the left side.
								                    battleinfo.hurt_HP.Add (-(int)hurtNum);
								                    petCardLeft [l, m].HP -= (int)hurtNum; //伤害值也要进行处理
								                    battleinfo.currentHP.Add (petCardLeft [l, m].HP);

								                    // A defeated left card counts toward deadCount over
								                    // every wave, the figure that WaitForBattleResult
								                    // resets.
								                    if (petCardLeft [l, m].HP <= 0) {

								                        petCardLeft[l, m] = null;
								                        leftCount--;
								                        MainPlayer.mainPlayer.deadCount++;
                                                        battleinfo.dead.Add(1);
								                        // A wiped-out left side sets isOver only.
								                        // GetPetCardInit then ends the battle as a loss.
								                        if (leftCount == 0)
								                        {
                                                            battleinfo.isOver = 1;
								                        }
								                        else 
								                        {
									                        battleinfo.isOver = 0;
								                        }

														
                                            							
						                        } else {
							                        battleinfo.dead.Add (0);
						                        }

					                        } else {
						                        //命中值为0的情况
						                        battleinfo.isHit.Add (0);
						                        battleinfo.isCrit.Add (0);
						                        battleinfo.dead.Add (0);
						                        battleinfo.isOver = 0;
						                        battleinfo.hurt_HP.Add (0);
						                        battleinfo.currentHP.Add (petCardLeft [l, m].HP);
					                        }

                                            // As on the left, defender_Pos gets one entry per
                                            // target, added after the other lists.
                                            battleinfo.defender_Pos.Add (defender[k].standPos);
					                    }

				                    }
                            
			                    }
		                    }
		                }

	                    // Both sides close the record the same way: round number, effect snapshot,
	                    // then the entry keyed by allAttackRound.
	                    battleinfo.roundCount = allRound;
	                    UpdateBuff (battleinfo);
	                    // This records the action the same way as the left side does;
	                    // allAttackRound must grow by one per recorded action so the keys never
	                    // collide.
	                    MainPlayer.mainPlayer.allBattleInfo.Add (allAttackRound, battleinfo);
	                    allAttackRound++;
                    }

                    						
                }
            }
        }


		
        // Returns the last card matched on either grid, or null when the slot's owner is gone.
        return attacker;
	}
	

	/// <summary>
	/// 选择技能攻击目标（自我施加）
	/// </summary>
	/// <param name="x">自己的排位.</param>
	/// <param name="y">自己的站位.</param>
    /// <param name="defPetCard">目标.</param>
	private void SelectSelf (int x, int y, PetCard[,] defPetCard) 
	{
		// Self targets only the caster's own slot. Friend expands by shape: Arrow covers the
		// caster's row, Fan covers the caster's column across both rows, and Circle covers every
		// ally alive.
		if (skillData.UsageType == eUsageType.Self) {
			// The caster's own slot is used. It cannot be null here, because the caster was just
			// found in it.
			defender.Add (defPetCard [x, y]);
		} else if (skillData.UsageType == eUsageType.Friend) {

			if (skillData.TargetParam is MwEffectTargetArrow) {
				// The loop bound is fixed at 3, the grid's column count, so every living ally in
				// row x is a target, the caster included.
				for (int i = 0; i < 3; i++) {
					if (defPetCard [x, i] != null) {
						defender.Add (defPetCard [x, i]);
					}
				}
	
			} else if (skillData.TargetParam is MwEffectTargetFan) {
				// The caster is always included first, then the card in the other row of the same
				// column, if any.
				defender.Add (defPetCard [x, y]);
				// With two rows, the other row is 1 − x: row 0 looks at the card behind, and row 1
				// at the card in front.
				if (x == 0) {
					if (defPetCard [1, y] != null) {
						defender.Add (defPetCard [1, y]);
					}
				} else {
					if (defPetCard [0, y] != null) {
						defender.Add (defPetCard [0, y]);
					}
				}
			} else if (skillData.TargetParam is MwEffectTargetCircle) {
				// foreach over a 2D array visits slots in row-major order, so allies are added
				// front row first. A friend skill with any other TargetParam adds no one, and the
				// action then records no target entries.
				foreach (PetCard petCard in defPetCard) {
					if (petCard != null) {
						defender.Add (petCard);
					}
				}
			}
		}

	}


	/// <summary>
	/// 选择被攻击者
	/// </summary>
	/// <param name="x">自己的排位.</param>
	/// <param name="y">自己的站位.</param>
	private void SelectDefender(int x, int y, PetCard[,] defPetCard) 
	{
		//最简单的单体攻击
		if (skillData.TargetParam is MwEffectSingleTarget) {
			// A single-target attack prefers the front-row card in the attacker's own column.
			// Otherwise it falls back to the first living card in row-major order, except that
			// column 1 checks front slot 2 first.
			if (defPetCard [0, y] != null) {
				// The front card in the attacker's column is taken first. For an attacker in
				// column 2 with an enemy at [0,2], that card is hit.
				defender.Add (defPetCard [0, y]);
                return;
			} else {
				if (y == 0) {
					// For column 0 the fallback is the first living card in row-major order: the
					// front row left to right, then the back row.
					for (int i = 0; i < defPetCard.GetLength (0); i++) {
						for (int j = 0; j < defPetCard.GetLength (1); j++) {
							if (defPetCard [i, j] != null) {
								defender.Add (defPetCard [i, j]);
							    return;
                            }
						}
					}
				} else if (y == 1) {
					// Example: an attacker in column 1 faces a front row [null, null, A] and a
					// back row starting with B. A at [0,2] is chosen before B, and the row-major
					// scan runs only when [0,2] is empty.
					if (defPetCard [0, 2] != null) {
						defender.Add (defPetCard [0, 2]);
					} else {					
						for (int i = 0; i < defPetCard.GetLength (0); i++) {
							for (int j = 0; j < defPetCard.GetLength (1); j++) {
							if (defPetCard [i, j] != null) {
								defender.Add (defPetCard [i, j]);
                                    return;
                            }
						}
					}
				}
				} else if (y == 2) {
					// Column 2 uses the plain row-major fallback. With an empty front row and a
					// back row [C, null, D], C at [1,0] is chosen.
					for (int i = 0; i < defPetCard.GetLength (0); i++) {
						for (int j = 0; j < defPetCard.GetLength (1); j++) {
						if (defPetCard [i, j] != null) {
							defender.Add (defPetCard [i, j]);
                                return;
                        }
					}
				}
			}
			}
		} else {
			if (skillData.TargetParam is MwEffectTargetArrow) {
				
				// Arrow hits the whole front row while any card is alive there; otherwise it hits
				// the back row.
				if (defPetCard [0, 0] != null || defPetCard [0, 1] != null || defPetCard [0, 2] != null) {
					// Every living card in the front row is hit at once. The back row cannot be
					// hit while any of the three front slots holds a card.
					for (int i = 0; i < defPetCard.GetLength (1); i++) {
						if (defPetCard [0, i] != null) {
							defender.Add (defPetCard [0, i]);
						}
					}
				} else {
					// This branch is reached only when the whole front row is empty.
					for (int i = 0; i < defPetCard.GetLength (1); i++) {
						if (defPetCard [1, i] != null) {
							defender.Add (defPetCard [1, i]);
						}
					}
				}
			} else if (skillData.TargetParam is MwEffectTargetFan) {
				
				// Fan hits the front card in the same column and the card behind it. When that
				// column is empty, the fallback takes the first living card and, if that card is
				// in the front row, the card behind it as well.
				if (defPetCard [0, y] != null) {
					// Fan first hits the front card in the attacker's column, then the back card
					// directly behind it.
					defender.Add (defPetCard [0, y]);


					if (defPetCard [1, y] != null) {
						defender.Add (defPetCard [1, y]);
					}
				} else {
					if (y == 0) {
						for (int i = 0; i < defPetCard.GetLength (0); i++) {
							for (int j = 0; j < defPetCard.GetLength (1); j++) {
								if (defPetCard [i, j] != null) {
									defender.Add (defPetCard [i, j]);
									// The card behind is added only when the found card is in row
									// 0, so i + 1 never leaves the two-row grid. Example: a first
									// living card at [0,2] with C at [1,2] gives the targets [0,2]
									// and [1,2].
									if (i == 0) {
										if (defPetCard [i + 1, j] != null) {
											defender.Add (defPetCard [i + 1, j]);
										}
									}

									return;
								}
							}
						}
					} else if (y == 1) {
						// Column 1 first tries the front card in column 2 and the card behind it,
						// matching the single-target choice.
						if (defPetCard [0, 2] != null) {
							defender.Add (defPetCard [0, 2]);
							if (defPetCard [1, 2] != null) {
								defender.Add (defPetCard [1, 2]);
							}
						} else {
							for (int i = 0; i < defPetCard.GetLength (0); i++) {
								for (int j = 0; j < defPetCard.GetLength (1); j++) {
									if (defPetCard [i, j] != null) {
										defender.Add (defPetCard [i, j]);
										if (i == 0) {
											if (defPetCard [i + 1, j] != null) {
												defender.Add (defPetCard [i + 1, j]);
											}
										}

										return;
									}
								}
							} 
						}
						} else if (y == 2) {
						// For column 2 the fallback goes straight to the row-major scan.
						for (int i = 0; i < defPetCard.GetLength (0); i++) {
							for (int j = 0; j < defPetCard.GetLength (1); j++) {
								if (defPetCard [i, j] != null) {
									defender.Add (defPetCard [i, j]);
									if (i == 0) {
										if (defPetCard [i + 1, j] != null) {
											defender.Add (defPetCard [i + 1, j]);
										}
									}

									return;
								}
							}
						}
					} 
				}
		} else if (skillData.TargetParam is MwEffectTargetCircle) {
				// Circle targets every living enemy, front row first. Any TargetParam other than
				// those handled here leaves defender empty, so the action deals no damage.
				foreach (PetCard petCard in defPetCard) {
					if (petCard != null) {
							defender.Add (petCard);
						}
					}
				}
			}

	}

	/// <summary>
	/// 皮卡操作速度排序
	/// </summary>
	private void PetCardSort(){
		
        // Both side counts are rebuilt from the grids here, which is what lets each new wave start
        // with fresh alive counts.
        if (allPetCard.Count != 0)
        {
            // The list is rebuilt for each wave. Dead cards are null in the grids, so they drop
            // out here.
            allPetCard.Clear();
        }
        // Both counts are zeroed before the grid scans below count them again.
        leftCount = 0;
        rightCount = 0;
		// Cards are collected from each grid in row-major order, right grid first, and counted per
		// side as they are found.
		foreach (PetCard petCard in petCardRight) {
			if (petCard != null) {
                allPetCard.Add(petCard);
                rightCount++;
            }
		}
        foreach (PetCard petCard in petCardLeft) {
			if (petCard != null) {
                allPetCard.Add(petCard);
                leftCount++;
            }
		}
		// The sort orders cards by attackSpeed, highest first. List.Sort is not stable, so cards
		// with equal speed may act in any order.
		allPetCard.Sort((PetCard a, PetCard b) => {return b.attackSpeed.CompareTo(a.attackSpeed);});

		// Example: left speeds of 120 and 90 and a right speed of 100 give the order 120, 100, 90
		// and attackNum 0, 1 and 2, so the two sides can take turns in between each other within a
		// round.
		for (int i = 0; i < allPetCard.Count; i++) {
			// attackNum is the card's turn slot in a round, and SelectAttack finds the actor by
			// matching against it.
			allPetCard[i].attackNum = i;
		}
	}

	/// <summary>
	/// 回合减1
	/// </summary>
	private void ReduceEffectRoundCount(PetCard[,] _petCardTemp) 
	{
		// Null slots are skipped, so defeated cards keep no running effects.
		foreach (PetCard petCard in _petCardTemp) {
			if (petCard != null) {
				List<int> keysList = new List<int> (petCard.addEffect.Keys);
				for (int i = 0; i < keysList.Count; i++) {
					// Keys are copied first so entries can be removed during the loop. An effect
					// is removed exactly when its count reaches 0, so a count that starts at 0 or
					// below is never removed.
					petCard.addEffect [keysList [i]]--;
					if (petCard.addEffect [keysList [i]] == 0) {
						// Only shields, debuffs and buffs need extra work on expiry.
						// Heal-over-time, damage-over-time and symptom entries simply disappear.
						petCard.addEffect.Remove (keysList [i]);
						//属性处理
						if (GameData.DictEffectTemplate [keysList [i]] is MwEffect_ContinuedShield) {
							// When a shield expires, any remaining shield HP is cleared.
							petCard.shieldHp = 0;
                        }
						else if (GameData.DictEffectTemplate [keysList [i]] is MwEffect_ContinuedEffect_Debuff) {
							// A debuff is reversed on expiry by adding back what RemoveAttribute
							// took away when it was applied.
							AddAttribute (petCard, GameData.DictEffectTemplate [keysList [i]]);
                        } else if (GameData.DictEffectTemplate [keysList [i]] is MwEffect_ContinuedEffect_Buff) {
							// A buff's bonus is taken back on expiry through RemoveAttribute,
							// which mirrors the AddAttribute the buff received when first applied.
							RemoveAttribute (petCard, GameData.DictEffectTemplate [keysList [i]]);
                        }
                    }       
				}

			}
		}
		
	}

	/// <summary>
	/// 附加属性
	/// </summary>
	/// <param name="_petTemp">Pet card.</param>
	private void AddAttribute(PetCard _petTemp,MwEffectTemplate _effectTemp) 
	{       
		// Buffs and debuffs go through identical switches. A debuff reaches this method only when
		// it is being undone, after RemoveAttribute lowered the stats when it was applied.
		if (_effectTemp is MwEffect_ContinuedEffect_Buff) {
			MwEffect_ContinuedEffect_Buff tempEffectBuff = _effectTemp as MwEffect_ContinuedEffect_Buff;       
			for (int i = 0; i < tempEffectBuff.AttrChangeList.Count; i++) {
				AttrKeyValue tempAtt = tempEffectBuff.AttrChangeList [i];
				// Ids not listed fall to default and change nothing. Cases 4, 16, 18, 20, 22, 24
				// and 28 multiply AtrrValue by the card's initial stat, and the other listed cases
				// add it as it is. For example, id 16 with 0.2 on an initialPhyAtt of 500 adds 100
				// physical attack.
				switch (tempAtt.AtrrId) {
				case 3:
					_petTemp.maxHP += (int)tempAtt.AtrrValue;
					// When max HP is raised, current HP is raised by the same amount.
					// RemoveAttribute lowers only maxHP, so HP can exceed maxHP until the next
					// clamp.
					_petTemp.HP += (int)tempAtt.AtrrValue;
						break;
					case 4:
						// Example: an initialMaxHp of 2000 and an AtrrValue of 0.1 add 200 to both
						// maxHP and HP. The product is truncated to int.
						_petTemp.maxHP += (int)(_petTemp.initialMaxHp * tempAtt.AtrrValue);
						_petTemp.HP += (int)(_petTemp.initialMaxHp * tempAtt.AtrrValue);
						break;
					case 15:
						_petTemp.physicalAttack += tempAtt.AtrrValue;
						break;
					case 16:
						_petTemp.physicalAttack += _petTemp.initialPhyAtt * tempAtt.AtrrValue;
						break;
					case 17:
						_petTemp.physicalDef += tempAtt.AtrrValue;
						break;
					case 18:
						_petTemp.physicalDef += tempAtt.AtrrValue * _petTemp.initialPhyDef;
						break;
					case 19:
						_petTemp.magicAttack += tempAtt.AtrrValue;
						break;
					case 20:
						_petTemp.magicAttack += tempAtt.AtrrValue * _petTemp.initialMagAtt;
						break;
					case 21:
						_petTemp.magicDef += tempAtt.AtrrValue;
						break;
					case 22:
						_petTemp.magicDef += tempAtt.AtrrValue * _petTemp.initialMagDef;
						break;
					case 23:
						_petTemp.hit += tempAtt.AtrrValue;
						break;
					case 24:
						_petTemp.hit += tempAtt.AtrrValue * _petTemp.initialHit;
						break;
					case 27:
						_petTemp.crit += tempAtt.AtrrValue;
						break;
					case 28:
						_petTemp.crit += tempAtt.AtrrValue * _petTemp.initialCrit;
						break;
					default:
						break;
				}
			}
		} else if (_effectTemp is MwEffect_ContinuedEffect_Debuff) {
			// The arithmetic is the same as in the buff branch, and it undoes a debuff's earlier
			// RemoveAttribute.
			MwEffect_ContinuedEffect_Debuff tempEffectDebuff = _effectTemp as MwEffect_ContinuedEffect_Debuff;       
			for (int i = 0; i < tempEffectDebuff.AttrChangeList.Count; i++) {
				AttrKeyValue tempAtt = tempEffectDebuff.AttrChangeList [i];
				switch (tempAtt.AtrrId) {
				case 3:
					_petTemp.maxHP += (int)tempAtt.AtrrValue;
					_petTemp.HP += (int)tempAtt.AtrrValue;
					break;
				case 4:
					_petTemp.maxHP += (int)(_petTemp.initialMaxHp * tempAtt.AtrrValue);
					_petTemp.HP += (int)(_petTemp.initialMaxHp * tempAtt.AtrrValue);
					break;
				case 15:
					_petTemp.physicalAttack += tempAtt.AtrrValue;
					break;
				case 16:
					_petTemp.physicalAttack += _petTemp.initialPhyAtt * tempAtt.AtrrValue;
					break;
				case 17:
					_petTemp.physicalDef += tempAtt.AtrrValue;
					break;
				case 18:
					_petTemp.physicalDef += tempAtt.AtrrValue * _petTemp.initialPhyDef;
					break;
				case 19:
					_petTemp.magicAttack += tempAtt.AtrrValue;
					break;
				case 20:
					_petTemp.magicAttack += tempAtt.AtrrValue * _petTemp.initialMagAtt;
					break;
				case 21:
					_petTemp.magicDef += tempAtt.AtrrValue;
					break;
				case 22:
					_petTemp.magicDef += tempAtt.AtrrValue * _petTemp.initialMagDef;
					break;
				case 23:
					_petTemp.hit += tempAtt.AtrrValue;
					break;
				case 24:
					_petTemp.hit += tempAtt.AtrrValue * _petTemp.initialHit;
					break;
				case 27:
					_petTemp.crit += tempAtt.AtrrValue;
					break;
				case 28:
					_petTemp.crit += tempAtt.AtrrValue * _petTemp.initialCrit;
					break;
				default:
					break;
				}
			}           
		}		

	}

	/// <summary>
	/// 移除buff属性
	/// </summary>
	/// <param name="_petTemp">Pet card.</param>
	private void RemoveAttribute(PetCard _petTemp, MwEffectTemplate _effectTemp) {
		// This mirrors AddAttribute: each listed case subtracts what the matching AddAttribute
		// case adds. The scaled cases use initial values, which nothing here changes, so removal
		// takes back exactly what was added.
		if (_effectTemp is MwEffect_ContinuedEffect_Buff) {
			MwEffect_ContinuedEffect_Buff tempEffectBuff = _effectTemp as MwEffect_ContinuedEffect_Buff;       
			for (int i = 0; i < tempEffectBuff.AttrChangeList.Count; i++) {
				AttrKeyValue tempAtt = tempEffectBuff.AttrChangeList [i];
				switch (tempAtt.AtrrId) {
				case 3:
					_petTemp.maxHP -= (int)tempAtt.AtrrValue;
						break;
					case 4:
						// Example: an initialMaxHp of 2000 and an AtrrValue of 0.1 take 200 from
						// maxHP, the same amount that AddAttribute added.
						_petTemp.maxHP -= (int)(_petTemp.initialMaxHp * tempAtt.AtrrValue);
						break;
					case 15:
						_petTemp.physicalAttack -= tempAtt.AtrrValue;
						break;
					case 16:
						_petTemp.physicalAttack -= _petTemp.initialPhyAtt * tempAtt.AtrrValue;
						break;
					case 17:
						_petTemp.physicalDef -= tempAtt.AtrrValue;
						break;
					case 18:
						_petTemp.physicalDef -= tempAtt.AtrrValue * _petTemp.initialPhyDef;
						break;
					case 19:
						_petTemp.magicAttack -= tempAtt.AtrrValue;
						break;
					case 20:
						_petTemp.magicAttack -= tempAtt.AtrrValue * _petTemp.initialMagAtt;
						break;
					case 21:
						_petTemp.magicDef -= tempAtt.AtrrValue;
						break;
					case 22:
						_petTemp.magicDef -= tempAtt.AtrrValue * _petTemp.initialMagDef;
						break;
					case 23:
						_petTemp.hit -= tempAtt.AtrrValue;
						break;
					case 24:
						_petTemp.hit -= tempAtt.AtrrValue * _petTemp.initialHit;
						break;
					case 27:
						_petTemp.crit -= tempAtt.AtrrValue;
						break;
					case 28:
						_petTemp.crit -= tempAtt.AtrrValue * _petTemp.initialCrit;
						break;
					default:
						break;
				}
			}
		} else if (_effectTemp is MwEffect_ContinuedEffect_Debuff) {
			// When a debuff lands, this branch lowers the stats, and AddAttribute restores them
			// when the debuff expires or is dispelled.
			MwEffect_ContinuedEffect_Debuff tempEffectDebuff = _effectTemp as MwEffect_ContinuedEffect_Debuff;       
			for (int i = 0; i < tempEffectDebuff.AttrChangeList.Count; i++) {
				AttrKeyValue tempAtt = tempEffectDebuff.AttrChangeList [i];
				switch (tempAtt.AtrrId) {
				case 3:
					_petTemp.maxHP -= (int)tempAtt.AtrrValue;
					break;
				case 4:
					_petTemp.maxHP -= (int)(_petTemp.initialMaxHp * tempAtt.AtrrValue);
					break;
				case 15:
					_petTemp.physicalAttack -= tempAtt.AtrrValue;
					break;
				case 16:
					_petTemp.physicalAttack -= _petTemp.initialPhyAtt * tempAtt.AtrrValue;
					break;
				case 17:
					_petTemp.physicalDef -= tempAtt.AtrrValue;
					break;
				case 18:
					_petTemp.physicalDef -= tempAtt.AtrrValue * _petTemp.initialPhyDef;
					break;
				case 19:
					_petTemp.magicAttack -= tempAtt.AtrrValue;
					break;
				case 20:
					_petTemp.magicAttack -= tempAtt.AtrrValue * _petTemp.initialMagAtt;
					break;
				case 21:
					_petTemp.magicDef -= tempAtt.AtrrValue;
					break;
				case 22:
					_petTemp.magicDef -= tempAtt.AtrrValue * _petTemp.initialMagDef;
					break;
				case 23:
					_petTemp.hit -= tempAtt.AtrrValue;
					break;
				case 24:
					_petTemp.hit -= tempAtt.AtrrValue * _petTemp.initialHit;
					break;
				case 27:
					_petTemp.crit -= tempAtt.AtrrValue;
					break;
				case 28:
					_petTemp.crit -= tempAtt.AtrrValue * _petTemp.initialCrit;
					break;
				default:
					break;
				}
			}
		}	
	}

	/// <summary>
	/// 判断行动力，当行动力不能攻击
	/// </summary>
	/// <param name="_petTemp">皮卡</param>
	private bool CanAttack(PetCard _petTemp) 
	{
		// One blocking symptom is enough, so the order in which the dictionary is enumerated does
		// not matter.
		foreach (KeyValuePair<int, float> key in _petTemp.addEffect) {
			if (GameData.DictEffectTemplate [key.Key] is MwEffect_ContinuedEffect_Symptom) {
				MwEffect_ContinuedEffect_Symptom symTemp = GameData.DictEffectTemplate [key.Key] as MwEffect_ContinuedEffect_Symptom;
				// This returns false when a symptom blocks normal attacks, and true otherwise.
				if (symTemp.m_NormalAttact) {
					return false;
				}
			}
		}
		// A card with no effects, or only effects that don't block, is allowed to act.
		return true;
	}	

	/// <summary>
	/// 判断技能力，当技能力不能攻击
	/// </summary>
	/// <param name="_petTemp">皮卡</param>
	private bool CanUseSkill(PetCard _petTemp) 
	{
		// This check runs only after CanAttack has passed, so a card under a symptom that blocks
		// both never reaches it.
		foreach (KeyValuePair<int, float> key in _petTemp.addEffect) {
			if (GameData.DictEffectTemplate [key.Key] is MwEffect_ContinuedEffect_Symptom) {
				MwEffect_ContinuedEffect_Symptom symTemp = GameData.DictEffectTemplate [key.Key] as MwEffect_ContinuedEffect_Symptom;
				// This returns false when a symptom blocks skill use, so the caller falls back to
				// skill 0.
				if (symTemp.m_UseSkill) {
					return false;
				}
			}
		}
		// true lets SelectSkill make its random choice.
		return true;
	}	


		/// <summary>
		/// 更新buff状态信息
		/// </summary>
    private void UpdateBuff(BattleInfo _battleInfo)
    {
        // Called once per recorded action, it lists the effect ids on every living card of both
        // grids. Defeated cards are null and do not appear.
        foreach (PetCard petCard in petCardLeft)
        {
            if (petCard != null)
            {
                // effect_pos and defenderEffect are filled as a pair for every living card, left
                // side first, giving a snapshot after the action.
                _battleInfo.effect_pos.Add(petCard.standPos);
                EffectList tempEffectList = new EffectList();
                // The keys are copied into a new list, so later changes to addEffect do not alter
                // the stored snapshot.
                tempEffectList._list = new List<int>(petCard.addEffect.Keys);
                _battleInfo.defenderEffect.Add(tempEffectList);
            }
        }
        foreach (PetCard petCard in petCardRight)
        {
            if (petCard != null)
            {
                _battleInfo.effect_pos.Add(petCard.standPos);
                EffectList tempEffectList = new EffectList();
                tempEffectList._list = new List<int>(petCard.addEffect.Keys);
                _battleInfo.defenderEffect.Add(tempEffectList);
            }
        }
    }

	/// <summary>
	/// 判断是否随机释放技能
	/// </summary>
	private void SelectSkill(List<int> _skillList) {
		// Two separate draws are used: _skillProbability decides between the basic and a special
		// skill, and _skillRate picks which special skill.
		float _skillRate = UnityEngine.Random.value;
		float _skillProbability = UnityEngine.Random.value;
        // There is a 30% chance to use a non-basic skill. With five skills, slots 1 to 4 split
        // that evenly; skill 0 is used otherwise. Counts outside 1 to 5 leave skillData from the
        // previous action unchanged.
        if (_skillProbability <= 0.3f)
        {
            // Example: a _skillProbability of 0.2 and a _skillRate of 0.6 with five skills fall
            // into the 0.5 to 0.75 band and pick slot 3.
            if (_skillList.Count == 5)
            {
                if (_skillRate > 0.75f)
                {
                    skillData = GameData.DictSkillTemplate[_skillList[4]];
                }
                else if (_skillRate <= 0.75f && _skillRate > 0.5f)
                {
                    skillData = GameData.DictSkillTemplate[_skillList[3]];
                }
                else if (_skillRate <= 0.5f && _skillRate > 0.25f)
                {
                    skillData = GameData.DictSkillTemplate[_skillList[2]];
                }
                else
                {
                    skillData = GameData.DictSkillTemplate[_skillList[1]];
                }

            }
            else if (_skillList.Count == 4)
            {
                // With four skills the bands are roughly thirds: a rate of 0.6 picks slot 2, and a
                // rate of 0.2 picks slot 1.
                if (_skillRate > 0.66f)
                {
                    skillData = GameData.DictSkillTemplate[_skillList[3]];
                }
                else if (_skillRate <= 0.66f && _skillRate > 0.33f)
                {
                    skillData = GameData.DictSkillTemplate[_skillList[2]];
                }
                else
                {
                    skillData = GameData.DictSkillTemplate[_skillList[1]];
                }
            }
            else if (_skillList.Count == 3)
            {
                // With three skills, a rate above 0.5 picks slot 2 and any other rate picks slot
                // 1.
                if (_skillRate > 0.5f)
                {
                    skillData = GameData.DictSkillTemplate[_skillList[2]];
                }
                else
                {
                    skillData = GameData.DictSkillTemplate[_skillList[1]];
                }
            }
            else if (_skillList.Count == 2)
            {
                skillData = GameData.DictSkillTemplate[_skillList[1]];
            }
            else if (_skillList.Count == 1)
            {
                // With a single skill, both the 30% branch and the other branch end at slot 0.
                skillData = GameData.DictSkillTemplate[_skillList[0]];
            }
        }
        else 
        {
            // In the other 70% of calls the basic skill in slot 0 is used, whatever the list size.
            skillData = GameData.DictSkillTemplate[_skillList[0]];  
        }
		
	}

    /// <summary>
    /// 根据星魂强化表，对一方属性增伤
    /// </summary>
    private float StarSoulAddition(int attackProperty,int defenderProperty,int starSoulId)
    {
        // Callers add 1 to the result, so returning 0 with starSoulId of 0 leaves the multiplier at
        // 1. Any non-zero id that is not water, wood, fire or earth falls through every branch and
        // returns 0 as well.
        if(starSoulId == 0)  //没有对应书页星魂，直接返回倍率1
        {
            // No extra scaling applies, so the caller's multiplier becomes exactly 1.
            return 0;
        }
        // Both scales start at 0, so if the soul's element matches none of the four blocks, the
        // product stays 0.
        var attackStarSoulScaleTemp = 0f;
        var defenderStarSoulrScaleTemp = 0f;
        // This indexer throws if starSoulId is non-zero and missing from the config table. Every
        // card that carries a soul id must have a matching entry.
        StarSoulStudyConf starSoulStudyConfTemp = BaseData.dict_StarSoulStudyConfig[starSoulId];
        // soul_property from the config decides which element block applies, and the attacker and
        // defender elements are compared against it.
        var starSoulPropertyTemp = starSoulStudyConfTemp.soul_property;
        // Each element block follows the same rule. The attacker scale is 0.7 when the attacker
        // shares the soul element, 0.3 for the one element named against it and 0.5 otherwise. The
        // defender scale is 1.2, 1.5 or 1.8 by soul level against the element it beats, 0.5
        // against the element that beats it, and 1 otherwise.
        if (starSoulPropertyTemp == (int)element.water)
        {
            if (starSoulPropertyTemp == attackProperty)
            {
                attackStarSoulScaleTemp = 0.7f;
            }
            else if (attackProperty == (int)element.fire)
            {
                attackStarSoulScaleTemp = 0.3f;
            }
            else
            {
                attackStarSoulScaleTemp = 0.5f;
            }
            // Example for a water soul at level 2: a fire attacker against a wood defender gives
            // 0.3 × 1.5 = 0.45, so the hit is scaled by 1.45.
            if (defenderProperty == (int)element.wood)
            {
                if (starSoulStudyConfTemp.soul_lv == 1)
                {
                    defenderStarSoulrScaleTemp = 1.2f;
                }
                else if (starSoulStudyConfTemp.soul_lv == 2)
                {
                    defenderStarSoulrScaleTemp = 1.5f;
                }
                else
                {
                    // Any soul_lv other than 1 or 2, including 0 or values above 3, takes the top
                    // 1.8 scale.
                    defenderStarSoulrScaleTemp = 1.8f;
                }
            }
            else if (defenderProperty == (int)element.fire)
            {
                // A fire defender halves the defender scale here, so a matching water attacker
                // gets 0.7 × 0.5 = 0.35.
                defenderStarSoulrScaleTemp = 0.5f;
            }
            else
            {
                defenderStarSoulrScaleTemp = 1;
            }
            
        }
        else if (starSoulPropertyTemp == (int)element.wood)
        {
            // For a wood soul, water attackers take the 0.3 scale, earth defenders the level-based
            // scale, and water defenders 0.5.
            if (starSoulPropertyTemp == attackProperty)
            {
                attackStarSoulScaleTemp = 0.7f;
            }
            else if (attackProperty == (int)element.water)
            {
                attackStarSoulScaleTemp = 0.3f;
            }
            else
            {
                attackStarSoulScaleTemp = 0.5f;
            }
            if (defenderProperty == (int)element.earth)
            {
                if (starSoulStudyConfTemp.soul_lv == 1)
                {
                    defenderStarSoulrScaleTemp = 1.2f;
                }
                else if (starSoulStudyConfTemp.soul_lv == 2)
                {
                    defenderStarSoulrScaleTemp = 1.5f;
                }
                else
                {
                    defenderStarSoulrScaleTemp = 1.8f;
                }
            }
            else if (defenderProperty == (int)element.water)
            {
                defenderStarSoulrScaleTemp = 0.5f;
            }
            else
            {
                defenderStarSoulrScaleTemp = 1;
            }
        }
        else if (starSoulPropertyTemp == (int)element.fire)
        {
            // For a fire soul, earth attackers take 0.3, water defenders the level-based scale,
            // and earth defenders 0.5.
            if (starSoulPropertyTemp == attackProperty)
            {
                attackStarSoulScaleTemp = 0.7f;
            }
            else if (attackProperty == (int)element.earth)
            {
                attackStarSoulScaleTemp = 0.3f;
            }
            else
            {
                attackStarSoulScaleTemp = 0.5f;
            }
            if (defenderProperty == (int)element.water)
            {
                if (starSoulStudyConfTemp.soul_lv == 1)
                {
                    defenderStarSoulrScaleTemp = 1.2f;
                }
                else if (starSoulStudyConfTemp.soul_lv == 2)
                {
                    defenderStarSoulrScaleTemp = 1.5f;
                }
                else
                {
                    defenderStarSoulrScaleTemp = 1.8f;
                }
            }
            else if (defenderProperty == (int)element.earth)
            {
                defenderStarSoulrScaleTemp = 0.5f;
            }
            else
            {
                defenderStarSoulrScaleTemp = 1;
            }
        }
        else if (starSoulPropertyTemp == (int)element.earth)
        {
            // For an earth soul, wood attackers take 0.3, fire defenders the level-based scale,
            // and wood defenders 0.5.
            if (starSoulPropertyTemp == attackProperty)
            {
                attackStarSoulScaleTemp = 0.7f;
            }
            else if (attackProperty == (int)element.wood)
            {
                attackStarSoulScaleTemp = 0.3f;
            }
            else
            {
                attackStarSoulScaleTemp = 0.5f;
            }

            if (defenderProperty == (int)element.fire)
            {
                if (starSoulStudyConfTemp.soul_lv == 1)
                {
                    defenderStarSoulrScaleTemp = 1.2f;
                }
                else if (starSoulStudyConfTemp.soul_lv == 2)
                {
                    defenderStarSoulrScaleTemp = 1.5f;
                }
                else
                {
                    defenderStarSoulrScaleTemp = 1.8f;
                }
            }
            else if (defenderProperty == (int)element.wood)
            {
                defenderStarSoulrScaleTemp = 0.5f;
            }
            else
            {
                defenderStarSoulrScaleTemp = 1;
            }
        }

        // The result is a product of the attacker-element scale and the defender-element scale,
        // for example 0.7 × 1.8 = 1.26 for a matching attacker at level 3 or above against the
        // weak element. Callers add 1 to it, so a plain matching hit becomes 1 + 0.7 × 1 = 1.7
        // times base.
        return defenderStarSoulrScaleTemp * attackStarSoulScaleTemp;
    }

	#endregion
}
