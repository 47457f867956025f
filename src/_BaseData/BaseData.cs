/*
 * Config tables held as static dictionaries keyed by int. GameCore fills each one from the
 * Config.json key of the same name, while dict_UnionActivityReport is replaced from every server
 * answer. The classes are row shapes whose public field names must match the JSON keys. UnionConf
 * and CharBaseData also describe the player's union and its members inside MainPlayer.
 */
using System.Collections.Generic;

namespace _BaseData
{
	/// <summary>
	/// 配置表，由GameCore从Config.json读入，键为各表的静态字段名
	/// </summary>
	public class BaseData
	{
		public static Dictionary<int,StarSoulStudyConf> dict_StarSoulStudyConfig;
		public static Dictionary<int,VipPrivilegeConf> dict_vipPrivilegeConfig;
		public static Dictionary<int,MallConf> dict_MallConfig;
		public static Dictionary<int,ServerListConf> dict_ServerListDate;
		public static Dictionary<int,UnionBuildLvConf> dict_UnionBuildLvConfig;
		public static Dictionary<int,UnionSkillConf> dict_UnionSkillConfig;
		public static Dictionary<int,UnionActivityReportConf> dict_UnionActivityReport;//上次公会活动的战报，由服务器回传
		/// <summary>
		/// Item views index this by activity id and read startHour as an hour of today.
		/// </summary>
		public static Dictionary<int,UnionActivityTimeConf> dict_UnionActivityTimeConfig;
		public static Dictionary<int,RuleConf> dict_RuleConfig;
	}

	public class StarSoulStudyConf
	{
		public int soul_property;
		public int soul_lv;
	}

	public class VipPrivilegeConf
	{
		public int need_rmb;
	}

	public class MallConf
	{
		public int mall_id;
		public string mall_name;
		/// <summary>
		/// Shown in the mall with 元 appended.
		/// </summary>
		public int need_rmb;
		public int isrecommend;
	}

	public class ServerListConf
	{
		public int serverRealNum;
	}

	//公会等级、技能等级的建设度需求；也用作请求时的建筑数据
	public class UnionBuildLvConf
	{
		/// <summary>
		/// When this class is used as request data, only this field is sent.
		/// </summary>
		public int buildType_id;
		public int buildLv;
		public int buildNeedExp;
	}

	public class UnionSkillConf
	{
		public int skill_id;
		public string skill_name;
	}

	public class UnionActivityReportConf
	{
		public int activityId;
		public int isWin;
	}

	//公会活动：1000远征 2000前线 3000会战
	public class UnionActivityTimeConf
	{
		public int activityId;
		/// <summary>
		/// Item views map only these three types to names; any other gives an empty name.
		/// </summary>
		public int activityType;
		public int startHour;
	}

	public class RuleConf
	{
		public string rule_text;
	}

	public class UnionConf
	{
		/// <summary>
		/// 0 means the player has no union.
		/// </summary>
		public int union_Id;
		public string union_Name;
		public string union_Icon;
		public string union_Notice;
		public int union_Lv;
		public int union_Build;
		public int union_CurreutMember;
		public int uniom_MaxMember;
	}

	public class CharBaseData
	{
		public int charId;
		public string charName;
		public int charSex;
		public int charJob;
		public int charLevel;
		public int vip_level;
		public int union_limit;//1会长 2元老 3精英 4成员
		public int union_donate;
		public int allUnionDonate;
		public int tactical;
		/// <summary>
		/// Kept as a string, just as the server sends it.
		/// </summary>
		public string login_time;
	}

	public class UnionBattleRecordConf
	{
		public int id;
		public string unionName;
		public int result;//1胜 0败
		public int gold;
	}

	public class DefendLogInfo
	{
		public int attack_char;
		public string attack_name;
	}
}
