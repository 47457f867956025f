/*
 * One mutable player record, shared through the static mainPlayer and created in GameCore.Awake.
 * Every server answer is merged into it by field name, with collections replaced whole, so field
 * names must match the answer's keys. Views write the staged request fields before sending a
 * controller message, and those values are sent again with later requests until overwritten.
 */
using System.Collections.Generic;
using _BaseData;

/// <summary>
/// 玩家数据：服务器回传的数据，以及视图暂存给请求用的参数
/// </summary>
public class MainPlayer
{
	public static MainPlayer mainPlayer;

	//角色
	public int charID;
	public string charName;
	public int charLevle;
	public int charSex;
	public int charJob;
	public int vip_level;
	public int cost_rmb;

	//战斗
	public battleType currentBattleType;
	public PetCard[,] myBattlePetCard;
	public PetCard[,] heBattlePetCard_Group1;
	public PetCard[,] heBattlePetCard_Group2;
	public PetCard[,] heBattlePetCard_Group3;
	/// <summary>
	/// Keyed by int; only its Count is reported when a battle ends.
	/// </summary>
	public Dictionary<int,BattleInfo> allBattleInfo = new Dictionary<int,BattleInfo>();//所有出手记录
	public int isBattleWinOrFail;
	public int deadCount;

	//公会
	public UnionConf myUnionData = new UnionConf();
	public Dictionary<int,CharBaseData> myUnionMemberList = new Dictionary<int,CharBaseData>();
	public int unionJob;//1会长 2元老 3精英 4成员
	public int myUnionBuild;
	public int charUnionDonate;
	public Dictionary<int,int> unionSkillAndLv = new Dictionary<int,int>();//公会技能和等级
	public Dictionary<int,CharBaseData> needCheckCharData = new Dictionary<int,CharBaseData>();//待审核
	public int isHaveUnionCheck;
	public Dictionary<int,UnionConf> allUnionDict = new Dictionary<int,UnionConf>();//可对战公会

	//薪酬
	public int salaryBuildOutPutGold;
	public int salaryAttackOutPutGold;
	public int salaryLoseGold;
	public int salaryMyGetGoldGold;
	public int salaryPointOutPutGold;
	public int salaryUnionGoldGold;

	//会战记录
	public int unionAllTactical;
	public int unionBattleAttackWinCount;
	public int unionBattleAttackFailCount;
	public int unionBattleAttackGetGold;
	public int unionBattleDefenderWinCount;
	public int unionBattleDefenderFailCount;
	public int unionBattleDefenderLoseGold;
	public List<UnionBattleRecordConf> unionBattleDefenderRecord = new List<UnionBattleRecordConf>();
	public List<UnionBattleRecordConf> unionBattleAttackRecord = new List<UnionBattleRecordConf>();

	//公会动态
	public List<DefendLogInfo> unionDiggingDefenderLog = new List<DefendLogInfo>();
	public List<string> unionBattleResultList = new List<string>();
	public int unionBattleResultId;
	/// <summary>
	/// Changes to this flag across a heartbeat call the activity start or close hooks.
	/// </summary>
	public bool isUnionActivityStart;
	public int unionActivityCurrentId;
	public string unionShopLastRefreshTime;
	public ShopType shop_Type;
	public int attackBackCharId;
	public int unionAttackBack;

	//视图暂存的请求参数
	public string unionNewNotice;
	public int unionCheckCharId;
	public int allowOrNotJoin;
	public int unionManagerCharID;
	public int changeLimitLevel;
	public HttpConnectType httpConnectType;
	/// <summary>
	/// Only buildType_id is sent from this object.
	/// </summary>
	public UnionBuildLvConf currentRequestUnionBuildingData = new UnionBuildLvConf();
	/// <summary>
	/// Its buildType_id is sent as skillId.
	/// </summary>
	public UnionBuildLvConf currentRequestUnionSkillPetData = new UnionBuildLvConf();
}
