using System.Linq;
using UnityEngine;
using Xunit;

public class MallTests : Play
{
	// VIP labels, the amount still needed, the next label after it, the slider tween, items recommended first.
	[Fact]
	public void OpenShowsVipProgressAndItems()
	{
		Start();
		Run("send MallPanel MallOpen", "wait 1.5");
		Assert.Equal(150f / 200f, Get<UISlider>("slider").value);
		Assert.Equal("VIP 3", Text("currentVipLvLabel"));
		Assert.Equal("VIP 4", Text("nextVipLvLabel"));
		Assert.Equal("再充值  [8dffff]50元[-]  即可成为", Text("needRMBLabel"));
		UILabel need = Get<UILabel>("needRMBLabel");
		Assert.Equal(need.transform.localPosition.x + need.width + 13, Get<UILabel>("nextVipLvLabel").transform.localPosition.x);
		Assert.Equal(new[] { "012", "013", "111", "114" }, Children("mallItemPanel"));
		Assert.Equal("月卡", Text("013/nameLabel"));
	}

	// At VIP 9 there is no next level and the slider runs full; an amount already reached shows as 1.
	[Fact]
	public void TopLevelAndReachedNeed()
	{
		Start(data => data["vip_level"] = 9);
		Run("send MallPanel MallOpen", "wait 1.1");
		Assert.Equal("VIP 9", Text("currentVipLvLabel"));
		Assert.Equal(string.Empty, Text("nextVipLvLabel"));
		Assert.Equal(string.Empty, Text("needRMBLabel"));
		Assert.Equal(1f, Get<UISlider>("slider").value);

		Start(data => { data["vip_level"] = 3; data["cost_rmb"] = 250; });
		Run("send MallPanel MallOpen", "wait 1.1");
		Assert.Equal("再充值  [8dffff]1元[-]  即可成为", Text("needRMBLabel"));
		Assert.Equal(1f, Get<UISlider>("slider").value);
	}

	// A tap pays the item's price through the SDK with the role and mall_id#serverRealNum; the
	// stand-in answers unpaid and nothing is granted. A second open builds no rows and no second handler.
	[Fact]
	public void BuyingCallsTheSdkOnceAndGrantsNothing()
	{
		Start();
		Run("send MallPanel MallOpen", "send MallPanel MallOpen", "pref servernum 2");
		Assert.Equal(4, Children("mallItemPanel").Length);
		string log = Run("click 013");
		Assert.Single(log.Split('\n'), line => line.StartsWith("UCGameSdk.pay"));
		Assert.Contains("UCGameSdk.pay 25 yuan, role 10001 星辰 lv 55, 13#102: unpaid", log);
		Assert.Equal(150, MainPlayer.mainPlayer.cost_rmb);
		Assert.Equal(3, MainPlayer.mainPlayer.vip_level);
	}

	// The privilege button makes the VIP description panel once, keeps it in Globe and opens it.
	[Fact]
	public void PrivilegeButtonOpensTheCachedPanel()
	{
		Start();
		Assert.Contains("SendMessage VipDesPanelOpen has no receiver!", Run("click privilegeButton", "wait 0.1"));
		GameObject panel = Globe.VipDesPanel;
		Assert.Equal("VipDesPanel(Clone)", panel.name);
		panel.SetActive(false);
		Assert.Contains("SendMessage VipDesPanelOpen has no receiver!", Run("click privilegeButton"));
		Assert.Same(panel, Globe.VipDesPanel);
		Assert.True(panel.activeSelf);
	}

	// Hiding the mall or the union view brings back the main panel's right function bar.
	[Fact]
	public void HidingAViewShowsTheRightFunctionBar()
	{
		Start();
		Run("send MallPanel MallOpen", "click MallPanel/closeButton");
		Assert.False(Active("MallPanel"));
		Assert.True(Active("rightFunction"));
		Program.Find("rightFunction").SetActive(false);
		Run("click mainCloseUnionButton");
		Assert.True(Active("rightFunction"));
	}
}
