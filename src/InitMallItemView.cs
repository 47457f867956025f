/*
 * Shows a mall item's name and its price as need_rmb followed by 元, e.g. 6 gives "6元".
 */
using UnityEngine;
using _BaseData;

public class InitMallItemView : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel priceLabel;

	public void InitView(MallConf conf)
	{
		nameLabel.text = conf.mall_name;
		priceLabel.text = conf.need_rmb + "元";
	}
}
