/*
 * Shows the rule text stored under ruleId; an unknown id throws KeyNotFoundException.
 */
using UnityEngine;
using _BaseData;

public class InitRulePanel : MonoBehaviour
{
	public UILabel ruleLabel;

	public void InitRule(int ruleId)
	{
		ruleLabel.text = BaseData.dict_RuleConfig[ruleId].rule_text;
	}
}
