/*
 * Fills one union skill row. A maxLevel of exactly 10 ignores lvConf and shows the maximum; any
 * other value shows lvConf's level and needed exp. The level-up button is renamed to the skill id
 * and returned.
 */
using UnityEngine;
using _BaseData;

public class InitUnionSkillPetView : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel expLabel;
	public UIButton levelUpButton;

	//maxLevel为10时已满级；升级按钮以技能id命名
	public UIButton InitSkillPet(UnionBuildLvConf lvConf, UnionSkillConf skillConf, int maxLevel)
	{
		nameLabel.text = skillConf.skill_name;
		if (maxLevel == 10)
		{
			levelLabel.text = "Lv.10";
			expLabel.text = "已满级";
		}
		else
		{
			levelLabel.text = "Lv." + lvConf.buildLv;
			expLabel.text = lvConf.buildNeedExp.ToString();
		}
		levelUpButton.name = skillConf.skill_id.ToString();
		return levelUpButton;
	}
}
