using System.Collections.Generic;
using System.Linq;
using Xunit;

// Battles through GetBattleResult on gameCore. Cards hit for sure (hit 100, miss 0) and never crit.
public class BattleTests : Play
{
	public BattleTests()
	{
		Start();
		UnityEngine.Random.InitState(7);
	}

	static PetCard Card(int hp, float attack, int speed, params int[] skills) => new PetCard
	{
		HP = hp, maxHP = hp, initialMaxHp = hp, physicalAttack = attack, initialPhyAtt = attack, physicalDef = 100, initialPhyDef = 100,
		magicAttack = 1, magicDef = 100, hit = 100, miss = 0, crit = 0, toughness = 1, attackSpeed = speed, skillList = skills.ToList()
	};

	// Slots 0-2 are the front row, 3-5 the back row; standPos is the slot.
	static PetCard[,] Grid(params (int slot, PetCard card)[] cards)
	{
		PetCard[,] grid = new PetCard[2, 3];
		foreach ((int slot, PetCard card) in cards)
		{
			card.standPos = slot;
			grid[slot / 3, slot % 3] = card;
		}
		return grid;
	}

	List<BattleInfo> Fight(PetCard[,] left, battleType type, params PetCard[][,] waves)
	{
		MainPlayer player = MainPlayer.mainPlayer;
		player.currentBattleType = type;
		player.myBattlePetCard = left;
		player.heBattlePetCard_Group1 = waves[0];
		player.heBattlePetCard_Group2 = waves.ElementAtOrDefault(1);
		player.heBattlePetCard_Group3 = waves.ElementAtOrDefault(2);
		Assert.Equal(string.Empty, Run("send gameCore WaitForBattleResult"));
		return player.allBattleInfo.OrderBy(pair => pair.Key).Select(pair => pair.Value).ToList();
	}

	static PetCard[,] Weak() => Grid((0, Card(300, 200, 1, 1001)), (4, Card(300, 200, 1, 1001)));

	static PetCard[,] Strong() => Grid((1, Card(100000, 5000, 99, 1002)));

	// The default teams of Server.json fight one wave; every action is recorded and the result reported.
	[Fact]
	public void SingleWaveIsWonRecordedAndReported()
	{
		Run("send gameCore WaitForBattleResult");
		MainPlayer player = MainPlayer.mainPlayer;
		List<BattleInfo> records = player.allBattleInfo.OrderBy(pair => pair.Key).Select(pair => pair.Value).ToList();
		Assert.Equal(Enumerable.Range(0, records.Count), player.allBattleInfo.Keys.OrderBy(key => key));
		Assert.Equal(1, player.isBattleWinOrFail);
		Assert.Equal(1, records.Last().win);
		Assert.Equal(1, records.Last().isOver);
		Assert.All(records.SkipLast(1), record => Assert.Equal(0, record.win));
		Assert.All(records, record => Assert.Equal(record.defender_Pos.Count, record.hurt_HP.Count));
		Assert.Equal(1, (int)Data["battleResult"]["isBattleWinOrFail"]);
		Assert.Equal(records.Count, (int)Data["battleResult"]["actions"]);
	}

	// An adventure is won after the third wave, and lost as soon as the left side falls.
	[Fact]
	public void AdventureRunsThreeWavesOrEndsWhenTheLeftFalls()
	{
		List<BattleInfo> records = Fight(Grid((0, Card(5000, 400, 50, 1001))), battleType.Adventure, Weak(), Weak(), Weak());
		Assert.Equal(2, records.Count(record => record.nodeIsOver == 1));
		Assert.Equal(1, records.Last().win);
		Assert.Equal(1, MainPlayer.mainPlayer.isBattleWinOrFail);

		records = Fight(Grid((0, Card(500, 10, 1, 1001)), (1, Card(500, 10, 1, 1001))), battleType.Adventure, Strong(), Weak(), Weak());
		Assert.Equal(0, MainPlayer.mainPlayer.isBattleWinOrFail);
		Assert.Equal(1, records.Last().isOver);
		Assert.DoesNotContain(records, record => record.nodeIsOver == 1);
		Assert.Equal(2, (int)Data["battleResult"]["deadCount"]);
	}

	// Damage: attack 300 against defence 100 gives 300 / 1.01 * 1.5; a water star soul on a water
	// attacker against a wood card scales it by 1 + 0.7 * 1.2, and no star soul leaves it as it is.
	[Fact]
	public void DamageFollowsTheFormulaAndTheStarSoul()
	{
		PetCard soul = Card(5000, 300, 30, 1001), plain = Card(5000, 300, 20, 1001), target = Card(100000, 1, 1, 1001);
		soul.property = (int)element.water;
		soul.starSoulId = 1;
		target.property = (int)element.wood;
		List<BattleInfo> records = Fight(Grid((0, soul), (1, plain)), battleType.searchRes, Grid((0, target)));
		float damage = 300 * (1 / 1.01f) * 1.5f;
		Assert.InRange(-records[0].hurt_HP[0], (int)(damage * 1.84f) - 1, (int)(damage * 1.84f));
		Assert.InRange(-records[1].hurt_HP[0], (int)damage - 1, (int)damage);
	}

	// A shield takes damage until it runs out, and is gone when its rounds are over.
	[Fact]
	public void ShieldAbsorbsDamageUntilItExpires()
	{
		PetCard shielded = Card(5000, 1, 2, 1001), expiring = Card(5000, 1, 1, 1001);
		shielded.addEffect[2104] = 2;
		expiring.addEffect[2104] = 1;
		shielded.shieldHp = expiring.shieldHp = 200;
		List<BattleInfo> records = Fight(Grid((0, shielded), (1, expiring)), battleType.searchRes, Grid((0, Card(100000, 300, 20, 1001)), (1, Card(100000, 300, 10, 1001))));
		Assert.Equal(records[1].hurt_HP[0] + 200, records[0].hurt_HP[0]);
		Assert.Equal(0, shielded.shieldHp);
	}

	// Heals are clamped at maxHP; the percent kind heals 10% of the target's initial max HP, the flat
	// kind 100 + half the magic attack.
	[Fact]
	public void HealsAreClampedAtMaxHp()
	{
		PetCard healer = Card(1000, 1, 30, 1102), wounded = Card(1000, 1, 1, 1001), selfHealer = Card(1000, 1, 20, 1101);
		wounded.HP = 500;
		selfHealer.HP = 700;
		selfHealer.magicAttack = 100;
		List<BattleInfo> records = Fight(Grid((0, healer), (1, wounded), (2, selfHealer)), battleType.searchRes, Grid((0, Card(100000, 1, 10, 1001))));
		Assert.Equal(new[] { 0, 1, 2 }, records[0].defender_Pos);
		Assert.Equal(new[] { 100, 100, 100 }, records[0].hurt_HP);
		Assert.Equal(new[] { 1000, 600, 800 }, records[0].currentHP);
		Assert.Equal(150, records[1].hurt_HP[0]);
		Assert.Equal(950, records[1].currentHP[0]);
	}

	// A buff adds its attributes once however often it is cast, a debuff takes them away once, and
	// each is reversed when its rounds are over.
	[Fact]
	public void BuffsAndDebuffsApplyOnceAndReverseOnExpiry()
	{
		PetCard buffer = Card(100000, 1, 50, 1105), buffed = Card(100000, 1, 5, 1001);
		Fight(Grid((0, buffer), (3, buffed)), battleType.searchRes, Grid((0, Card(100000, 1, 40, 1004))));
		Assert.Equal(51, buffed.physicalAttack);
		Assert.Equal(80, buffed.physicalDef);

		PetCard expiring = Card(100000, 1, 5, 1001);
		expiring.physicalAttack = 51;
		expiring.physicalDef = 80;
		expiring.addEffect[2105] = 1;
		expiring.addEffect[2003] = 1;
		Fight(Grid((0, expiring)), battleType.searchRes, Grid((0, Card(100000, 1, 40, 1001))));
		Assert.Equal(1, expiring.physicalAttack);
		Assert.Equal(100, expiring.physicalDef);
		Assert.Empty(expiring.addEffect);

		// A cloak undoes what it dispels: the enemy's fan cloak a buff, a self cloak a debuff, on either side.
		foreach (bool mirrored in new[] { false, true })
		{
			PetCard fan = Card(100000000, 300, 50, 1003), cloaked = Card(100000000, 1, 45, 1106), recaster = Card(100000000, 300, 40, 1105);
			PetCard[,] cloaks = Grid((0, fan), (1, cloaked)), casters = Grid((0, recaster), (1, Card(100000000, 1, 30, 1004)));
			Fight(mirrored ? casters : cloaks, battleType.searchRes, mirrored ? cloaks : casters);
			Assert.InRange(recaster.physicalAttack, 300, 350);
			Assert.InRange(cloaked.physicalDef, 80, 100);
		}
	}

	// A stunned card loses its turn; a silenced card only uses its first skill.
	[Fact]
	public void SymptomsBlockAttacksOrSkills()
	{
		PetCard stunned = Card(100000, 1, 10, 1101), silenced = Card(100000, 1, 5, 1001, 1104, 1104, 1104, 1104);
		List<BattleInfo> records = Fight(Grid((0, stunned), (1, silenced)), battleType.searchRes, Grid((0, Card(100000, 1, 50, 1005)), (1, Card(100000, 1, 40, 1003))));
		Assert.DoesNotContain(records, record => record.skill_ID == 1101 || record.skill_ID == 1104);
		Assert.Equal(30, records.Count(record => record.skill_ID == 1001));
	}

	// Single: the front card of the attacker's column, else column 2 for column 1; arrow: the front
	// row, else the back row; fan: the front card of the column and the one behind; circle: all.
	[Fact]
	public void SkillsHitTheirTargetShapes()
	{
		PetCard[,] right = Grid((0, Card(1000, 1, 1, 1001)), (2, Card(1000, 1, 1, 1001)), (3, Card(1000, 1, 1, 1001)), (4, Card(1000, 1, 1, 1001)), (5, Card(1000, 1, 1, 1001)));
		List<BattleInfo> records = Fight(Grid((0, Card(1000, 1, 60, 1001)), (1, Card(1000, 1, 50, 1001)), (2, Card(1000, 1, 40, 1002)),
			(3, Card(1000, 1, 30, 1003)), (4, Card(1000, 1, 20, 1003)), (5, Card(1000, 1, 15, 1004))), battleType.searchRes, right);
		Assert.Equal(new[] { 0 }, records[0].defender_Pos);
		Assert.Equal(new[] { 2 }, records[1].defender_Pos);
		Assert.Equal(new[] { 0, 2 }, records[2].defender_Pos);
		Assert.Equal(new[] { 0, 3 }, records[3].defender_Pos);
		Assert.Equal(new[] { 2, 5 }, records[4].defender_Pos);
		Assert.Equal(new[] { 0, 2, 3, 4, 5 }, records[5].defender_Pos);

		records = Fight(Grid((0, Card(1000, 1, 60, 1002))), battleType.searchRes, Grid((3, Card(1000, 1, 1, 1001)), (5, Card(1000, 1, 1, 1001))));
		Assert.Equal(new[] { 3, 5 }, records[0].defender_Pos);
	}

	// Round 31 ends a battle with no win, unless the last action of round 30 won it; in an
	// adventure it moves on to the next wave.
	[Fact]
	public void RoundThirtyOneTimesOut()
	{
		// 300 attack against 100 defence hits for 445, so the 30th hit kills 13000 HP.
		List<BattleInfo> won = Fight(Grid((0, Card(100000000, 300, 40, 1001))), battleType.searchRes, Grid((0, Card(13000, 10, 50, 1001))));
		Assert.Equal(30, won.Last().roundCount);
		Assert.Equal(1, won.Last().win);
		Assert.Equal(1, MainPlayer.mainPlayer.isBattleWinOrFail);
		Assert.Equal(1, (int)Data["battleResult"]["isBattleWinOrFail"]);

		List<BattleInfo> records = Fight(Grid((0, Card(100000, 1, 2, 1001))), battleType.searchRes, Grid((0, Card(100000, 1, 1, 1001))));
		Assert.Equal(0, MainPlayer.mainPlayer.isBattleWinOrFail);
		Assert.Equal(30, records.Last().roundCount);
		Assert.Equal(60, records.Count);

		records = Fight(Grid((0, Card(100000, 1, 2, 1001))), battleType.Adventure, Grid((0, Card(100000, 1, 1, 1001))), Grid((0, Card(100000, 1, 1, 1001))), Grid((0, Card(100000, 1, 1, 1001))));
		Assert.Equal(0, MainPlayer.mainPlayer.isBattleWinOrFail);
		Assert.Equal(180, records.Count);
		Assert.Equal(180, (int)Data["battleResult"]["actions"]);
	}
}
