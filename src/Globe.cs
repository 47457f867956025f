/*
 * Static registry of scene objects shared across scripts. GameCore's Awake sets the first five;
 * the others stay null until their panel is first loaded. The two loading-panel helpers need
 * LoadingPanel to be set already.
 */
using UnityEngine;

/// <summary>
/// 全局对象
/// </summary>
public class Globe
{
	public static GameObject gameCore;
	public static GameObject UICamera;
	public static GameObject MainPanel;
	public static GameObject LoadingPanel;
	public static GameObject MyUnionPanel;
	public static GameObject VipDesPanel;
	public static GameObject StarSoulStudyPanel;
	public static GameObject RulePanel;
	public static GameObject UnionBuildPanel;
	public static GameObject UnionShopPanel;
	public static GameObject ExpeditionSelectBossPanel;
	public static GameObject BaseWarSelectPanel;
	public static GameObject ExpeditionPanel;
	public static GameObject BaseWarBattlePanel;
	public static GameObject DiggingsPanel;

	public static void SetLoadingPanelAtive()
	{
		LoadingPanel.SetActive(true);
	}

	public static void SetLoadingPanelInAtive()
	{
		LoadingPanel.SetActive(false);
	}
}

public enum ShopType
{
	Normal,
	UnionShop
}

public enum HttpConnectType
{
	Normal,
	changeUnionLimit//移交会长
}
