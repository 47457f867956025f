// Stand-in for the UC game SDK (billing): pay logs the order as its record and answers unpaid.
// Nothing here can mark an order paid.
using UnityEngine;

public static class UCGameSdk
{
	public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade, string customInfo, string notifyUrl)
	{
		string order = amount + " yuan, role " + roleId + " " + roleName + " lv " + grade + ", " + customInfo;
		Debug.Log("UCGameSdk.pay " + order + ": unpaid");
	}
}
