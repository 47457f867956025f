// Stand-in for the game's server. It keeps the server's data in a JSON file (Server.json beside it,
// under MainPlayer's field names), reads the file on every request, changes it where a request
// needs that, writes it back and answers with the whole data.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class Server
	{
		public static string DataPath = Path.Combine(AppContext.BaseDirectory, "GameServer", "Server.json");

		/// <summary>Requests take the player's staged values in args; "arg" is the message's argument.</summary>
		public static JObject Request(string action, JObject args)
		{
			JObject data = JObject.Parse(File.ReadAllText(DataPath));
			JObject union = (JObject)data["myUnionData"];
			JObject members = (JObject)data["myUnionMemberList"];
			string charId = (string)args["charID"];
			JObject answer = null;
			switch (action)
			{
			case "DonateMaterial":
				int points = (int)args["arg"];
				union["union_Build"] = (int)union["union_Build"] + points;
				data["myUnionBuild"] = (int)data["myUnionBuild"] + points;
				members[charId]["union_donate"] = (int)members[charId]["union_donate"] + points;
				break;
			case "GetUnionGold":
				data["salaryUnionGoldGold"] = (int)data["salaryUnionGoldGold"] - (int)data["salaryMyGetGoldGold"];
				data["salaryMyGetGoldGold"] = 0;
				break;
			case "ChangeUnionNotice":
				union["union_Notice"] = args["unionNewNotice"];
				break;
			case "SkillPetDonateMaterial":
				string skill = (string)args["skillId"];
				int level = Math.Min(10, (int)data["unionSkillAndLv"][skill] + 1);
				data["unionSkillAndLv"][skill] = level;
				answer = new JObject { ["currentRequestUnionSkillPetData"] = new JObject { ["buildType_id"] = int.Parse(skill), ["buildLv"] = level } };
				break;
			case "AllowOrNotJoinUnion":
				JObject applicants = (JObject)data["needCheckCharData"];
				string applicant = (string)args["unionCheckCharId"];
				JToken row = applicants[applicant];
				applicants.Remove(applicant);
				if ((int)args["allowOrNotJoin"] == 100)
				{
					row["union_limit"] = 4;
					members[applicant] = row;
				}
				union["union_CurreutMember"] = members.Count;
				data["isHaveUnionCheck"] = applicants.Count > 0 ? 1 : 0;
				break;
			case "DeleteUnionMemberManager":
			case "QuitUnion":
				members.Remove(action == "QuitUnion" ? charId : (string)args["unionManagerCharID"]);
				union["union_CurreutMember"] = members.Count;
				// The quitter is no longer in a union.
				if (action == "QuitUnion")
				{
					union["union_Id"] = 0;
					data["unionJob"] = 0;
				}
				break;
			case "UnionChangeLimit":
				JToken member = members[(string)args["unionManagerCharID"]];
				int oldLimit = (int)member["union_limit"];
				member["union_limit"] = args["changeLimitLevel"];
				// A transfer: the player takes the member's old rank.
				if ((string)args["httpConnectType"] == "changeUnionLimit")
				{
					data["unionJob"] = oldLimit;
					members[charId]["union_limit"] = oldLimit;
				}
				break;
			case "ShopOpen":
				// The refresh time is this run's own, so it comes in the answer and is not kept.
				answer = new JObject { ["unionShopLastRefreshTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
				break;
			case "SettingAgainstUnion":
				data["againstUnionId"] = args["arg"];
				break;
			case "BattleResult":
				data["battleResult"] = args;
				break;
			}
			// The donate ranking numbers the members in the list's order: highest union_donate first.
			data["myUnionMemberList"] = new JObject(members.Properties().OrderByDescending(member => (int)member.Value["union_donate"]));
			File.WriteAllText(DataPath, data.ToString());
			if (answer != null)
				data.Merge(answer);
			return data;
		}
	}
}
