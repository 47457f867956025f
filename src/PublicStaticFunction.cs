/*
 * Holds the delegate type, the heartbeat's activity-start hook, and a shop check that compares
 * dates only: a refresh yesterday at 23:59 counts as stale.
 */
using System;

public class PublicStaticFunction
{
	public delegate void VoidDelegate();

	//公会活动开始，由心跳触发
	public static VoidDelegate _unionActivityStart;

	/// <summary>
	/// 商店从未刷新过，或上次刷新在今天之前
	/// </summary>
	public static bool IfShopNeedUpdate(string lastRefreshTime)
	{
		return string.IsNullOrEmpty(lastRefreshTime) || Convert.ToDateTime(lastRefreshTime).Date < DateTime.Now.Date;
	}
}
