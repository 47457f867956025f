/*
 * Drives the player's own union screen in an NGUI interface. Start wires the button clicks. Most
 * clicks either toggle panels directly or show the loading panel and send a named request message
 * to Globe.gameCore. Handlers whose names end in Succeed are not called from this class; they read
 * results from the shared MainPlayer.mainPlayer object, rebuild lists of instantiated item prefabs
 * under grid parents and hide the loading panel. Lists and dictionaries of spawned items are kept
 * so each rebuild can destroy the old ones first, and item names carry ids that later click
 * handlers parse back out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using _BaseData;
using System;

/// <summary>
///我的公会视图控制器脚本
/// </summary>
public class MyUnionView : MonoBehaviour
{
	
	//右侧功能栏总界面视图
	public UIButton mainCloseUnionButton;//关闭我的公会界面按钮
	public UILabel mainUnionName;//公会名字
	public UILabel mainUnionId;//公会ID
	public UILabel mainUnionMemberCount;//公会成员数量
	public UILabel mainUnionLevel;//公会等级
	public UILabel mainUnionBuild;//公会建设度
	public UILabel mainMyBuild;//自己建设度
	public UIInput mainNotice;//公会公告
	public UIButton mainUnionActivity;//公会动态按钮
	public UIButton mainUnionMember;//公会成员按钮
	public UIButton mainUnionShop;//公会商店按钮
	public UIButton mainResearchCenter;//研究员按钮
	public UIButton mainUnionPoint;//贡献度按钮
	public UIButton mainUnionDonation;//捐赠按钮
	public GameObject mainInstanceMemberObj;//实例化的成员对象
	public GameObject mainInstanceLogObj;//实例化的日志对象
	public Transform mainMemberItemPanel;//成员item对象的父对象列表
	public Transform mainLogItemPanel;//动态item对象的父对象列表
	public UISprite mainUnionIcon;//公会图标
	public UIButton mainChangeNoticeOk;
	public GameObject newJoinCheckSprite;
	public GameObject memberNewJoinCheckSprite;
	public UIButton mainGetGoldButton;//薪酬按钮
	public UIButton mainStarSoulStudyButton;//星魂工会
	public UIButton mainUninonActivityRecordButton;//动态工会战记录按钮
	public UIButton mainUninonActivityManagerButton;//动态工会战出战设置按钮
	public UIButton mainUnionActivityStateButton;//动态规则按钮
	public UIButton mainUnionQuitUnionButton;//导航栏退出我的公会按钮
	public UIButton mainUnionCheckButton;//审核入会按钮
	public UIButton mainUnionInviteButton;//导航栏邀请入会按钮
	
	/****研究中心视图控制器内容****/
	public GameObject ResearchCenterPanel;/***研究中心视图控制器***/
	public GameObject researchCenterInstanceObj;/***实例化的研究中心对象***/
	public Transform researchCenterItemPanel;//技能宠物item对象的父对象列表
	public UILabel researchCenterDonateLabel;//捐赠度
	
	/****捐赠建设视图控制器内容****/
	public GameObject donatePanel;//捐赠视图控制器
	public UILabel donateUnionName;//公会名字
	public UILabel donateUnionIdLabel;//公会ID
	public UILabel donateUnionMemberCount;//公会成员数量
	public UILabel donateUnionBuild;//公会建设度
	public UILabel donateMyDonate;//我的捐赠值
	public UILabel donateUnionLv;//公会等级
	public UISlider donateBuildSlider;//建设度滚动条
	/// <summary>
	/// Start wires the first four entries without checking Count, so this list must hold at least
	/// four buttons. The clicked button's GameObject name is the only argument of the donate
	/// request, so the names are what tell the four donations apart.
	/// </summary>
	public List<UIButton> donateButton;//捐赠按钮列表
	public Transform donateRankItemPanel;//捐赠排行item对象的父对象列表
	public GameObject donateRankItem;//捐赠排行item对象
	public UISprite donateUnionIcon;//公会图标
	public UILabel donateSliderBuildLabel;
	
	/*****加盟审核视图控制器内容*****/
	public GameObject joinCheckPanel;/***加盟审核视图控制器***/
	public GameObject noJoinChenkBg;/****审核背景****/
	public GameObject checkMemberItem;//加盟审核的item
	public Transform checkMemberItemPanel;//审核成员Item父容器 
	public UIGrid checkPanelGrid;//审核面板里面的grid
	
	/******踢出公会******/
	public GameObject managerItem;//踢出公会的ITEM
	public UIButton deleteUnionMemberButton;//踢出公会按钮
	public UIButton privateLetterButton;//私信按钮
	public InitMyUnionItemView managerItemHeadView;//踢出公会ItemHeadView
	public UILabel managerItemContribute;//踢出公会贡献
	public UILabel managerItemTactical;//战术
	public UIPopupList managerItemPopupList;//修改权限
	
	/*******动态设置出战内容******/
	public GameObject acitveManagerPanel;/***动态设置出战的面板***/
	/// <summary>
	/// Each view's GameObject name must parse as an int, because ActivityManagerOpen,
	/// SaveAcitivityMonsterSucceed and SettingAgainstUnionSucceed pass int.Parse of that name to
	/// InitActivityManagerItem.
	/// </summary>
	public List<InitMyUnionItemView> acitveManagerInitItemView = new List<InitMyUnionItemView>();//动态设置出战的面板对应的InitMyUnionItemView脚本
	/// <summary>
	/// Every button here gets SettingActivityMonster, which branches on the button's GameObject
	/// name, so a click does anything only when the name matches one of that switch's case labels.
	/// </summary>
	public List<UIButton> acitveManagerSettingButton = new List<UIButton>();
	public UILabel acitveUnionMemberCountLabel;
	public UIButton acitveManagerPanelCloseButton;
	
	/*******公会战对战列表*********/
	public List<GameObject> unionBttleUnionList = new List<GameObject>();//公会战对战列表的公会list
	/// <summary>
	/// Label for the slot at the same index in unionBttleUnionList, so it needs the same fifteen
	/// entries.
	/// </summary>
	public List<UILabel> unionBattleUnionNameList = new List<UILabel>();
	public UILabel unionBattleMemberCountLabel;//公会人数
	public GameObject unionBattleSettingPanel;//公会战对战列表的面板(Gameobject)
	/// <summary>
	/// One-based page of the opponent list. RequestAllUnionSucceed resets it to 1, and page p shows
	/// key positions (p-1)*15 through p*15-1 of allUnionDict.
	/// </summary>
	private int currentPage = 1;//当前的页数
	public UIButton nextButton;//下一页按钮
	public UIButton previousButton;//上一页按钮
	
	//薪酬的组件
	public GameObject getGameObj;//领工资的总面板
	public UILabel buildOutPutLabel;//公会建设度产出的薪酬金币
	public UILabel attackOutPutLabel;//公会战胜利产出的薪酬金币
	public UILabel loseLabel;//每日维护的扣除金额
	public UILabel myGetGoldLabel;//我当前一共领取的薪酬金币
	public UILabel pointOutPutLabel;//我当前贡献度产出的薪酬金币
	public UILabel unionGoldLabel;//公会总工资
	public UILabel unionJobLabel;//玩家职位
	public UIButton getButton;//领取薪金按钮
	
	public GameObject recordPanel;//会战记录面板
	public UILabel recordUnionMemberCount;//公会成员
	public UILabel recordUnionAttackSucceed;//胜利数
	public UILabel recordUnionAttackFail;//失败数
	public UILabel recordUnionAttackGetGold;//获得的金币
	public UILabel recordUnionDefendSucceed;//胜利数
	public UILabel recordUnionDefendFail;//失败数
	public UILabel recordUnionDefendLossGold;//损失的金币
	public GameObject recordInstanceObj;//实例化的会战记录对象
	public Transform recordItemPanel;//会战记录item的面板
	/// <summary>
	/// Keyed by battle record id, so GetUnionRecordSucceed adds an item only for records it has not
	/// shown yet. Nothing in this class removes entries, so items stay across openings.
	/// </summary>
	private Dictionary<int,GameObject> recordItemDict = new Dictionary<int,GameObject>();//会战记录item
	
	/// <summary>
	/// Single countdown log item, created on first need by InitCountDownItem and reused afterwards.
	/// It is not put in unionLogItemDict, so the log clearing in MyUnionOpen leaves it in place.
	/// </summary>
	private GameObject countDownObj;//倒计时的元素
	//右侧功能栏总界面变量
	private List<GameObject> unionSkillObj = new List<GameObject>();//实例化的公会技能
	private List<GameObject> donateItemList = new List<GameObject>();//排行榜list
	/// <summary>
	/// Member items keyed by character id. DonateMaterialSucceed, CheckJoinUnionSucceed,
	/// DeleteUnionMemberSucceed and UnionChangeLimitSucceed look items up here, so MyUnionOpen must
	/// have filled it first.
	/// </summary>
	private Dictionary<int,GameObject> unionMemberItem = new Dictionary<int,GameObject>();//公会成员item
	/// <summary>
	/// Log items keyed by their GameObject name. The first character marks the kind: "0" for a
	/// running activity, "1" for an activity result and "2" for a digging defence entry.
	/// </summary>
	private Dictionary<string,GameObject> unionLogItemDict = new Dictionary<string,GameObject>();//公会动态Item
	/// <summary>
	/// Holds the same names as the keys of unionLogItemDict, in insertion order, so MyUnionOpen can
	/// destroy every log item by walking this list.
	/// </summary>
	private List<string> unionLogItemNameList = new List<string>();//动态排序
	private List<GameObject> checkMemberItemList = new List<GameObject>();//审核成员item列表
	/// <summary>
	/// Overwritten with the two buttons of each check item as ManagerJoinUnionCheckOpen builds
	/// them. Index 0 gets AllowJoinUnion and index 1 gets NotAllowJoinUnion.
	/// </summary>
	private UIButton [] allowOrNot = new UIButton[2];//同意 不同意
	
	/// <summary>
	/// Reparents this panel under the UI camera and resets its local position, scale and rotation,
	/// so the prefab's layout is measured from the camera's origin wherever it was instantiated.
	/// </summary>
	void Awake ()
	{
		gameObject.transform.parent = Globe.UICamera.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1,1,1);
		gameObject.transform.localEulerAngles = new Vector3(0,0,0);
	}
	/// <summary>
	/// Start runs once per component, so each handler below is added a single time even when the
	/// panel is hidden and shown again. Items built later in loops get their own handlers when they
	/// are instantiated.
	/// </summary>
	void Start ()
	{
		UIEventListener.Get(mainStarSoulStudyButton.gameObject).onClick += MainStarSoulStudyButtonClick;
		UIEventListener.Get(nextButton.gameObject).onClick += NextButtonClick;
		UIEventListener.Get(previousButton.gameObject).onClick += PreviousButtonClick;
		UIEventListener.Get (mainCloseUnionButton.gameObject).onClick += MainCloseUnionButtonClick;//关闭我的公会按钮
		UIEventListener.Get (mainUnionActivityStateButton.gameObject).onClick += MainUnionActivityStateButtonClick;
		UIEventListener.Get (mainUnionMember.gameObject).onClick += UnionMemberButtonClick;//跳转到公会成员按钮
		UIEventListener.Get (mainUnionActivity.gameObject).onClick += UnionActivityButtonClick;//跳转到公会动态按钮
		UIEventListener.Get (mainUnionShop.gameObject).onClick += UnionShopOpen;
		UIEventListener.Get (mainResearchCenter.gameObject).onClick += ResearchCenterOpen;
		UIEventListener.Get (mainUnionPoint.gameObject).onClick += UnionBuildButtonClick;
		UIEventListener.Get (mainUnionDonation.gameObject).onClick += UnionDonationButtonClick;
		UIEventListener.Get (mainChangeNoticeOk.gameObject).onClick += ChangeUnionNoticeButtonClick;
		UIEventListener.Get (mainNotice.gameObject).onClick += NoticeInputSelect;
		UIEventListener.Get (mainUnionCheckButton.gameObject).onClick += ManagerJoinUnionCheckButtonClick;
		PublicStaticFunction._unionActivityStart += UnionActivityStart;
		UIEventListener.Get (deleteUnionMemberButton.gameObject).onClick += DeleteUnionMemberManager;//踢出公会
		UIEventListener.Get(mainUnionQuitUnionButton.gameObject).onClick += QuitUnionButtonClick;//退出公会
		UIEventListener.Get (mainUninonActivityManagerButton.gameObject).onClick += ActivityManagerOpen;//动态出战设置按钮
		
		for (int i = 0; i < acitveManagerSettingButton.Count; i++)
		{
			UIEventListener.Get(acitveManagerSettingButton[i].gameObject).onClick += SettingActivityMonster;
		}
		
		UIEventListener.Get(acitveManagerPanelCloseButton.gameObject).onClick += ActivityManagerPanelClose;
		
		for (int i = 0; i < unionBttleUnionList.Count; i++)
		{
			UIEventListener.Get(unionBttleUnionList[i]).onClick += SettingAgainstUnion;//设置对战公会
		}
		// The count is fixed at four. With fewer entries in donateButton this throws
		// ArgumentOutOfRangeException, and the subscriptions after it in Start are not made.
		for (int i = 0;i < 4;i++)
		{
			UIEventListener.Get(donateButton[i].gameObject).onClick += DonateButtonClick;//捐赠按钮
		}
		
		UIEventListener.Get(mainGetGoldButton.gameObject).onClick += MainGetGoldButtonClick;
		
		UIEventListener.Get(getButton.gameObject).onClick += GetMyGoldEveryDay;
		UIEventListener.Get(mainUninonActivityRecordButton.gameObject).onClick += MainUninonActivityRecordButtonClick;
		// _unionActivityStart and _closeUnionActivity are subscribed here and never unsubscribed.
		MainView._closeUnionActivity += UnionActivityClose;
	}
	
	
	public void MainStarSoulStudyButtonClick (GameObject go)
	{
		// Below level 50 no request is sent. Instead a two-string list, the message text then "0",
		// goes to the main panel's OpereteTips receiver, and the method returns before the loading
		// panel appears.
		if (MainPlayer.mainPlayer.charLevle < 50)
		{
			List<string> list = new List<string>();
			list.Add("等级不足，训练场50级开放");
			list.Add("0");
			Globe.MainPanel.SendMessage("OpereteTips" , list);
			return;
		}
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("OpenStarSoulStudyController");
	}
	
	void OpenStarSoulStudySucceed()
	{
		// The panel is created from its prefab only while Globe holds no instance. Later calls
		// reactivate the stored object.
		if (Globe.StarSoulStudyPanel == null)
		{
			Globe.StarSoulStudyPanel = (GameObject)Instantiate(Resources.Load("Prefab/StarSoulStudyPanel"));
		}
		else
		{
			Globe.StarSoulStudyPanel.SetActive(true);
		}
	}
	
	
	/// <summary>
	///关闭我的公会界面看按钮
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	void MainCloseUnionButtonClick(GameObject go)
	{
		// The manager popup is hidden along with the panel, so it is not still open the next time
		// this view is shown.
		managerItem.SetActive(false);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 动态规则按钮
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	void MainUnionActivityStateButtonClick(GameObject go)
	{
		// Both branches call InitRule with the same id, so the rule content is set again whether
		// the panel is new or reused.
		if (Globe.RulePanel == null)
		{
			Globe.RulePanel = (GameObject)Instantiate(Resources.Load("Prefab/RulePanel"));
			Globe.RulePanel.GetComponent<InitRulePanel>().InitRule(1007);
		}
		else
		{
			Globe.RulePanel.SetActive(true);
			Globe.RulePanel.GetComponent<InitRulePanel>().InitRule(1007);
		}
	}
	
	//动态工会战记录按钮
	void MainUninonActivityRecordButtonClick (GameObject go)
	{
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("GetUnionRecordController");
	}
	
	/// <summary>
	///领取工资按钮
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	public void MainGetGoldButtonClick (GameObject go)
	{
		// The id goes into shared request data instead of travelling with SendMessage, which is
		// sent here with no argument.
		MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id = 341007;
		Globe.gameCore.SendMessage("GetUnionGoldCountController");
		Globe.SetLoadingPanelAtive();
	}
	
	//领取工资
	void GetUnionGoldCountSucceed ()
	{
		// Copies the six salary figures from MainPlayer.mainPlayer into their labels before naming
		// the job and deciding whether claiming is possible.
		buildOutPutLabel.text = MainPlayer.mainPlayer.salaryBuildOutPutGold.ToString();//公会建设度产出的薪酬金币
		attackOutPutLabel.text = MainPlayer.mainPlayer.salaryAttackOutPutGold.ToString();//公会战胜利产出的薪酬金币
		loseLabel.text = MainPlayer.mainPlayer.salaryLoseGold.ToString();//每日维护的扣除金额
		myGetGoldLabel.text = MainPlayer.mainPlayer.salaryMyGetGoldGold.ToString();//我当前一共领取的薪酬金币
		pointOutPutLabel.text = MainPlayer.mainPlayer.salaryPointOutPutGold.ToString();//我当前贡献度产出的薪酬金币
		unionGoldLabel.text = MainPlayer.mainPlayer.salaryUnionGoldGold.ToString();//公会总工资
		// A job outside 1 to 4 leaves unionJobLabel with whatever text it had before.
		switch (MainPlayer.mainPlayer.unionJob)
		{
		case 1://会长
			unionJobLabel.text = "(会长)";
			break;
		case 2://元老
			unionJobLabel.text = "(元老)";
			break;
		case 3://精英
			unionJobLabel.text = "(精英)";
			break;
		case 4://成员
			unionJobLabel.text = "(成员)";
			break;
			default:
			break;
		}
		// Claiming is enabled only when the claimable amount is non-zero: 0 disables getButton and
		// 120 enables it.
		if (MainPlayer.mainPlayer.salaryMyGetGoldGold == 0)
		{
			getButton.isEnabled = false;
		}
		else
		{
			getButton.isEnabled = true;
		}
		// The salary panel is shown only after every label is set, then the loading panel is
		// hidden.
		getGameObj.SetActive(true);
		Globe.SetLoadingPanelInAtive();
	}
	
	//每日领取按钮
	void GetMyGoldEveryDay (GameObject sender)
	{
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("GetUnionGoldController");
	}
	
	//领取成功
	void GetUnionGoldSucceed ()
	{
		Globe.SetLoadingPanelInAtive();
		// After a successful claim the claimable amount is set to 0 on screen and the button is
		// disabled. The union total is read again from MainPlayer.
		myGetGoldLabel.text = "0";
		unionGoldLabel.text = MainPlayer.mainPlayer.salaryUnionGoldGold.ToString();
		getButton.isEnabled = false;
	}
	
	
	//*******************捐赠界面*********************//
	/// <summary>
	///捐赠按钮点击事件
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	void DonateButtonClick (GameObject go)
	{
		Globe.SetLoadingPanelAtive();
		// The id is set in shared request data before the request, alongside the button-name
		// argument.
		MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id = 341001;
		Globe.gameCore.SendMessage("DonateMaterialController",go.name);
	}
	
	void DonateMaterialSucceed ()
	{
		Globe.SetLoadingPanelInAtive();
		// The member count is the size of myUnionMemberList over uniom_MaxMember: 18 members with
		// a cap of 30 shows "18/30".
		donateUnionMemberCount.text = MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;//公会成员数量
		donateUnionBuild.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString();//公会建设度
		donateMyDonate.text = MainPlayer.mainPlayer.myUnionBuild.ToString();//捐赠度
		donateUnionLv.text = "Lv." + MainPlayer.mainPlayer.myUnionData.union_Lv;//公会等级
		
		// Level 9 is handled as the top level. The slider is filled, its number label is hidden
		// and no config row is looked up.
		if (MainPlayer.mainPlayer.myUnionData.union_Lv == 9)
		{
			donateSliderBuildLabel.gameObject.SetActive(false);
			donateBuildSlider.value = 1;
		}
		else
		{
			// The config key is the string "341001" followed by the level, parsed as an int; level
			// 3 gives 3410013. With union_Build 450 and buildNeedExp 1000 the slider reads 0.45
			// and the label "450/1000". The float cast keeps the ratio fractional even when both
			// values are integers.
			donateBuildSlider.value = (float)MainPlayer.mainPlayer.myUnionData.union_Build/BaseData.dict_UnionBuildLvConfig[int.Parse("341001" + MainPlayer.mainPlayer.myUnionData.union_Lv)].buildNeedExp;//建设度
			donateSliderBuildLabel.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString() + "/" + BaseData.dict_UnionBuildLvConfig[int.Parse("341001" + MainPlayer.mainPlayer.myUnionData.union_Lv)].buildNeedExp;
		}
		
		
		// Old rank items are destroyed and the list cleared before the rebuild, so repeated
		// donations do not stack duplicate rows.
		for (int i = 0; i < donateItemList .Count; i++)
		{
			Destroy(donateItemList[i]);
		}
		donateItemList.Clear();
		// Ranks are numbered from 1 in the enumeration order of myUnionMemberList. No sorting by
		// donation happens here.
		int j = 1;
		foreach( KeyValuePair<int,CharBaseData> kvp in MainPlayer.mainPlayer.myUnionMemberList)
		{
			GameObject go = (GameObject)Instantiate(donateRankItem);
			go.transform.parent = donateRankItemPanel;
			go.transform.localScale = new Vector3(1,1,1);
			go.transform.localPosition = new Vector3(0,0,0);
			go.transform.localEulerAngles = new Vector3(0,0,0);
			go.GetComponent<InitDonateRankView>().Init(j,kvp.Value.charName,kvp.Value.union_donate);
			go.name = j.ToString();
			j++;
			donateRankItemPanel.GetComponent<UIGrid>().repositionNow = true;
			donateItemList.Add(go);
			// The player's own member item is redrawn with the new donation. This indexer needs an
			// entry for charID in unionMemberItem, which MyUnionOpen creates, and 0 is passed as
			// the last argument instead of computed login days.
			if (kvp.Key == MainPlayer.mainPlayer.charID)
			{
				unionMemberItem[MainPlayer.mainPlayer.charID].GetComponent<InitMyUnionItemView>().InitMyUnionItem(kvp.Value.charSex,kvp.Value.charJob,kvp.Value.charLevel,kvp.Value.charName,kvp.Value.union_limit,kvp.Value.vip_level,kvp.Value.union_donate,0);
			}
		}
		// Mirrors the new totals onto the main view, so it matches the donate panel without being
		// reopened.
		mainUnionMemberCount.text = MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;//公会成员数量
		mainUnionBuild.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString();//公会建设度
		mainUnionLevel.text = "Lv." + MainPlayer.mainPlayer.myUnionData.union_Lv.ToString();//公会等级
		mainMyBuild.text = MainPlayer.mainPlayer.myUnionBuild.ToString();//自己建设度
	}
	
	//动态打开出战阵容设置
	void ActivityManagerOpen (GameObject sender)
	{
		// The count here uses union_CurreutMember from the union data, while the donate panel
		// counts the entries of myUnionMemberList.
		acitveUnionMemberCountLabel.text = MainPlayer.mainPlayer.myUnionData.union_CurreutMember + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		// Each lineup view is refreshed from the int parsed from its own GameObject name before
		// the panel is shown.
		for (int i = 0; i < acitveManagerInitItemView.Count; i++)
		{
			acitveManagerInitItemView[i].InitActivityManagerItem(int.Parse(acitveManagerInitItemView[i].gameObject.name));
		}
		acitveManagerPanel.SetActive(true);
	}
	
	//设置出战副本战场按钮
	void SettingActivityMonster (GameObject sender)
	{
		// The button's GameObject name selects the branch. A name other than "1000", "2000" or
		// "3000" does nothing.
		switch (sender.name)
		{
		case "1000"://副本
			if (Globe.ExpeditionSelectBossPanel == null)
			{
				Globe.ExpeditionSelectBossPanel = (GameObject)Instantiate(Resources.Load("Prefab/ExpeditionSelectBossPanel"));
			}
			else
			{
				Globe.ExpeditionSelectBossPanel.SetActive(true);
			}
			// OpenSucceed is sent whether the panel was just created or only reactivated.
			if (Globe.ExpeditionSelectBossPanel != null)
			{
				Globe.ExpeditionSelectBossPanel.SendMessage("OpenSucceed");
			}
			break;
		case "2000"://前线
			// Unlike the "1000" branch, OpenSucceed is sent only when the panel is first created;
			// a reactivated panel gets no message.
			if (Globe.BaseWarSelectPanel == null)
			{
				Globe.BaseWarSelectPanel = (GameObject)Instantiate(Resources.Load("Prefab/BaseWarSelectPanel"));
				if (Globe.BaseWarSelectPanel != null)
				{
					Globe.BaseWarSelectPanel.SendMessage("OpenSucceed");
				}
			}
			else
			{
				Globe.BaseWarSelectPanel.SetActive(true);
			}
			break;
		case "3000":////工会战
			// This branch only requests the union list. RequestAllUnionSucceed then fills the
			// opponent page.
			Globe.SetLoadingPanelAtive();
			Globe.gameCore.SendMessage("RequestAllUnionController");
			break;
		default:
			break;
		}
	}
	
	//保存设置成功
	void SaveAcitivityMonsterSucceed ()
	{
		// Runs the same name-to-id refresh as ActivityManagerOpen over every lineup view, without
		// touching any panel or the loading indicator.
		for (int i = 0; i < acitveManagerInitItemView.Count; i++)
		{
			acitveManagerInitItemView[i].InitActivityManagerItem(int.Parse(acitveManagerInitItemView[i].gameObject.name));
		}
	}
	
	//出战阵容面板关闭按钮
	void ActivityManagerPanelClose (GameObject sender)
	{
		acitveManagerPanel.SetActive(false);
	}
	
	///公会战设置开始
	void RequestAllUnionSucceed ()
	{
		Globe.SetLoadingPanelInAtive();
		// Resets to the first page for each newly received list, so paging state from an earlier
		// opening does not carry over.
		currentPage = 1;
		unionBattleMemberCountLabel.text = MainPlayer.mainPlayer.myUnionData.union_CurreutMember + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		// Fifteen or fewer unions fit on one page, so both paging buttons are hidden. For example,
		// 12 unions fill slots 0 to 11 and the loop below hides slots 12 to 14.
		if (MainPlayer.mainPlayer.allUnionDict.Count <= 15)
		{
			nextButton.gameObject.SetActive(false);
			previousButton.gameObject.SetActive(false);
			// Fills slots in dictionary enumeration order, re-enabling any that an earlier list hid;
			// paging below relies on the same order by copying the key list.
			int i = 0;
			foreach( KeyValuePair<int,UnionConf> kvp in MainPlayer.mainPlayer.allUnionDict)
			{
				unionBattleUnionNameList[i].text = kvp.Value.union_Name;
				unionBttleUnionList[i].name = kvp.Value.union_Id.ToString();
				unionBttleUnionList[i].SetActive(true);
				i++;
			}
			for (int j = MainPlayer.mainPlayer.allUnionDict.Count; j < 15; j++)
			{
				unionBttleUnionList[j].SetActive(false);
			}
		}
		else
		{
			// With more than 15 unions the keys are copied so slots can be filled by position. The
			// first page shows positions 0 to 14, previous is hidden and next is shown.
			List<int> listKey = new List<int>(MainPlayer.mainPlayer.allUnionDict.Keys);
			
			for (int i = 0; i < 15; i++)
			{
				unionBattleUnionNameList[i].text = MainPlayer.mainPlayer.allUnionDict[listKey[i]].union_Name;
				unionBttleUnionList[i].name = MainPlayer.mainPlayer.allUnionDict[listKey[i]].union_Id.ToString();
				unionBttleUnionList[i].SetActive(true);
			}
			
			previousButton.gameObject.SetActive(false);
			nextButton.gameObject.SetActive(true);
		}
		
		unionBattleSettingPanel.SetActive(true);
	}
	
	void PreviousButtonClick(GameObject sender)
	{
		// Steps back one page. A page before the current one holds fifteen entries, so all fifteen
		// slots are filled and shown; going from page 3 to page 2 shows positions 15 to 29.
		currentPage--;
		if (currentPage == 1)
		{
			previousButton.gameObject.SetActive(false);
		}
		// Keys are copied again on each click, so paging relies on allUnionDict keeping the same
		// size and key order between clicks.
		List<int> listKey = new List<int>(MainPlayer.mainPlayer.allUnionDict.Keys);
		int j = 0;
		for (int i = (currentPage -1) * 15; i < currentPage * 15; i++)
		{
			
			unionBattleUnionNameList[j].text = MainPlayer.mainPlayer.allUnionDict[listKey[i]].union_Name;
			unionBttleUnionList[j].name = MainPlayer.mainPlayer.allUnionDict[listKey[i]].union_Id.ToString();
			unionBttleUnionList[j].SetActive(true);
			j++;
		}
		nextButton.gameObject.SetActive(true);
		
	}
	
	void NextButtonClick(GameObject sender)
	{
		previousButton.gameObject.SetActive(true);
		currentPage++;

		List<int> listKey = new List<int>(MainPlayer.mainPlayer.allUnionDict.Keys);
		// The number of entries left from the new page's start decides whether it is the last
		// page. With 40 unions, page 2 has 25 left, so it fills positions 15 to 29 and keeps next
		// shown. Page 3 has 10 left, so it fills slots 0 to 9 from positions 30 to 39, hides slots
		// 10 to 14 and hides next.
		if ((MainPlayer.mainPlayer.allUnionDict.Count - (currentPage -1) * 15) <= 15)
		{
			nextButton.gameObject.SetActive(false);
			int j = 0;
			for (int i = (currentPage -1) * 15; i < MainPlayer.mainPlayer.allUnionDict.Count; i++)
			{
				unionBattleUnionNameList[j].text = MainPlayer.mainPlayer.allUnionDict[listKey[i]].union_Name;
				unionBttleUnionList[j].name = MainPlayer.mainPlayer.allUnionDict[listKey[i]].union_Id.ToString();
				j++;
			}
			
			// On the final page, slots past the last union are hidden, starting at the number of
			// entries shown on this page.
			for (int i = (MainPlayer.mainPlayer.allUnionDict.Count - (currentPage - 1) * 15); i < 15; i++)
			{
				unionBttleUnionList[i].SetActive(false);
			}
		}
		else
		{
			int j = 0;
			for (int i = (currentPage -1) * 15; i < currentPage * 15; i++)
			{
				
				unionBattleUnionNameList[j].text = MainPlayer.mainPlayer.allUnionDict[listKey[i]].union_Name;
				unionBttleUnionList[j].name = MainPlayer.mainPlayer.allUnionDict[listKey[i]].union_Id.ToString();
				unionBttleUnionList[j].SetActive(true);
				j++;
			}
			
			nextButton.gameObject.SetActive(true);
		}
	}
	
	//设置对战工会按钮
	void SettingAgainstUnion(GameObject sender)
	{
		Globe.SetLoadingPanelAtive();
		// The slot's name, set to the union id when the page was filled, is the request's
		// argument.
		Globe.gameCore.SendMessage("SettingAgainstUnionController",sender.name);
	}
	
	void SettingAgainstUnionSucceed ()
	{
		Globe.SetLoadingPanelInAtive();
		// After an opponent is set, the lineup views are refreshed. The countdown is updated only
		// if its item already exists and no activity is running.
		for (int i = 0; i < acitveManagerInitItemView.Count; i++)
		{
			acitveManagerInitItemView[i].InitActivityManagerItem(int.Parse(acitveManagerInitItemView[i].gameObject.name));
		}
		
		
		if (!MainPlayer.mainPlayer.isUnionActivityStart && countDownObj != null)
		{
			// Picks the first of 19, 20 and 21 that the local hour is still below and passes it on
			// as the activity config key; from 21:00 on, no countdown is set. At 19:30 the hour is
			// 19, so 20 is chosen.
			if (System.DateTime.Now.Hour < 19)
			{
				InitCountDownItem(19);
			}
			else if (System.DateTime.Now.Hour < 20)
			{
				InitCountDownItem(20);
			}
			else if (System.DateTime.Now.Hour < 21)
			{
				InitCountDownItem(21);
			}
		}
		unionBattleSettingPanel.SetActive(false);
	}
	
	
	void NoticeInputSelect (GameObject go)
	{
		// Selecting the notice input reveals the confirm button. MyUnionOpen turns the input's
		// collider off for non-leaders, so only the leader can trigger this.
		mainChangeNoticeOk.gameObject.SetActive(true);
	}
	
	//修改公告
	void ChangeUnionNoticeButtonClick (GameObject sender)
	{
		Globe.LoadingPanel.SetActive(true);
		// The input's current text is stored in MainPlayer before the request, which carries no
		// argument. The loading panel is toggled directly here rather than through
		// SetLoadingPanelAtive.
		MainPlayer.mainPlayer.unionNewNotice = mainNotice.value;
		Globe.gameCore.SendMessage("ChangeUnionNoticeController");
	}
	
	//修改公告成功
	void ChangeUnionNoticeSucceed ()
	{
		// Hides the confirm button again once the change has gone through.
		mainChangeNoticeOk.gameObject.SetActive(false);
		Globe.LoadingPanel.SetActive(false);
	}
	
	//*******************捐赠界面*********************//
	
	/// <summary>
	/// 打开捐赠界面
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	void UnionDonationButtonClick (GameObject go)
	{
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("OpenUnionDonateController");
	}
	
	void OpenUnionDonateSucceed ()
	{
		// Fills the donate panel from MainPlayer, rebuilds the rank list, sets the build slider
		// and mirrors the counts onto the main view. It repeats most of DonateMaterialSucceed but
		// does not redraw the player's own member item, so it does not depend on unionMemberItem.
		donateUnionIcon.spriteName = MainPlayer.mainPlayer.myUnionData.union_Icon;
		donateUnionName.text = MainPlayer.mainPlayer.myUnionData.union_Name;//公会名字
		donateUnionIdLabel.text = MainPlayer.mainPlayer.myUnionData.union_Id.ToString();//公会ID
		donateUnionMemberCount.text = MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;//公会成员数量
		donateUnionBuild.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString();//公会建设度
		donateMyDonate.text = MainPlayer.mainPlayer.myUnionBuild.ToString();//捐赠度
		donateUnionLv.text = "Lv." + MainPlayer.mainPlayer.myUnionData.union_Lv;//公会等级
		for (int i = 0; i < donateItemList .Count; i++)
		{
			Destroy(donateItemList[i]);
		}
		donateItemList.Clear();
		int j = 1;
		foreach( KeyValuePair<int,CharBaseData> kvp in MainPlayer.mainPlayer.myUnionMemberList)
		{
			GameObject go = (GameObject)Instantiate(donateRankItem);
			go.transform.parent = donateRankItemPanel;
			go.transform.localScale = new Vector3(1,1,1);
			go.transform.localPosition = new Vector3(0,0,0);
			go.transform.localEulerAngles = new Vector3(0,0,0);
			go.GetComponent<InitDonateRankView>().Init(j,kvp.Value.charName,kvp.Value.union_donate);
			go.name = j.ToString();
			j++;
			donateRankItemPanel.GetComponent<UIGrid>().repositionNow = true;
			donateItemList.Add(go);
		}
		
		// Uses the same slider rule as after a donation: level 9 fills it, and any other level
		// divides by the config row keyed "341001" followed by the level.
		if (MainPlayer.mainPlayer.myUnionData.union_Lv == 9)
		{
			donateSliderBuildLabel.gameObject.SetActive(false);
			donateBuildSlider.value = 1;
		}
		else
		{
			donateBuildSlider.value = (float)MainPlayer.mainPlayer.myUnionData.union_Build/BaseData.dict_UnionBuildLvConfig[int.Parse("341001" + MainPlayer.mainPlayer.myUnionData.union_Lv)].buildNeedExp;//建设度
			donateSliderBuildLabel.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString() + "/" + BaseData.dict_UnionBuildLvConfig[int.Parse("341001" + MainPlayer.mainPlayer.myUnionData.union_Lv)].buildNeedExp;
		}
		donatePanel.SetActive(true);
		
		mainUnionMemberCount.text = MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;//公会成员数量
		mainUnionBuild.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString();//公会建设度
		mainUnionLevel.text = "Lv." + MainPlayer.mainPlayer.myUnionData.union_Lv.ToString();//公会等级
		
		Globe.SetLoadingPanelInAtive();
	}
	
	/// <summary>
	/// 捐赠界面打开建设度界面
	/// </summary>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	void UnionBuildButtonClick (GameObject sender)
	{
		// OpenUnionBuildSucceed is sent in both branches, so the build panel refreshes whether it
		// is new or reused.
		if (Globe.UnionBuildPanel == null)
		{
			Globe.UnionBuildPanel = (GameObject)Instantiate(Resources.Load("Prefab/UnionBuildPanel"));
			Globe.UnionBuildPanel.SendMessage("OpenUnionBuildSucceed");
		}
		else
		{
			Globe.UnionBuildPanel.SetActive(true);
			Globe.UnionBuildPanel.SendMessage("OpenUnionBuildSucceed");
		}
	}
	
	//打开研究中心按钮
	public void ResearchCenterOpen(GameObject go)
	{
		// The id is stored in shared request data before the request, which carries no argument.
		MainPlayer.mainPlayer.currentRequestUnionBuildingData.buildType_id = 341005;
		Globe.SetLoadingPanelAtive();
		Globe.gameCore.SendMessage("EnterSkillOrPetController");
	}
	
	//打开研究中心成功
	void EnterSkillOrPetSucceed ()   
	{
		// Previous skill items are destroyed first, and their click handlers go with them, so each
		// rebuild adds one handler per new upgrade button.
		for (int i = 0; i < unionSkillObj.Count; i++)
		{
			Destroy(unionSkillObj[i]);
		}
		unionSkillObj.Clear();
		
		researchCenterItemPanel.GetComponent<UIGrid>().repositionNow = true;
		// Builds one item per entry of unionSkillAndLv, with the key used as skill id and the
		// value as level. Each item is named with the skill id so SkillPetDonateMaterialSucceed
		// can find it again.
		foreach (KeyValuePair<int,int> kvp in MainPlayer.mainPlayer.unionSkillAndLv)
		{
			
			GameObject obj = (GameObject)Instantiate(researchCenterInstanceObj);
			obj.transform.parent = researchCenterItemPanel;
			obj.transform.localPosition = new Vector3(0,0,0);
			obj.transform.localEulerAngles = new Vector3(0,0,0);
			obj.transform.localScale = new Vector3(1,1,1);
			obj.name = kvp.Key.ToString();
			unionSkillObj.Add(obj);
			UIButton UpClick;
			// Level 10 is treated as the cap: the level-9 row is shown, 10 is passed as the last
			// argument and the upgrade button is disabled. Otherwise the key is the skill id
			// followed by the level, so id 52 at level 3 gives 523.
			if (kvp.Value == 10)
			{
				UpClick = obj.GetComponent<InitUnionSkillPetView>().InitSkillPet(BaseData.dict_UnionBuildLvConfig[int.Parse(kvp.Key.ToString() + "9")] , BaseData.dict_UnionSkillConfig[kvp.Key] , 10);
				UpClick.isEnabled = false;
			}
			else
			{
				UpClick = obj.GetComponent<InitUnionSkillPetView>().InitSkillPet(BaseData.dict_UnionBuildLvConfig[int.Parse(kvp.Key.ToString() + kvp.Value.ToString())] , BaseData.dict_UnionSkillConfig[kvp.Key],0);
			}
			// The handler goes on the button returned by InitSkillPet, so UnionSkillLevelUpClick
			// receives that button rather than the item.
			UIEventListener.Get(UpClick.gameObject).onClick += UnionSkillLevelUpClick;
		}
		researchCenterDonateLabel.text = MainPlayer.mainPlayer.charUnionDonate.ToString();
		researchCenterItemPanel.GetComponent<UIGrid>().repositionNow = true;
		ResearchCenterPanel.SetActive(true);
		Globe.SetLoadingPanelInAtive();
	}

	//技能升级按钮
	void UnionSkillLevelUpClick (GameObject go)
	{
		// The clicked object's name is parsed as the skill id and written to shared request data,
		// and the request is sent with the argument "1".
		MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id = int.Parse(go.name);
		Globe.gameCore.SendMessage("SkillPetDonateMaterialController","1");
		Globe.SetLoadingPanelAtive();
	}
	
	/// <summary>
	/// 打开会战记录界面
	/// </summary>
	void GetUnionRecordSucceed ()
	{
		// The labels use NGUI colour tags: a bracketed hex colour starts a colour and [-] ends it.
		recordUnionMemberCount.text = "[fbff96]公会人数 : [-]" + MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember + "\n" + "[fbff96]公会战力 :[-] " + MainPlayer.mainPlayer.unionAllTactical;
		recordUnionAttackSucceed.text = "[00ff00]胜[-]" + MainPlayer.mainPlayer.unionBattleAttackWinCount;
		recordUnionAttackFail.text = "[ff0000]败[-]" + MainPlayer.mainPlayer.unionBattleAttackFailCount;
		recordUnionAttackGetGold.text = "+" + MainPlayer.mainPlayer.unionBattleAttackGetGold;
		
		recordUnionDefendSucceed.text = "[00ff00]胜[-]" + MainPlayer.mainPlayer.unionBattleDefenderWinCount;
		recordUnionDefendFail.text = "[ff0000]败[-]" + MainPlayer.mainPlayer.unionBattleDefenderFailCount;
		recordUnionDefendLossGold.text = "-" + MainPlayer.mainPlayer.unionBattleDefenderLoseGold;
		
		// Defender records come first and are marked "1", then attack records marked "0". In both
		// loops, an id already in recordItemDict is skipped.
		foreach( UnionBattleRecordConf recordConf in MainPlayer.mainPlayer.unionBattleDefenderRecord)
		{
			if(!recordItemDict.ContainsKey(recordConf.id))
			{
				GameObject go = (GameObject)Instantiate(recordInstanceObj);
				go.transform.parent = recordItemPanel.transform;
				go.transform.localScale = new Vector3(1,1,1);
				go.transform.localPosition = new Vector3(0,0,0);
				go.transform.localEulerAngles = new Vector3(0,0,0);
				go.name = recordConf.id.ToString();
				go.GetComponent<InitUnionRecordItemView>().Init("1",recordConf.unionName,recordConf.result,recordConf.gold);
				recordItemDict.Add(recordConf.id,go);
				recordItemPanel.GetComponent<UIGrid>().repositionNow = true;
			}
		}

		foreach( UnionBattleRecordConf recordConf in MainPlayer.mainPlayer.unionBattleAttackRecord)
		{
			if(!recordItemDict.ContainsKey(recordConf.id))
			{
				GameObject go = (GameObject)Instantiate(recordInstanceObj);
				go.transform.parent = recordItemPanel.transform;
				go.transform.localScale = new Vector3(1,1,1);
				go.transform.localPosition = new Vector3(0,0,0);
				go.transform.localEulerAngles = new Vector3(0,0,0);
				go.name = recordConf.id.ToString();
				go.GetComponent<InitUnionRecordItemView>().Init("0",recordConf.unionName,recordConf.result,recordConf.gold);
				recordItemDict.Add(recordConf.id,go);
				recordItemPanel.GetComponent<UIGrid>().repositionNow = true;
			}
		}
		
		recordPanel.SetActive(true);
		Globe.SetLoadingPanelInAtive();
	}
	
	void SkillPetDonateMaterialSucceed ()
	{
		// Updates the donation label, then finds the item named with the requested skill id and
		// redraws it at the level held in currentRequestUnionSkillPetData. The loop stops at the
		// first match.
		researchCenterDonateLabel.text = MainPlayer.mainPlayer.charUnionDonate.ToString();
		for (int i = 0; i < unionSkillObj.Count; i++)
		{
			if (unionSkillObj[i].name == MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id.ToString())
			{
				// Repeats the cap handling from EnterSkillOrPetSucceed: at level 10 the level-9
				// row is shown and the returned button is disabled.
				if(MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildLv == 10)
				{
					UIButton UpClick = unionSkillObj[i].GetComponent<InitUnionSkillPetView>().InitSkillPet(BaseData.dict_UnionBuildLvConfig[int.Parse(MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id.ToString() + "9")] , BaseData.dict_UnionSkillConfig[MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id] , 10);
					UpClick.isEnabled = false;
				}
				else 
				{
					unionSkillObj[i].GetComponent<InitUnionSkillPetView>().InitSkillPet(BaseData.dict_UnionBuildLvConfig[int.Parse(MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id.ToString() + 
						MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildLv.ToString())] , BaseData.dict_UnionSkillConfig[MainPlayer.mainPlayer.currentRequestUnionSkillPetData.buildType_id],0);
				}
				break;
			}
		}
		Globe.SetLoadingPanelInAtive();
	}
	
	/// <summary>
	/// 公会动态切花
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	void UnionActivityButtonClick (GameObject go)
	{
		
		// Switches the main view to the log list and shows the activity buttons while hiding the
		// member tools. UnionMemberButtonClick does the reverse.
		mainLogItemPanel.gameObject.SetActive(true);
		mainMemberItemPanel.gameObject.SetActive(false);
		mainUninonActivityRecordButton.gameObject.SetActive(true);
		mainUninonActivityManagerButton.gameObject.SetActive(true);
		mainUnionActivityStateButton.gameObject.SetActive(true);
		mainUnionQuitUnionButton.gameObject.SetActive(false);
		mainUnionCheckButton.gameObject.SetActive(false);
		mainUnionInviteButton.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 成员面板切换
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	void UnionMemberButtonClick (GameObject sender)
	{
		mainLogItemPanel.gameObject.SetActive(false);
		mainMemberItemPanel.gameObject.SetActive(true);
		mainUninonActivityRecordButton.gameObject.SetActive(false);
		mainUninonActivityManagerButton.gameObject.SetActive(false);
		mainUnionActivityStateButton.gameObject.SetActive(false);
		// Jobs 1 and 2 can review join requests. Job 3 and above see the button, but it is
		// disabled.
		if (MainPlayer.mainPlayer.unionJob < 3)
		{
			mainUnionCheckButton.isEnabled = true;
		}
		else
		{
			mainUnionCheckButton.isEnabled = false;
		}
		mainUnionQuitUnionButton.gameObject.SetActive(true);
		mainUnionCheckButton.gameObject.SetActive(true);
		mainUnionInviteButton.gameObject.SetActive(true);
	}

	#region 打开我的工会界面
	/// <summary>
	/// Rebuilds the main view from MainPlayer.mainPlayer: header info, member items, log items and
	/// the countdown. It starts in the log tab with the member tools hidden.
	/// </summary>
	void MyUnionOpen ()
	{
		//隐藏
		mainUninonActivityRecordButton.gameObject.SetActive(true);
		mainUninonActivityManagerButton.gameObject.SetActive(true);
		mainUnionActivityStateButton.gameObject.SetActive(true);
		mainUnionQuitUnionButton.gameObject.SetActive(false);
		mainUnionCheckButton.gameObject.SetActive(false);
		mainUnionInviteButton.gameObject.SetActive(false);
		mainChangeNoticeOk.gameObject.SetActive(false);
		// Only the leader (job 1) can edit the notice; for everyone else the input's collider is
		// turned off so it cannot be selected, and it is turned on again for a new leader.
		if (MainPlayer.mainPlayer.unionJob != 1)
		{
			mainNotice.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			mainNotice.GetComponent<BoxCollider>().enabled = true;
		}

		//基本信息
		mainUnionIcon.spriteName = MainPlayer.mainPlayer.myUnionData.union_Icon;
		mainUnionName.text = MainPlayer.mainPlayer.myUnionData.union_Name;
		mainUnionId.text = MainPlayer.mainPlayer.myUnionData.union_Id.ToString();
		mainUnionMemberCount.text = MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		mainNotice.value = MainPlayer.mainPlayer.myUnionData.union_Notice;
		mainUnionBuild.text = MainPlayer.mainPlayer.myUnionData.union_Build.ToString();
		mainMyBuild.text = MainPlayer.mainPlayer.myUnionBuild.ToString();
		mainUnionLevel.text = "Lv." + MainPlayer.mainPlayer.myUnionData.union_Lv.ToString();
		
		
		// The keys are copied because Destroy does not remove dictionary entries; the dictionary
		// is cleared once, after the loop.
		List<int> listkey = new List<int>(unionMemberItem.Keys);
		for (int  i = 0; i < unionMemberItem.Count; i++)
		{
			Destroy(unionMemberItem[listkey[i]]);
		}
		unionMemberItem.Clear();
		//实例化成员
		foreach( KeyValuePair<int,CharBaseData> kvp in MainPlayer.mainPlayer.myUnionMemberList )
		{
			GameObject go = (GameObject)Instantiate(mainInstanceMemberObj);
			go.transform.parent = mainMemberItemPanel;
			go.transform.localScale = new Vector3(1,1,1);
			go.transform.localPosition = new Vector3(0,0,0);
			go.transform.localEulerAngles = new Vector3(0,0,0);
			// The last argument is whole days since login_time. The tick difference between now
			// and the parsed time becomes a TimeSpan, and Days drops the remainder, so 3 days 20
			// hours gives 3. Convert.ToDateTime throws FormatException if login_time cannot be
			// parsed.
			go.GetComponent<InitMyUnionItemView>().InitMyUnionItem(kvp.Value.charSex,kvp.Value.charJob,kvp.Value.charLevel,kvp.Value.charName,kvp.Value.union_limit,kvp.Value.vip_level,kvp.Value.union_donate,
				new TimeSpan(DateTime.Now.Ticks - Convert.ToDateTime(kvp.Value.login_time).Ticks).Days);
			// The name is union_limit followed by the character id: limit 3 and id 10057 give
			// "310057". OpenManagerItem drops the first character to get the id back, which works
			// while union_limit is a single digit.
			go.name = kvp.Value.union_limit.ToString() + kvp.Key.ToString();
			UIEventListener.Get(go).onClick += OpenManagerItem;
			unionMemberItem.Add(kvp.Key,go);
			mainMemberItemPanel.GetComponent<UIGrid>().repositionNow = true;
		}
		
		//清除
		for (int i = 0; i < unionLogItemNameList.Count; i++)
		{
			Destroy(unionLogItemDict[unionLogItemNameList[i]]);
		}
		unionLogItemNameList.Clear();
		unionLogItemDict.Clear();
		//实例化公会动态
		if (BaseData.dict_UnionActivityReport.Count != 0)
		{
			List<int> tempList = new List<int>(BaseData.dict_UnionActivityReport.Keys);
			GameObject obj = (GameObject)Instantiate(mainInstanceLogObj);
			obj.transform.parent = mainLogItemPanel.transform;
			obj.transform.localScale = new Vector3(1,1,1);
			obj.transform.localPosition = new Vector3(0,0,0);
			obj.transform.localEulerAngles = new Vector3(0,0,0);

			UIButton resultClick = obj.GetComponent<InitMyUnionItemView>().InitUnionActivityResultItem(BaseData.dict_UnionActivityReport[tempList[0]].activityId,BaseData.dict_UnionActivityReport[tempList[0]].isWin);
			UIEventListener.Get(resultClick.gameObject).onClick += ShowUnionActivityResult;
			obj.name = "1" + BaseData.dict_UnionActivityReport[tempList[0]].activityId;
			unionLogItemDict.Add(obj.name,obj);
			unionLogItemNameList.Add(obj.name);
			mainLogItemPanel.GetComponent<UIGrid>().repositionNow = true;
		}
		// The last entry of unionBattleResultList is parsed as the result flag for the battle
		// item, which is named "1" plus unionBattleResultId.
		if (MainPlayer.mainPlayer.unionBattleResultList.Count != 0)
		{
			GameObject obj = (GameObject)Instantiate(mainInstanceLogObj);
			obj.transform.parent = mainLogItemPanel.transform;
			obj.transform.localScale = new Vector3(1,1,1);
			obj.transform.localPosition = new Vector3(0,0,0);
			obj.transform.localEulerAngles = new Vector3(0,0,0);

			UIButton resultClick = obj.GetComponent<InitMyUnionItemView>().InitUnionActivityResultItem(MainPlayer.mainPlayer.unionBattleResultId,int.Parse(MainPlayer.mainPlayer.unionBattleResultList[MainPlayer.mainPlayer.unionBattleResultList.Count - 1]));
			UIEventListener.Get(resultClick.gameObject).onClick += ShowUnionActivityResult;
			obj.name = "1" + MainPlayer.mainPlayer.unionBattleResultId;
			unionLogItemDict.Add(obj.name,obj);
			unionLogItemNameList.Add(obj.name);
			mainLogItemPanel.GetComponent<UIGrid>().repositionNow = true;
		}
		// Adds one entry per attacking character. Later log entries from the same attack_char are
		// skipped because their "2"-prefixed name is already a key.
		foreach (DefendLogInfo info in MainPlayer.mainPlayer.unionDiggingDefenderLog)
		{
			if (!unionLogItemDict.ContainsKey("2" + info.attack_char))
			{
				GameObject obj = (GameObject)Instantiate(mainInstanceLogObj);
				obj.transform.parent = mainLogItemPanel.transform;
				obj.transform.localScale = new Vector3(1,1,1);
				obj.transform.localPosition = new Vector3(0,0,0);
				obj.transform.localEulerAngles = new Vector3(0,0,0);
				UIButton resultClick = obj.GetComponent<InitMyUnionItemView>().InitUnionDiggingDefenderItem(info);
				UIEventListener.Get(resultClick.gameObject).onClick += DiggingsAttackBack;
				obj.name = "2" + info.attack_char;
				unionLogItemDict.Add(obj.name,obj);
				unionLogItemNameList.Add(obj.name);
				mainLogItemPanel.GetComponent<UIGrid>().repositionNow = true;
			}
		}
		// The running-activity item is added only when an activity has started and no item with
		// its "0" plus type plus id name exists. This keeps the Dictionary.Add in
		// UnionActivityStart from meeting a duplicate key.
		if (MainPlayer.mainPlayer.isUnionActivityStart && !unionLogItemDict.ContainsKey("0" + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityType + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityId))
		{
			UnionActivityStart();
		}
		mainLogItemPanel.gameObject.SetActive(true);
		mainMemberItemPanel.gameObject.SetActive(false);
		// Only the leader can open the lineup settings.
		if (MainPlayer.mainPlayer.unionJob == 1)
		{
			mainUninonActivityManagerButton.isEnabled = true;
		}
		else
		{
			mainUninonActivityManagerButton.isEnabled = false;
		}
		// Uses the same hour choice as SettingAgainstUnionSucceed, but here InitCountDownItem also
		// creates the countdown item if none exists yet.
		if (!MainPlayer.mainPlayer.isUnionActivityStart)
		{
			if (System.DateTime.Now.Hour < 19)
			{
				InitCountDownItem(19);
			}
			else if (System.DateTime.Now.Hour < 20)
			{
				InitCountDownItem(20);
			}
			else if (System.DateTime.Now.Hour < 21)
			{
				InitCountDownItem(21);
			}
		}
	}
	
	/// <summary>
	/// Creates the countdown item once, names it like a running-activity item and hides its join
	/// button. Later calls only re-initialise the same object for the new id. activityid is used as
	/// a key into dict_UnionActivityTimeConfig, so each hour value passed in must exist there.
	/// </summary>
	void InitCountDownItem (int activityid)
	{
		if (countDownObj == null)
		{
			countDownObj = (GameObject)Instantiate(mainInstanceLogObj);
			countDownObj.transform.parent = mainLogItemPanel.transform;
			countDownObj.transform.localScale = new Vector3(1,1,1);
			countDownObj.transform.localPosition = new Vector3(0,0,0);
			countDownObj.transform.localEulerAngles = new Vector3(0,0,0);
			UIButton joinActivityClick = countDownObj.GetComponent<InitMyUnionItemView>().InitUnionActivityItem(activityid);
			countDownObj.name = "0" + BaseData.dict_UnionActivityTimeConfig[activityid].activityType + BaseData.dict_UnionActivityTimeConfig[activityid].activityId;
			mainLogItemPanel.GetComponent<UIGrid>().repositionNow = true;
			countDownObj.GetComponent<InitMyUnionItemView>().InitCountDownLabel(activityid);
			joinActivityClick.gameObject.SetActive(false);
		}
		else
		{
			countDownObj.GetComponent<InitMyUnionItemView>().InitUnionActivityItem(activityid);
			countDownObj.GetComponent<InitMyUnionItemView>().InitCountDownLabel(activityid);
		}
	}
	
	//公会动态开始
	void UnionActivityStart()
	{
		// Adds the item for the activity in unionActivityCurrentId to the log and wires its join
		// button. Start also subscribes this method to PublicStaticFunction._unionActivityStart.
		// Dictionary.Add throws ArgumentException if an item with the same name is already listed.
		GameObject obj = (GameObject)Instantiate(mainInstanceLogObj);
		obj.transform.parent = mainLogItemPanel.transform;
		obj.transform.localScale = new Vector3(1,1,1);
		obj.transform.localPosition = new Vector3(0,0,0);
		obj.transform.localEulerAngles = new Vector3(0,0,0);
		UIButton joinActivityClick = obj.GetComponent<InitMyUnionItemView>().InitUnionActivityItem(MainPlayer.mainPlayer.unionActivityCurrentId);
		obj.name = "0" + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityType + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityId;
		unionLogItemDict.Add(obj.name,obj);
		unionLogItemNameList.Add(obj.name);
		mainLogItemPanel.GetComponent<UIGrid>().repositionNow = true;
		UIEventListener.Get(joinActivityClick.gameObject).onClick += JoinUnionActivity;
	}
	//公会动态关
	void UnionActivityClose ()
	{
		// The key is rebuilt from unionActivityCurrentId each time. Indexing throws
		// KeyNotFoundException if no item with that name was added, so the start item must exist
		// before this runs.
		Destroy(unionLogItemDict["0" + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityType + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityId]);
		unionLogItemDict.Remove("0" + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityType + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityId);
		unionLogItemNameList.Remove("0" + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityType + BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityId);
		mainLogItemPanel.GetComponent<UIGrid>().repositionNow = true;
		// If no activity is running now, a countdown to the next hour slot is shown in place of
		// the removed item.
		if (!MainPlayer.mainPlayer.isUnionActivityStart)
		{
			if (System.DateTime.Now.Hour < 19)
			{
				InitCountDownItem(19);
			}
			else if (System.DateTime.Now.Hour < 20)
			{
				InitCountDownItem(20);
			}
			else if (System.DateTime.Now.Hour < 21)
			{
				InitCountDownItem(21);
			}
		}
	}
	//参与公会动态按钮
	void JoinUnionActivity (GameObject sender)
	{
		// Branches on the current activity's type, and each type sends its own request. An unknown
		// type does nothing and does not show the loading panel.
		switch (BaseData.dict_UnionActivityTimeConfig[MainPlayer.mainPlayer.unionActivityCurrentId].activityType)
		{
		case 1000://远征
			Globe.SetLoadingPanelAtive();
			Globe.gameCore.SendMessage("ExpeditionGetCharController");
			break;
		case 2000://前线
			Globe.SetLoadingPanelAtive();
			Globe.gameCore.SendMessage("BaseWarGetCharController");
			break;
		case 3000://会战
			Globe.SetLoadingPanelAtive();
			Globe.gameCore.SendMessage("UnionBattleGetCharController");
			break;
		default:
			break;
		}
	}
	
	//打开远征界面
	IEnumerator ExpeditionOpenSucceed ()
	{
		// Hides the loading panel, then creates or reactivates the expedition panel. Yielding the
		// new object only makes Unity resume the coroutine on a later frame, where nothing is left
		// to run.
		Globe.SetLoadingPanelInAtive();
		if (Globe.ExpeditionPanel == null)
		{
			yield return Globe.ExpeditionPanel = (GameObject)Instantiate(Resources.Load("Prefab/ExpeditionPanel"));
		}
		else
		{
			Globe.ExpeditionPanel.SetActive(true);
		}
	}
	
	//打开前线界面
	IEnumerator BaseWarOpenSucceed()
	{
		// Follows the same pattern as ExpeditionOpenSucceed, for the front-line battle panel.
		Globe.SetLoadingPanelInAtive();
		if (Globe.BaseWarBattlePanel == null)
		{
			yield return Globe.BaseWarBattlePanel = (GameObject)Instantiate(Resources.Load("Prefab/BaseWarBattlePanel"));
		}
		else
		{
			Globe.BaseWarBattlePanel.SetActive(true);
		}
	}
	
	IEnumerator UnionBattleOpenSucceed()
	{
		// Follows the same create-or-reactivate pattern, with Globe.UnionBuildPanel as the panel
		// stored and shown.
		Globe.SetLoadingPanelInAtive();
		if(Globe.UnionBuildPanel == null)
		{
			yield return Globe.UnionBuildPanel = (GameObject)Instantiate(Resources.Load("Prefab/UnionBuildPanel"));
		}
		else
		{
			Globe.UnionBuildPanel.SetActive(true);
		}
	}
	
	//显示公会动态
	void ShowUnionActivityResult (GameObject sender)
	{
		// The sender's name is parsed as a key into dict_UnionActivityTimeConfig, and its
		// activityType picks the panel. Only the "1000" branch passes that id on with
		// ShowResultOpenSucceed.
		switch (BaseData.dict_UnionActivityTimeConfig[int.Parse(sender.name)].activityType)
		{
		case 1000://远征
			if (Globe.ExpeditionPanel == null)
			{
				Globe.ExpeditionPanel = (GameObject)Instantiate(Resources.Load("Prefab/ExpeditionPanel"));
			}
			else
			{
				Globe.ExpeditionPanel.SetActive(true);
			}
			Globe.ExpeditionPanel.SendMessage("ShowResultOpenSucceed" , int.Parse(sender.name));
			break;
		case 2000://前线
			if (Globe.BaseWarBattlePanel == null)
			{
				Globe.BaseWarBattlePanel = (GameObject)Instantiate(Resources.Load("Prefab/BaseWarBattlePanel"));
			}
			else
			{
				Globe.BaseWarBattlePanel.SetActive(true);
			}
			Globe.BaseWarBattlePanel.SendMessage("ShowResultOpenSucceed");
			break;
		case 3000://公会战
			if(Globe.UnionBuildPanel == null)
			{
				Globe.UnionBuildPanel = (GameObject)Instantiate(Resources.Load("Prefab/UnionBuildPanel"));
			}
			else
			{
				Globe.UnionBuildPanel.SetActive(true);
			}
			Globe.UnionBuildPanel.SendMessage("ShowResultOpenSucceed");
			break;
		default:
			break;
		}
	}
	
	//打开反击面板
	void DiggingsAttackBack(GameObject sender)
	{
		// The sender's name is parsed as the attacker's character id, and unionAttackBack is set
		// to 1 before MainView.DiggingsOpen is called with null.
		MainPlayer.mainPlayer.attackBackCharId = int.Parse(sender.name);
		MainPlayer.mainPlayer.unionAttackBack = 1;
		Globe.MainPanel.GetComponent<MainView>().DiggingsOpen(null);
	}

	public void UnionShopOpen (GameObject sender)
	{
		// The shop type is set in either case. The refresh check on unionShopLastRefreshTime
		// chooses between requesting new data and showing the stored panel, which must already
		// exist in that second case.
		MainPlayer.mainPlayer.shop_Type = ShopType.UnionShop;
		if (PublicStaticFunction.IfShopNeedUpdate(MainPlayer.mainPlayer.unionShopLastRefreshTime))
		{
			Globe.SetLoadingPanelAtive();
			Globe.gameCore.SendMessage("ShopOpenController");
		}
		else
		{
			Globe.UnionShopPanel.SetActive(true);
		}
	}
	
	//工会商店打开
	IEnumerator UnionShopOpenSucceed()
	{
		// Uses the same create-or-reactivate pattern as the other coroutines, with the ShopPanel
		// prefab stored in Globe.UnionShopPanel.
		Globe.SetLoadingPanelInAtive();
		if (Globe.UnionShopPanel == null)
		{
			yield return Globe.UnionShopPanel = (GameObject)Instantiate(Resources.Load("Prefab/ShopPanel"));
		}
		else
		{
			Globe.UnionShopPanel.SetActive(true);
		}
	}
	
	//检查公会
	void UnionCheckHeartbeat ()
	{
		// Both badges follow isHaveUnionCheck: 1 shows them and any other value hides them.
		if (MainPlayer.mainPlayer.isHaveUnionCheck == 1)
		{
			newJoinCheckSprite.SetActive(true);
			memberNewJoinCheckSprite.SetActive(true);
		}
		else
		{
			newJoinCheckSprite.SetActive(false);
			memberNewJoinCheckSprite.SetActive(false);
		}
	}
	
	//管理员审核加盟按钮
	void ManagerJoinUnionCheckButtonClick (GameObject sender)
	{
		// With pending requests the list is fetched first. Otherwise the panel opens at once with
		// its empty background.
		if (MainPlayer.mainPlayer.isHaveUnionCheck == 1)
		{
			Globe.LoadingPanel.SetActive(true);
			Globe.gameCore.SendMessage("ManagerJoinCheckController");
		}
		else
		{
			joinCheckPanel.SetActive(true);
			noJoinChenkBg.SetActive(true);
		}
	}
	
	void ManagerJoinUnionCheckOpen ()
	{
		// Shows the empty background only when needCheckCharData is empty. Then every old check
		// item is replaced by one per pending character, named with the character id.
		Globe.LoadingPanel.SetActive(false);
		joinCheckPanel.SetActive(true);
		if (MainPlayer.mainPlayer.needCheckCharData.Count == 0)
		{
			noJoinChenkBg.SetActive(true);
		}
		else
		{
			noJoinChenkBg.SetActive(false);
		}
		for (int i = 0; i < checkMemberItemList.Count; i++)
		{
			Destroy(checkMemberItemList[i]);
		}
		checkMemberItemList .Clear();
		foreach (KeyValuePair<int, CharBaseData> kvp in MainPlayer.mainPlayer.needCheckCharData)
		{
			GameObject go = (GameObject)Instantiate(checkMemberItem);
			go.transform.parent = checkMemberItemPanel;
			go.transform.localScale = new Vector3(1f,1f,1f);
			go.transform.localPosition = new Vector3(0f,0f,0f);
			go.transform.localEulerAngles = new Vector3(0f,0f,0f);
			// InitCheckItem returns the item's two buttons. They stay in allowOrNot only until
			// their handlers are attached.
			allowOrNot = go.GetComponent<InitMyUnionItemView>().InitCheckItem(kvp.Key , kvp.Value.charSex , kvp.Value.charJob , kvp.Value.charLevel , kvp.Value.charName);
			go.name = kvp.Key.ToString();
			UIEventListener.Get(allowOrNot[0].gameObject).onClick += AllowJoinUnion;
			UIEventListener.Get(allowOrNot[1].gameObject).onClick += NotAllowJoinUnion;
			checkMemberItemList .Add(go);
			checkPanelGrid.repositionNow = true;
		}
	}
	
	//允许加入公会
	void AllowJoinUnion (GameObject sender)
	{
		Globe.SetLoadingPanelAtive();
		// The clicked button's name is parsed as the character id and stored with the decision in
		// shared data, because the request message carries no argument.
		MainPlayer.mainPlayer.unionCheckCharId = int.Parse(sender.name);
		//100 ---表示允许
		MainPlayer.mainPlayer.allowOrNotJoin = 100;
		Globe.gameCore.SendMessage("AllowOrNotJoinUnionController");
	}
	
	//不允许加入工会
	void NotAllowJoinUnion (GameObject sender)
	{
		Globe.SetLoadingPanelAtive();
		// Does the same as AllowJoinUnion, but records the rejection value instead.
		MainPlayer.mainPlayer.unionCheckCharId = int.Parse(sender.name);
		//101 ----表示不允许
		MainPlayer.mainPlayer.allowOrNotJoin = 101;
		Globe.gameCore.SendMessage("AllowOrNotJoinUnionController");
	}
	
	void CheckJoinUnionSucceed ()
	{
		Globe.SetLoadingPanelInAtive();
		// For either decision, the check item named with the reviewed id is removed and the empty
		// background updated. An approval also adds a member item if none exists for that id.
		if (MainPlayer.mainPlayer.allowOrNotJoin == 100)
		{
			for (int i = 0; i < checkMemberItemList.Count; i++)
			{
				if (checkMemberItemList[i].name == MainPlayer.mainPlayer.unionCheckCharId.ToString())
				{
					Destroy(checkMemberItemList[i]);
					checkMemberItemList.RemoveAt(i);
				}
			}
			if (checkMemberItemList .Count == 0)
			{
				noJoinChenkBg.SetActive(true);
			}
			else
			{
				noJoinChenkBg.SetActive(false);
			}
			if (!unionMemberItem.ContainsKey(MainPlayer.mainPlayer.unionCheckCharId))
			{
				// The new member's data is read from myUnionMemberList, so that dictionary must
				// already hold the approved id. Donation and login days both start at 0.
				GameObject go = (GameObject)Instantiate(mainInstanceMemberObj);
				go.transform.parent = mainMemberItemPanel;
				go.transform.localScale = new Vector3(1f,1f,1f);
				go.transform.localPosition = new Vector3(0f,0f,0f);
				go.transform.localEulerAngles = new Vector3(0f,0f,0f);
				go.GetComponent<InitMyUnionItemView>().InitMyUnionItem(MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionCheckCharId].charSex , 
				                                                       MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionCheckCharId].charJob,
				                                                       MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionCheckCharId].charLevel, 
				                                                       MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionCheckCharId].charName,
				                                                       MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionCheckCharId].union_limit,
				                                                       MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionCheckCharId].vip_level, 
				                                                       0, 
				                                                       0);
				// The prefix 5 takes the place of union_limit in the name, so OpenManagerItem
				// still strips one character to get the id: id 10057 gives "510057".
				go.name = 5 + MainPlayer.mainPlayer.unionCheckCharId.ToString();
				UIEventListener.Get(go).onClick += OpenManagerItem;
				unionMemberItem.Add(MainPlayer.mainPlayer.unionCheckCharId,go);
				mainMemberItemPanel.GetComponent<UIGrid>().repositionNow = true;
			}
			donateUnionMemberCount.text = MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;//公会成员数量
			mainUnionMemberCount.text = MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		}
		else if (MainPlayer.mainPlayer.allowOrNotJoin == 101)
		{
			for (int i = 0; i < checkMemberItemList.Count; i++)
			{
				if (checkMemberItemList[i].name == MainPlayer.mainPlayer.unionCheckCharId.ToString())
				{
					Destroy(checkMemberItemList[i]);
					checkMemberItemList.RemoveAt(i);
				}
			}
			if (checkMemberItemList .Count == 0)
			{
				noJoinChenkBg.SetActive(true);
			}
			else
			{
				noJoinChenkBg.SetActive(false);
			}
		}
		checkPanelGrid.repositionNow = true;
		// When no requests remain, both badges are cleared and isHaveUnionCheck is reset, so
		// ManagerJoinUnionCheckButtonClick opens the empty panel without sending a request.
		if (MainPlayer.mainPlayer.needCheckCharData.Count == 0)
		{
			newJoinCheckSprite.SetActive(false);
			memberNewJoinCheckSprite.SetActive(false);
			MainPlayer.mainPlayer.isHaveUnionCheck = 0;
		}
	}
	
	
	/// <summary>
	/// 打开公会管理界面
	/// </summary>
	void OpenManagerItem(GameObject sender)
	{
		// The text after the first character of the item name is the character id. The popup opens
		// only for other members whose union_limit is greater than the player's unionJob; with job
		// 2, a member at limit 3 opens it and one at limit 2 does not.
		if (int.Parse(sender.name.Substring(1,sender.name.Length - 1)) != MainPlayer.mainPlayer.charID && 
			MainPlayer.mainPlayer.unionJob < MainPlayer.mainPlayer.myUnionMemberList[int.Parse(sender.name.Substring(1,sender.name.Length - 1))].union_limit)
		{
			managerItem.SetActive(true);
			MainPlayer.mainPlayer.unionManagerCharID = int.Parse(sender.name.Substring(1,sender.name.Length - 1));
			CharBaseData data = MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionManagerCharID];
			managerItemHeadView.InitUnionManagerItem(data.charSex,data.charJob , data.charLevel , data.charName , data.union_limit ,  string.Empty);
			managerItemTactical.text = data.tactical.ToString();
			// Popup entry union_limit-1 is selected, so the popup items must be ordered by limit
			// level starting at 1.
			managerItemPopupList.value = managerItemPopupList.items[data.union_limit - 1];
			managerItemContribute.text = data.allUnionDonate.ToString();
		}
	}
	
	/// <summary>
	/// 请求删除公会成员
	/// </summary>
	void DeleteUnionMemberManager (GameObject sender)
	{
		// The target is the unionManagerCharID chosen in OpenManagerItem, and the request carries
		// no argument.
		Globe.LoadingPanel.SetActive(true);
		Globe.gameCore.SendMessage("DeleteUnionMemberManagerController");
	}
	
	/// <summary>
	/// 成功删除公会成员
	/// </summary>
	void DeleteUnionMemberSucceed ()
	{
		Globe.LoadingPanel.SetActive(false);
		// Removes the kicked member's item if there is one, refreshes both member counts from
		// myUnionMemberList and then closes the popup.
		if (unionMemberItem.ContainsKey(MainPlayer.mainPlayer.unionManagerCharID))
		{
			Destroy(unionMemberItem[MainPlayer.mainPlayer.unionManagerCharID]);
			unionMemberItem.Remove(MainPlayer.mainPlayer.unionManagerCharID);
			mainMemberItemPanel.GetComponent<UIGrid>().repositionNow = true;

		}
		donateUnionMemberCount.text = MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;//公会成员数量
		mainUnionMemberCount.text = MainPlayer.mainPlayer.myUnionMemberList.Count + "/" + MainPlayer.mainPlayer.myUnionData.uniom_MaxMember;
		managerItem.SetActive(false);
	}
	
	/// <summary>
	/// 请求退出公会按钮
	/// </summary>
	void QuitUnionButtonClick (GameObject sender)
	{
		Globe.LoadingPanel.SetActive(true);
		Globe.gameCore.SendMessage("QuitUnionController");
	}
	
	void QuitUnionSucceed ()
	{
		Globe.LoadingPanel.SetActive(false);
		Globe.MyUnionPanel.SetActive(false);
	}
	
	void DissolveUnionSucceed ()
	{
		Globe.MyUnionPanel.SetActive(false);
	}

	/// <summary>
	/// 改变下拉表的值
	/// </summary>
	public void OnPopListChange ()
	{
		//权限等级不同请求修改
		if (managerItemPopupList.items.IndexOf(managerItemPopupList.value) + 1 != MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionManagerCharID].union_limit)
		{
			//我是会长
			if (MainPlayer.mainPlayer.unionJob == 1)
			{
				// The popup position plus one is the new limit level. The check above compares it
				// with the member's current union_limit, so an unchanged choice sends nothing. The
				// leader may set any level, and choosing the leader entry switches the connect
				// type to a transfer.
				Globe.SetLoadingPanelAtive();
				if (managerItemPopupList.value == "会长")
				{
					//移交会长修改
					MainPlayer.mainPlayer.httpConnectType = HttpConnectType.changeUnionLimit;
				}
				else
				{
					//只限普通修改
					MainPlayer.mainPlayer.httpConnectType = HttpConnectType.Normal;
				}
				MainPlayer.mainPlayer.changeLimitLevel = managerItemPopupList.items.IndexOf(managerItemPopupList.value) + 1;
				Globe.gameCore.SendMessage("UnionChangeLimitController");
			}
			//我不是会长，我的权限比被修改对象的权限高
			else if (managerItemPopupList.items.IndexOf(managerItemPopupList.value) + 1 > MainPlayer.mainPlayer.unionJob)
			{
				// A non-leader can only set a level numerically above their own job. With job 2,
				// choosing level 3 sends a request, while choosing 1 or 2 does nothing.
				Globe.SetLoadingPanelAtive();
				MainPlayer.mainPlayer.httpConnectType = HttpConnectType.Normal;
				MainPlayer.mainPlayer.changeLimitLevel = managerItemPopupList.items.IndexOf(managerItemPopupList.value) + 1;
				Globe.gameCore.SendMessage("UnionChangeLimitController");
			}
		}
	}
	
	//权限修改成功
	void UnionChangeLimitSucceed ()
	{
		// Redraws the changed member's item and renames it with the new limit, keeping the naming
		// scheme that OpenManagerItem parses.
		Globe.SetLoadingPanelInAtive();
		//修改该成员的itemview
		CharBaseData data = MainPlayer.mainPlayer.myUnionMemberList[MainPlayer.mainPlayer.unionManagerCharID];
		if (unionMemberItem.ContainsKey(data.charId))
		{
			unionMemberItem[data.charId].GetComponent<InitMyUnionItemView>().InitMyUnionItem(data.charSex,
			                                                                                data.charJob,
			                                                                                data.charLevel,
			                                                                                data.charName,
			                                                                                data.union_limit,
			                                                                                data.vip_level,
			                                                                                data.union_donate,
			                                                                                new TimeSpan(DateTime.Now.Ticks - Convert.ToDateTime(data.login_time).Ticks).Days);
			unionMemberItem[data.charId].name = data.union_limit.ToString() + data.charId.ToString();
			mainMemberItemPanel.GetComponent<UIGrid>().repositionNow = true;
		}
		managerItem.SetActive(false);
		// A change to level 1 is a leadership transfer, so the player's own item is also redrawn
		// from unionJob and renamed the same way. Its donation comes from myUnionBuild and its
		// login days are 0.
		if (MainPlayer.mainPlayer.changeLimitLevel == 1)
		{
			managerItem.SetActive(false);
			if (unionMemberItem.ContainsKey(MainPlayer.mainPlayer.charID))
			{
				unionMemberItem[MainPlayer.mainPlayer.charID].GetComponent<InitMyUnionItemView>().InitMyUnionItem(MainPlayer.mainPlayer.charSex,
				                                                                                                  MainPlayer.mainPlayer.charJob,
				                                                                                                  MainPlayer.mainPlayer.charLevle,
				                                                                                                  MainPlayer.mainPlayer.charName,
				                                                                                                  MainPlayer.mainPlayer.unionJob,
				                                                                                                  MainPlayer.mainPlayer.vip_level,
				                                                                                                  MainPlayer.mainPlayer.myUnionBuild,
				                                                                                                  0);
				unionMemberItem[MainPlayer.mainPlayer.charID].name = MainPlayer.mainPlayer.unionJob.ToString() + MainPlayer.mainPlayer.charID.ToString();
				mainMemberItemPanel.GetComponent<UIGrid>().repositionNow = true;
			}
		}
	}
	#endregion
	
	/// <summary>
	/// When this panel is disabled, the main panel gets RightFunctionOpen unless the diggings panel
	/// exists and is active. DontRequireReceiver avoids an error when nothing handles the message.
	/// </summary>
	void OnDisable()
	{
		if(Globe.DiggingsPanel == null)
		{
			Globe.MainPanel.SendMessage("RightFunctionOpen",SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if (Globe.DiggingsPanel == null || !Globe.DiggingsPanel.activeSelf)
			{
				//视图切换处理核心
				Globe.MainPanel.SendMessage("RightFunctionOpen",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	void Update ()
	{
		
	}
	
}
