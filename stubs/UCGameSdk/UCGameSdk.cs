// Stand-in for the UC game SDK (billing): pay records the order, logs it and answers unpaid.
// Nothing here can mark an order paid.
using System.Collections.Generic;
using UnityEngine;

public static class UCGameSdk
{
	public static readonly List<string> orders = new List<string>();

	public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade, string customInfo, string notifyUrl)
	{
		string order = amount + " yuan, role " + roleId + " " + roleName + " lv " + grade + ", " + customInfo;
		orders.Add(order);
		Debug.Log("UCGameSdk.pay " + order + ": unpaid");
	}
}
