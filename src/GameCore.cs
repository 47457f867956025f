/*
 * Runs the game from the gameCore object. In Awake it publishes the panels into Globe, loads each
 * config table from the Config text asset into the matching static field of BaseData and GameData,
 * creates the player and logs in. Views SendMessage the *Controller methods. Each one calls
 * Request, which posts the player's staged parameters to Server, merges the answer into MainPlayer
 * and, one frame later, sends the named success message to the union panel. Start runs a heartbeat
 * every 5 seconds and reacts when the activity flag or the union id changes across it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using _BaseConfig;
using _BaseData;
using GameServer;

/// <summary>
/// gameCore对象上的脚本：登记全局对象、读入配置并登录；处理视图发来的请求，每5秒一次心跳
/// </summary>
public class GameCore : MonoBehaviour
{
	public GameObject UICamera;
	public GameObject MainPanel;
	public GameObject LoadingPanel;
	public GameObject MyUnionPanel;

	// 回复里的集合整个替换，服务器删掉的成员和申请人在本地也消失
	private static readonly JsonSerializerSettings replaceSettings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

	void Awake ()
	{
		Globe.gameCore = gameObject;
		Globe.UICamera = UICamera;
		Globe.MainPanel = MainPanel;
		Globe.LoadingPanel = LoadingPanel;
		Globe.MyUnionPanel = MyUnionPanel;

		// Config.json以各表的静态字段名为键，模板的子类由$type给出
		JObject config = JObject.Parse(((TextAsset)Resources.Load("Config")).text);
		// Auto type handling lets an entry's $type pick a subclass, for example an
		// MwEffect_ContinuedShield for an MwEffectTemplate value.
		JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
		foreach (Type table in new Type[] { typeof(BaseData), typeof(GameData) })
		{
			// 不在Config.json里的表（上次公会活动的战报）由服务器的回复填
			foreach (FieldInfo field in table.GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				if (config[field.Name] != null)
					field.SetValue(null, config[field.Name].ToObject(field.FieldType, serializer));
			}
		}

		// The player must exist before Request, which reads its fields.
		MainPlayer.mainPlayer = new MainPlayer();
		Request("Login", null);
	}

	// 心跳
	IEnumerator Start ()
	{
		while (true)
		{
			yield return new WaitForSeconds(5);
			// The state is captured before the heartbeat so it can be compared with what the
			// answer writes.
			bool activityStart = MainPlayer.mainPlayer.isUnionActivityStart;
			int unionId = MainPlayer.mainPlayer.myUnionData.union_Id;
			Request("Heartbeat", null);
			Globe.MyUnionPanel.SendMessage("UnionCheckHeartbeat", SendMessageOptions.DontRequireReceiver);
			// Only a false-to-true change calls the start hook, and only if a view has registered
			// it; true-to-false calls MainView's close hook instead.
			if (!activityStart && MainPlayer.mainPlayer.isUnionActivityStart && PublicStaticFunction._unionActivityStart != null)
			{
				PublicStaticFunction._unionActivityStart();
			}
			else if (activityStart && !MainPlayer.mainPlayer.isUnionActivityStart && MainView._closeUnionActivity != null)
			{
				MainView._closeUnionActivity();
			}
			// 公会被解散
			if (unionId != 0 && MainPlayer.mainPlayer.myUnionData.union_Id == 0)
			{
				Globe.MyUnionPanel.SendMessage("DissolveUnionSucceed", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// 请求服务器，用回复刷新玩家数据和上次公会活动的战报；回复消息在下一帧发给公会视图，像服务器的回复一样晚于请求
	/// </summary>
	void Request (string request, string reply, string arg = null)
	{
		MainPlayer player = MainPlayer.mainPlayer;
		// Every staged parameter is sent with every request, whatever its kind. The enum goes as
		// its name, e.g. "changeUnionLimit", and skillId comes from the skill-pet data's
		// buildType_id.
		JObject args = JObject.FromObject(new {
			arg,
			player.charID,
			player.unionNewNotice,
			player.unionCheckCharId,
			player.allowOrNotJoin,
			player.unionManagerCharID,
			player.changeLimitLevel,
			httpConnectType = player.httpConnectType.ToString(),
			buildType_id = player.currentRequestUnionBuildingData.buildType_id,
			skillId = player.currentRequestUnionSkillPetData.buildType_id
		});
		JObject answer = Server.Request(request, args);
		// Only the fields present in the answer are overwritten. With Replace, lists and
		// dictionaries are rebuilt instead of appended to.
		JsonConvert.PopulateObject(answer.ToString(), player, replaceSettings);
		// The report table is replaced on every request, heartbeats included.
		BaseData.dict_UnionActivityReport = answer["dict_UnionActivityReport"].ToObject<Dictionary<int, UnionActivityReportConf>>();
		if (reply != null)
		{
			// Login and Heartbeat pass no reply, so no message follows them.
			StartCoroutine(Reply(reply));
		}
	}

	IEnumerator Reply (string reply)
	{
		yield return null;
		Globe.MyUnionPanel.SendMessage(reply);
	}

	//战斗结束，上报结果
	void WaitForBattleResultCompleteController ()
	{
		MainPlayer player = MainPlayer.mainPlayer;
		// Sends the number of recorded actions rather than the actions themselves; no success
		// message follows.
		Server.Request("BattleResult", JObject.FromObject(new { player.charID, player.isBattleWinOrFail, player.deadCount, actions = player.allBattleInfo.Count }));
	}

	void OpenStarSoulStudyController () { Request("OpenStarSoulStudy", "OpenStarSoulStudySucceed"); }
	void GetUnionRecordController () { Request("GetUnionRecord", "GetUnionRecordSucceed"); }
	void GetUnionGoldCountController () { Request("GetUnionGoldCount", "GetUnionGoldCountSucceed"); }
	void GetUnionGoldController () { Request("GetUnionGold", "GetUnionGoldSucceed"); }
	void DonateMaterialController (string choice) { Request("DonateMaterial", "DonateMaterialSucceed", choice); }
	void RequestAllUnionController () { Request("RequestAllUnion", "RequestAllUnionSucceed"); }
	void SettingAgainstUnionController (string unionId) { Request("SettingAgainstUnion", "SettingAgainstUnionSucceed", unionId); }
	void ChangeUnionNoticeController () { Request("ChangeUnionNotice", "ChangeUnionNoticeSucceed"); }
	void OpenUnionDonateController () { Request("OpenUnionDonate", "OpenUnionDonateSucceed"); }
	void EnterSkillOrPetController () { Request("EnterSkillOrPet", "EnterSkillOrPetSucceed"); }
	void SkillPetDonateMaterialController (string material) { Request("SkillPetDonateMaterial", "SkillPetDonateMaterialSucceed", material); }
	void ExpeditionGetCharController () { Request("ExpeditionGetChar", "ExpeditionOpenSucceed"); }
	void BaseWarGetCharController () { Request("BaseWarGetChar", "BaseWarOpenSucceed"); }
	void UnionBattleGetCharController () { Request("UnionBattleGetChar", "UnionBattleOpenSucceed"); }
	/// <summary>
	/// The shop type is sent as its name, e.g. "UnionShop".
	/// </summary>
	void ShopOpenController () { Request("ShopOpen", "UnionShopOpenSucceed", MainPlayer.mainPlayer.shop_Type.ToString()); }
	void ManagerJoinCheckController () { Request("ManagerJoinCheck", "ManagerJoinUnionCheckOpen"); }
	void AllowOrNotJoinUnionController () { Request("AllowOrNotJoinUnion", "CheckJoinUnionSucceed"); }
	void DeleteUnionMemberManagerController () { Request("DeleteUnionMemberManager", "DeleteUnionMemberSucceed"); }
	void QuitUnionController () { Request("QuitUnion", "QuitUnionSucceed"); }
	void UnionChangeLimitController () { Request("UnionChangeLimit", "UnionChangeLimitSucceed"); }
}
