using System;
using System.Linq;
using Xunit;

public class UnionTests : Play
{
	// J7: info labels, notice, member rows by rank, log rows, the leader's lineup button, the countdown, tabs.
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
		string countDown = DateTime.Now.Hour < 19 ? "0100019" : DateTime.Now.Hour < 20 ? "0200020" : DateTime.Now.Hour < 21 ? "0300021" : null;
		string[] logs = { "120", "121", "230001", "230002" };
		Assert.Equal(countDown == null ? logs : new[] { countDown }.Concat(logs), Children("mainLogItemPanel"));
		Assert.Equal("胜利", Text("121/timeLabel"));
		Assert.True(Get<UIButton>("mainUninonActivityManagerButton").isEnabled);
		Assert.False(Active("mainMemberItemPanel"));

		Run("click mainCloseUnionButton");
		Assert.False(Active("MyUnionPanel"));
	}
}
