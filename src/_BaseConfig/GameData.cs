/*
 * Skill and effect templates that GameCore loads from Config.json into the two static
 * dictionaries, keyed by these field names. Entries for the base classes MwEffectTargetParam and
 * MwEffectTemplate name their subclass with $type, so renaming a subclass stops the entries that
 * name it from loading. Timed effects share Duration, buffs and debuffs share CanDispel and an
 * attribute list, and the continuous heal and damage effects add SingleCycle.
 */
using System.Collections.Generic;

namespace _BaseConfig
{
	/// <summary>
	/// 技能和效果模板表，由GameCore从Config.json读入
	/// </summary>
	public class GameData
	{
		public static Dictionary<int,MwSkillTemplate> DictSkillTemplate;
		public static Dictionary<int,MwEffectTemplate> DictEffectTemplate;
	}

	public enum eUsageType
	{
		Enemy,
		Self,
		Friend
	}

	public class MwSkillTemplate
	{
		public int SkillId;
		public eUsageType UsageType;
		/// <summary>
		/// Holds whichever target-shape subclass the entry's $type names.
		/// </summary>
		public MwEffectTargetParam TargetParam;
		public float HitRevise;
		/// <summary>
		/// Initialized, so a skill whose JSON has no damage parameters gets one with all revises at
		/// zero.
		/// </summary>
		public MwDamageParam DirectDamageParam = new MwDamageParam();
		public List<int> SelfEffectList = new List<int>();
		public List<int> FriendsEffect = new List<int>();
		public List<int> AddtivedEffect = new List<int>();//命中后加到目标身上的效果
	}

	//目标形状
	public class MwEffectTargetParam { }
	public class MwEffectSingleTarget : MwEffectTargetParam { }
	public class MwEffectTargetArrow : MwEffectTargetParam { }
	public class MwEffectTargetFan : MwEffectTargetParam { }
	public class MwEffectTargetCircle : MwEffectTargetParam { }

	public class MwDamageParam
	{
		public float m_PhysicalAttackRevise;
		public float m_MagicAttackRevise;
		public float m_AddtiveHarm;
	}

	public class MwHealParam
	{
		public int m_AtrtId;//4: 按最大血量的比例
		public float m_BaseHeal;
		public float m_MagicAttackRevise;
	}

	public class AttrKeyValue
	{
		public int AtrrId;
		public float AtrrValue;
	}

	public class MwEffectTemplate
	{
		public int EffectId;
	}

	public class MwEffectHeal : MwEffectTemplate
	{
		/// <summary>
		/// Kept with zero values when the JSON gives no HealParam.
		/// </summary>
		public MwHealParam HealParam = new MwHealParam();
	}

	//持续治疗
	public class MwEffectHeal_Continue : MwEffectHeal
	{
		public float SingleCycle;
	}

	//持续伤害
	public class MwEffect_ContinuedEffect_Damege : MwEffectTemplate
	{
		public float SingleCycle;
		public MwDamageParam m_Damage = new MwDamageParam();
	}

	public class MwEffect_ContinuedEffect : MwEffectTemplate
	{
		public float Duration;
	}

	//症状：不能普攻或不能放技能
	public class MwEffect_ContinuedEffect_Symptom : MwEffect_ContinuedEffect
	{
		public bool m_NormalAttact;
		public bool m_UseSkill;
	}

	public class MwEffect_ContinuedAttr : MwEffect_ContinuedEffect
	{
		public bool CanDispel;
		/// <summary>
		/// Each entry pairs an attribute id with the value to change it by.
		/// </summary>
		public List<AttrKeyValue> AttrChangeList = new List<AttrKeyValue>();
	}

	public class MwEffect_ContinuedEffect_Debuff : MwEffect_ContinuedAttr { }

	public class MwEffect_ContinuedEffect_Buff : MwEffect_ContinuedAttr { }

	//驱散
	public class MwEffect_Cloak : MwEffectTemplate { }

	public class MwEffect_ContinuedShield : MwEffect_ContinuedEffect
	{
		public float m_ShieldValue;
	}
}
