/*
 * Main screen. It shows the first tip in a list and reopens the right function bar. The diggings
 * panel's prefab is instantiated the first time; afterwards the cached Globe.DiggingsPanel is only
 * reactivated.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主界面
/// </summary>
public class MainView : MonoBehaviour
{
	//公会活动结束，由心跳触发
	public static PublicStaticFunction.VoidDelegate _closeUnionActivity;

	public UILabel tipLabel;//提示
	public GameObject rightFunction;//右侧功能栏

	void OpereteTips(List<string> list)
	{
		// An empty list throws.
		tipLabel.text = list[0];
	}

	void RightFunctionOpen()
	{
		rightFunction.SetActive(true);
	}

	//打开矿区
	public void DiggingsOpen(GameObject sender)
	{
		if (Globe.DiggingsPanel == null)
		{
			Globe.DiggingsPanel = (GameObject)Instantiate(Resources.Load("Prefab/DiggingsPanel"));
		}
		else
		{
			Globe.DiggingsPanel.SetActive(true);
		}
	}
}
