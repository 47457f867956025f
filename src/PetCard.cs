/*
 * Battle data. PetCard holds a fighter's current stats beside its initial ones, which percentage
 * modifiers use as their base. BattleInfo records one action for replay, with lists of defender
 * positions, damage, remaining HP, hit, crit, death and effect values. MainPlayer keeps these
 * cards in 2-D grids and the actions in a dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// 战斗中的皮卡
/// </summary>
public class PetCard
{
	public int standPos;//站位
	public int property;//属性 element
	public int starSoulId;//书页星魂
	public List<int> skillList = new List<int>();
	public Dictionary<int,float> addEffect = new Dictionary<int,float>();//身上的效果和剩余回合
	public int attackNum;//本回合出手顺序
	public int attackSpeed;

	public int HP;
	public int maxHP;
	public int shieldHp;
	public float physicalAttack;
	public float physicalDef;
	public float magicAttack;
	public float magicDef;
	public float hit;
	public float miss;
	public float crit;
	public float toughness;

	//初始属性，百分比加成以它为基数
	public int initialMaxHp;
	public float initialPhyAtt;
	public float initialPhyDef;
	public float initialMagAtt;
	public float initialMagDef;
	public float initialHit;
	public float initialCrit;
}

/// <summary>
/// 一次出手的记录，供战斗回放
/// </summary>
public class BattleInfo
{
	public int roundCount;
	public int skill_ID;
	public int attack_Pos;
	public int attackCurrentHp;
	public int buff_hp;
	public List<int> defender_Pos = new List<int>();
	public List<int> hurt_HP = new List<int>();
	public List<int> currentHP = new List<int>();
	public List<int> isHit = new List<int>();
	public List<int> isCrit = new List<int>();
	public List<int> dead = new List<int>();
	public List<int> effect_pos = new List<int>();
	public List<EffectList> defenderEffect = new List<EffectList>();
	public int isOver;
	public int nodeIsOver;
	public int win;
}

public class EffectList
{
	/// <summary>
	/// A wrapper, so that defenderEffect holds one int list per entry.
	/// </summary>
	public List<int> _list = new List<int>();
}

public enum battleType
{
	searchRes,
	Reward,
	BlunderAttack,
	SectionTest,
	Adventure
}

public enum element
{
	none,
	water,
	wood,
	fire,
	earth
}
