/*
 * Fills one union battle record row: any type but "0" shows 防守, and any result but 1 shows 败.
 */
using UnityEngine;

public class InitUnionRecordItemView : MonoBehaviour
{
	public UILabel typeLabel;
	public UILabel unionLabel;
	public UILabel resultLabel;
	public UILabel goldLabel;

	//type: "0"进攻 "1"防守
	public void Init(string type, string unionName, int result, int gold)
	{
		typeLabel.text = type == "0" ? "进攻" : "防守";
		unionLabel.text = unionName;
		resultLabel.text = result == 1 ? "胜" : "败";
		goldLabel.text = gold.ToString();
	}
}
