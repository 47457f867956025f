using Xunit;

public class MallTests : Play
{
	// J3: VIP labels, the amount still needed, the next label after it, the slider tween, items recommended first.
	[Fact]
	public void OpenShowsVipProgressAndItems()
	{
		Start();
		Run("send MallPanel MallOpen", "wait 0.5");
		Assert.InRange(Get<UISlider>("slider").value, 0.01f, 0.74f);
		Run("wait 1");
		Assert.Equal(150f / 200f, Get<UISlider>("slider").value);
		Assert.Equal("VIP 3", Text("currentVipLvLabel"));
		Assert.Equal("VIP 4", Text("nextVipLvLabel"));
		Assert.Equal("再充值  [8dffff]50元[-]  即可成为", Text("needRMBLabel"));
		UILabel need = Get<UILabel>("needRMBLabel");
		Assert.Equal(need.transform.localPosition.x + need.width + 13, Get<UILabel>("nextVipLvLabel").transform.localPosition.x);
		Assert.Equal(new[] { "012", "013", "111", "114" }, Children("mallItemPanel"));
		Assert.Equal("月卡", Text("013/nameLabel"));
	}
}
