/*
 * One item view serves every union list row; member, manager, join-check, activity and result rows
 * each fill only the labels they use. Head rows share InitHead, which builds the sprite name from
 * sex and job and turns limit 1 to 4 into a title. Activity rows look up
 * dict_UnionActivityTimeConfig for the start hour and type name. Several methods rename their
 * button to an id and return it, so the caller can tell from the button's name which row was
 * pressed.
 */
using System;
using UnityEngine;
using _BaseData;

/// <summary>
/// 公会界面的各种item：成员、管理头像、审核、活动、动态
/// </summary>
public class InitMyUnionItemView : MonoBehaviour
{
	//成员
	public UISprite headSprite;
	public UILabel levelLabel;
	public UILabel nameLabel;
	public UILabel rankLabel;
	public UILabel vipLabel;
	public UILabel donateLabel;
	public UILabel dayLabel;
	public UILabel lastLabel;
	//审核
	public UIButton allowButton;
	public UIButton notAllowButton;
	//活动和动态
	public UILabel hourLabel;
	public UILabel timeLabel;
	public UIButton button;

	public void InitMyUnionItem(int sex, int job, int level, string name, int limit, int vip, int donate, int days)
	{
		InitHead(sex, job, level, name, limit);
		vipLabel.text = "VIP" + vip;
		donateLabel.text = donate.ToString();
		// 3 days gives "3天前".
		dayLabel.text = days + "天前";
	}

	public void InitUnionManagerItem(int sex, int job, int level, string name, int limit, string last)
	{
		InitHead(sex, job, level, name, limit);
		lastLabel.text = last;
	}

	//两个按钮都以申请人的id命名
	public UIButton[] InitCheckItem(int charId, int sex, int job, int level, string name)
	{
		// Limit 0 falls to the default, so the rank label is blank for applicants.
		InitHead(sex, job, level, name, 0);
		allowButton.name = charId.ToString();
		notAllowButton.name = charId.ToString();
		return new UIButton[] { allowButton, notAllowButton };
	}

	public void InitActivityManagerItem(int activityId)
	{
		InitActivity(activityId);
	}

	public UIButton InitUnionActivityItem(int activityId)
	{
		InitActivity(activityId);
		return button;
	}

	public void InitCountDownLabel(int activityId)
	{
		InitActivity(activityId);
	}

	//结果按钮以活动id命名
	public UIButton InitUnionActivityResultItem(int activityId, int isWin)
	{
		nameLabel.text = ActivityName(activityId);
		timeLabel.text = isWin == 1 ? "胜利" : "失败";
		button.name = activityId.ToString();
		return button;
	}

	//反击按钮以进攻者的id命名
	public UIButton InitUnionDiggingDefenderItem(DefendLogInfo info)
	{
		nameLabel.text = info.attack_name;
		timeLabel.text = "掠夺了矿区";
		button.name = info.attack_char.ToString();
		return button;
	}

	void InitHead(int sex, int job, int level, string name, int limit)
	{
		// Sex 1 and job 2 give "head_1_2".
		headSprite.spriteName = "head_" + sex + "_" + job;
		levelLabel.text = "Lv." + level;
		nameLabel.text = name;
		switch (limit)
		{
		case 1:
			rankLabel.text = "会长";
			break;
		case 2:
			rankLabel.text = "元老";
			break;
		case 3:
			rankLabel.text = "精英";
			break;
		case 4:
			rankLabel.text = "成员";
			break;
		default:
			rankLabel.text = string.Empty;
			break;
		}
	}

	//活动名、开始时间和剩余时间
	void InitActivity(int activityId)
	{
		// An activity id missing from the table throws KeyNotFoundException.
		int hour = BaseData.dict_UnionActivityTimeConfig[activityId].startHour;
		// Counts down to the start hour today, e.g. start 20 at 18:30 gives 01:30:00. Once that
		// hour has passed it shows 00:00:00.
		TimeSpan left = DateTime.Today.AddHours(hour) - DateTime.Now;
		nameLabel.text = ActivityName(activityId);
		hourLabel.text = hour + ":00";
		timeLabel.text = left > TimeSpan.Zero ? left.ToString(@"hh\:mm\:ss") : "00:00:00";
	}

	string ActivityName(int activityId)
	{
		// Any type other than 1000, 2000 or 3000 gives an empty name.
		switch (BaseData.dict_UnionActivityTimeConfig[activityId].activityType)
		{
		case 1000:
			return "远征";
		case 2000:
			return "前线";
		case 3000:
			return "会战";
		default:
			return string.Empty;
		}
	}
}
