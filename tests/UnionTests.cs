using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class UnionTests : Play
{
	// Info labels, notice, member rows by rank, log rows, the leader's lineup button, the countdown, tabs.
	[Fact]
	public void OpenShowsTheUnion()
	{
		Start();
		Run("send MyUnionPanel MyUnionOpen", "click mainUnionMember", "wait 0.1");
		Assert.Equal("星辰公会", Text("mainUnionName"));
		Assert.Equal("5/30", Text("mainUnionMemberCount"));
		Assert.Equal("欢迎加入星辰公会", Get<UIInput>("mainNotice").value);
		Assert.Equal(new[] { "110001", "210002", "310003", "410004", "410005" }, Children("mainMemberItemPanel"));
		Assert.Equal("元老", Text("210002/rankLabel"));
		Assert.True(Get<UIButton>("mainUnionCheckButton").isEnabled);
		Assert.False(Active("mainLogItemPanel"));

		Run("click mainUnionActivity", "wait 0.1");
		string[] logs = { "120", "121", "230001", "230002" };
		Assert.Equal(CountDown == null ? logs : new[] { CountDown }.Concat(logs), Children("mainLogItemPanel"));
		Assert.Equal("胜利", Text("121/timeLabel"));
		Assert.True(Get<UIButton>("mainUninonActivityManagerButton").isEnabled);
		Assert.False(Active("mainMemberItemPanel"));

		// The first row is the server's report of the last activity, as the heartbeat brings it.
		Heartbeat(data => data["dict_UnionActivityReport"] = JObject.Parse("{'19': {'activityId': 19, 'isWin': 0}}"));
		Run("send MyUnionPanel MyUnionOpen", "wait 0.1");
		Assert.DoesNotContain("120", Children("mainLogItemPanel"));
		Assert.Equal("失败", Text("119/timeLabel"));

		Run("click mainCloseUnionButton");
		Assert.False(Active("MyUnionPanel"));
	}

	static string CountDown => DateTime.Now.Hour < 19 ? "0100019" : DateTime.Now.Hour < 20 ? "0200020" : DateTime.Now.Hour < 21 ? "0300021" : null;

	void Open(Action<JObject> edit = null)
	{
		Start(edit);
		Run("send MyUnionPanel MyUnionOpen");
	}

	// The heartbeat asks the server every 5 s of host time.
	void Heartbeat(Action<JObject> edit)
	{
		Edit(edit);
		Run("wait 5");
	}

	// The leader taps the notice, types, presses OK; the server stores it and OK hides.
	[Fact]
	public void LeaderEditsTheNotice()
	{
		Open();
		Run("click mainNotice", "type mainNotice 今晚八点集合", "click mainChangeNoticeOk");
		Assert.Equal("今晚八点集合", (string)Data["myUnionData"]["union_Notice"]);
		Assert.False(Active("mainChangeNoticeOk"));
		Assert.False(Active("LoadingPanel"));
	}

	// A non-leader's notice takes no taps, the lineup button is disabled, and so is the check button below rank 2.
	[Fact]
	public void NonLeaderCannotEditOrManage()
	{
		Open(data => data["unionJob"] = 3);
		Assert.Contains("refused: mainNotice", Run("click mainNotice", "type mainNotice x"));
		Assert.False(Active("mainChangeNoticeOk"));
		Assert.False(Get<UIButton>("mainUninonActivityManagerButton").isEnabled);
		Run("click mainUnionMember");
		Assert.False(Get<UIButton>("mainUnionCheckButton").isEnabled);
	}

	// The donate panel, then a donation: the server adds the points, the labels, ranking and own row refresh.
	[Fact]
	public void DonatingRefreshesTheDonatePanel()
	{
		Open(data => data["myUnionMemberList"]["10001"]["union_donate"] = 80);
		Run("click mainUnionDonation", "wait 0.1");
		Assert.True(Active("donatePanel"));
		Assert.Equal("450/900", Text("donateSliderBuildLabel"));
		Assert.Equal(0.5f, Get<UISlider>("donateBuildSlider").value);
		Assert.Equal(new[] { "1", "2", "3", "4", "5" }, Children("donateRankItemPanel"));
		Assert.Equal("星辰", Text("donateRankItemPanel/2/nameLabel"));
		Run("click donatePanel/50", "wait 0.1");
		Assert.Equal("500", Text("donateUnionBuild"));
		Assert.Equal("170", Text("donateMyDonate"));
		Assert.Equal("500", Text("mainUnionBuild"));
		Assert.Equal("130", Text("110001/donateLabel"));
		Assert.Equal("星辰", Text("donateRankItemPanel/1/nameLabel"));
		Assert.Equal("130", Text("donateRankItemPanel/1/donateLabel"));
		Assert.Equal("流云", Text("donateRankItemPanel/2/nameLabel"));
		Assert.Equal(5, Children("donateRankItemPanel").Length);
		Assert.Equal(500, (int)Data["myUnionData"]["union_Build"]);
	}

	// At union level 9 the build slider is full and its text hidden.
	[Fact]
	public void TopUnionLevelFillsTheBuildSlider()
	{
		Open(data => data["myUnionData"]["union_Lv"] = 9);
		Run("click mainUnionDonation");
		Assert.Equal(1f, Get<UISlider>("donateBuildSlider").value);
		Assert.False(Active("donateSliderBuildLabel"));
	}

	// The salary figures and rank text, then a claim; the claim is disabled with nothing to take.
	[Fact]
	public void SalaryIsShownAndClaimed()
	{
		Open();
		Run("click mainGetGoldButton");
		Assert.True(Active("getGameObj"));
		Assert.False(Active("LoadingPanel"));
		Assert.Equal("700", Text("myGetGoldLabel"));
		Assert.Equal("(会长)", Text("unionJobLabel"));
		Run("click getButton");
		Assert.Equal("0", Text("myGetGoldLabel"));
		Assert.Equal("4300", Text("unionGoldLabel"));
		Assert.False(Get<UIButton>("getButton").isEnabled);
		Assert.Equal(0, (int)Data["salaryMyGetGoldGold"]);

		Open(data => data["salaryMyGetGoldGold"] = 0);
		Run("click mainGetGoldButton");
		Assert.Contains("refused: getButton", Run("click getButton"));
	}

	// Skill rows, level 10 capped; levelling up refreshes the row up to the cap.
	[Fact]
	public void ResearchCentreLevelsUpSkills()
	{
		Open();
		Run("click mainResearchCenter", "wait 0.1");
		Assert.Equal(new[] { "1201", "1202" }, Children("researchCenterItemPanel"));
		Assert.Equal("Lv.10", Text("1202/levelLabel"));
		Assert.False(Get<UIButton>("1202/1202").isEnabled);
		Assert.Equal("Lv.8", Text("1201/levelLabel"));
		Assert.Equal("800", Text("1201/expLabel"));
		Run("click 1201/1201");
		Assert.Equal("Lv.9", Text("1201/levelLabel"));
		Assert.False(Active("LoadingPanel"));
		Run("click 1201/1201");
		Assert.Equal("已满级", Text("1201/expLabel"));
		Assert.False(Get<UIButton>("1201/1201").isEnabled);
		Assert.Equal(10, (int)Data["unionSkillAndLv"]["1201"]);
	}

	// The battle record counts and one row per record id.
	[Fact]
	public void BattleRecordShowsCountsAndRows()
	{
		Open();
		Run("click mainUninonActivityRecordButton", "wait 0.1");
		Assert.True(Active("recordPanel"));
		Assert.Equal("[00ff00]胜[-]3", Text("recordUnionAttackSucceed"));
		Assert.Equal("-400", Text("recordUnionDefendLossGold"));
		Assert.Equal(new[] { "1", "2", "3" }, Children("recordItemPanel"));
		Assert.Equal("防守", Text("recordItemPanel/1/typeLabel"));
		Assert.Equal("进攻", Text("recordItemPanel/3/typeLabel"));
		Run("click mainUninonActivityRecordButton");
		Assert.Equal(3, Children("recordItemPanel").Length);
	}

	// The lineup rows; 1000 and 2000 open their panels, 3000 the opponent list in pages of 15;
	// choosing an opponent stores it and closes the list; the save reply refreshes the rows.
	[Fact]
	public void LineupSettingsChooseAnOpponent()
	{
		Open();
		Run("click mainUninonActivityManagerButton");
		Assert.Equal("远征", Text("acitveManagerPanel/19/nameLabel"));
		Assert.Equal("21:00", Text("acitveManagerPanel/21/hourLabel"));
		Run("click acitveManagerPanel/1000", "click acitveManagerPanel/2000");
		Assert.NotNull(Globe.ExpeditionSelectBossPanel);
		Assert.NotNull(Globe.BaseWarSelectPanel);
		Run("click acitveManagerPanel/3000");
		Assert.True(Active("unionBattleSettingPanel"));
		Assert.Equal("青龙会", Text("501/name"));
		Assert.False(Active("previousButton"));
		Run("click nextButton");
		Assert.Equal("天山宫", Text("516/name"));
		Assert.Equal("神龙教", Text("520/name"));
		Assert.False(Active("unionBattleSettingPanel/506"));
		Assert.False(Active("nextButton"));
		Run("click previousButton");
		Assert.True(Active("unionBattleSettingPanel/506"));
		Run("click 503");
		Assert.Equal("503", (string)Data["againstUnionId"]);
		Assert.False(Active("unionBattleSettingPanel"));
		// A shorter list after page 2 hid slots 5 to 14 shows every union it holds.
		Run("click acitveManagerPanel/3000", "click nextButton", "click 516");
		Edit(data => ((JObject)data["allUnionDict"]).Properties().Skip(12).ToList().ForEach(union => union.Remove()));
		Run("click acitveManagerPanel/3000");
		Assert.True(Active("unionBattleSettingPanel/512"));
		Program.Find("acitveManagerPanel/19/nameLabel").GetComponent<UILabel>().text = string.Empty;
		Run("send MyUnionPanel SaveAcitivityMonsterSucceed");
		Assert.Equal("远征", Text("acitveManagerPanel/19/nameLabel"));
		Run("click acitveManagerPanelCloseButton");
		Assert.False(Active("acitveManagerPanel"));
	}

	// The heartbeat starts an activity (a join row), joining opens the panel of its type, the close
	// event removes the row and shows the countdown; a result row opens the result panel of its type.
	[Fact]
	public void ActivityStartsIsJoinedAndCloses()
	{
		Open();
		foreach ((int id, string panel) in new[] { (19, "ExpeditionPanel"), (20, "BaseWarBattlePanel"), (21, "UnionBuildPanel") })
		{
			Heartbeat(data => { data["isUnionActivityStart"] = true; data["unionActivityCurrentId"] = id; });
			string row = "0" + new[] { 1000, 2000, 3000 }[id - 19] + id;
			string join = row + (row == CountDown ? "#2" : string.Empty) + "/button";
			Assert.True(Program.Find(join).activeSelf);
			Run("click " + join, "wait 0.1");
			Assert.Equal(panel + "(Clone)", ((GameObject)typeof(Globe).GetField(panel).GetValue(null)).name);
			Heartbeat(data => data["isUnionActivityStart"] = false);
			Assert.Equal(CountDown == null ? 0 : 1, Children("mainLogItemPanel").Count(name => name.StartsWith("0")));
		}
		Globe.BaseWarBattlePanel.SetActive(false);
		Assert.Contains("SendMessage ShowResultOpenSucceed has no receiver!", Run("click 120/20"));
		Assert.True(Globe.BaseWarBattlePanel.activeSelf);
	}

	// An activity already running on open gets its join row and no countdown.
	[Fact]
	public void RunningActivityShowsOnOpen()
	{
		Open(data => { data["isUnionActivityStart"] = true; data["unionActivityCurrentId"] = 20; });
		Run("wait 0.1");
		Assert.Equal("0200020", Children("mainLogItemPanel")[0]);
		Assert.Equal("前线", Text("0200020/nameLabel"));
		Assert.Equal(5, Children("mainLogItemPanel").Length);
	}

	// The heartbeat's badge, the applicants' rows; allow adds a member row, reject only removes;
	// the badge clears when none are left.
	[Fact]
	public void JoinRequestsAreAllowedOrRejected()
	{
		Open();
		Run("wait 5");
		Assert.True(Active("newJoinCheckSprite"));
		Run("click mainUnionMember", "click mainUnionCheckButton", "wait 0.1");
		Assert.Equal(new[] { "20001", "20002" }, Children("checkMemberItemPanel"));
		Run("click 20001/20001", "wait 0.1");
		Assert.Equal(new[] { "20002" }, Children("checkMemberItemPanel"));
		Assert.Contains("520001", Children("mainMemberItemPanel"));
		Assert.Equal("6/30", Text("mainUnionMemberCount"));
		Assert.True(Active("memberNewJoinCheckSprite"));
		Run("click 20002/20002#2", "wait 0.1");
		Assert.Empty(Children("checkMemberItemPanel"));
		Assert.DoesNotContain("520002", Children("mainMemberItemPanel"));
		Assert.True(Active("noJoinChenkBg"));
		Assert.False(Active("memberNewJoinCheckSprite"));
		Assert.Equal(0, (int)Data["isHaveUnionCheck"]);
		Assert.Equal(6, ((JObject)Data["myUnionMemberList"]).Count);
	}

	// With no applicants flagged, the check button shows the empty panel without asking the server.
	[Fact]
	public void CheckWithoutApplicantsShowsTheEmptyPanel()
	{
		Open(data => data["isHaveUnionCheck"] = 0);
		Run("click mainUnionMember", "click mainUnionCheckButton");
		Assert.True(Active("noJoinChenkBg"));
		Assert.Empty(Children("checkMemberItemPanel"));
	}

	// A lower-ranked member opens the manager popup; a rank change renames the row, a transfer
	// renames the player's own row too, and kick removes the row.
	[Fact]
	public void LeaderManagesMembers()
	{
		Open();
		Run("click mainUnionMember", "click 110001");
		Assert.False(Active("managerItem"));
		Run("click 410004");
		Assert.True(Active("managerItem"));
		Assert.Equal("听雨", Text("managerItemHeadView/nameLabel"));
		Assert.Equal("成员", Get<UIPopupList>("managerItemPopupList").value);
		Run("pick managerItemPopupList 精英", "wait 0.1");
		Assert.Contains("310004", Children("mainMemberItemPanel"));
		Run("click 310003", "click deleteUnionMemberButton", "wait 0.1");
		Assert.DoesNotContain("310003", Children("mainMemberItemPanel"));
		Assert.Equal("4/30", Text("mainUnionMemberCount"));
		Run("click 210002", "pick managerItemPopupList 会长", "wait 0.1");
		Assert.Equal(new[] { "110002", "210001", "310004", "410005" }, Children("mainMemberItemPanel"));
		Assert.Equal(2, MainPlayer.mainPlayer.unionJob);
		Assert.Equal(2, (int)Data["unionJob"]);
	}

	// Quitting hides the panel, and so does the heartbeat when the union is dissolved.
	[Fact]
	public void QuitOrDissolutionHidesThePanel()
	{
		Open();
		Run("click mainUnionMember", "click mainUnionQuitUnionButton");
		Assert.False(Active("MyUnionPanel"));
		Assert.Null(Data["myUnionMemberList"]["10001"]);
		Assert.Equal(0, (int)Data["myUnionData"]["union_Id"]);
		Assert.Equal(0, (int)Data["unionJob"]);

		Open(data => data["myUnionData"]["union_Id"] = 301);
		Heartbeat(data => data["myUnionData"]["union_Id"] = 0);
		Assert.False(Active("MyUnionPanel"));
	}

	// From level 50 the server opens the training panel; below it MainView shows a tip.
	[Fact]
	public void StarSoulTrainingNeedsLevelFifty()
	{
		Open();
		Run("click mainStarSoulStudyButton", "wait 0.1");
		Assert.Equal("StarSoulStudyPanel(Clone)", Globe.StarSoulStudyPanel.name);

		Open(data => data["charLevle"] = 49);
		Run("click mainStarSoulStudyButton");
		Assert.Equal("等级不足，训练场50级开放", Text("tipLabel"));
		Assert.Null(Globe.StarSoulStudyPanel);
	}

	// The shop asks the server on the run's first tap, then shows the cached panel the same
	// day; the next start of the program asks again.
	[Fact]
	public void UnionShopRefreshesOncePerRunAndDay()
	{
		for (int run = 0; run < 2; run++)
		{
			Open();
			Assert.Equal(string.Empty, Run("click mainUnionShop", "wait 0.1"));
			GameObject shop = Globe.UnionShopPanel;
			Assert.Equal("ShopPanel(Clone)", shop.name);
			shop.SetActive(false);
			Run("click mainUnionShop", "wait 0.1");
			Assert.Same(shop, Globe.UnionShopPanel);
			Assert.True(shop.activeSelf);
		}
	}

	// The rules panel, the union build panel, and a defence log's counterattack.
	[Fact]
	public void RulesBuildAndCounterattack()
	{
		Open();
		Run("click mainUnionActivityStateButton");
		Assert.StartsWith("公会活动每天19:00远征", Text("ruleLabel"));
		Assert.Contains("SendMessage OpenUnionBuildSucceed has no receiver!", Run("click mainUnionPoint"));
		Run("click 230002/30002");
		Assert.Equal(30002, MainPlayer.mainPlayer.attackBackCharId);
		Assert.Equal("DiggingsPanel(Clone)", Globe.DiggingsPanel.name);
	}
}
