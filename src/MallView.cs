/*
 * Runs a mall screen under the UI camera. On opening, it shows the player's VIP level, how much
 * more spending reaches the next level, and an animated progress slider, and it builds one
 * clickable item per mall config entry. Clicking an item reads the item's config key back from its
 * object name and starts an SDK payment for it. The privilege button opens a shared VIP
 * description panel, and disabling the screen messages the main panel.
 */
using System.Collections;
using UnityEngine;
using _BaseData;

public class MallView : MonoBehaviour {
	public UIButton privilegeButton;
	public Transform mallItemPanel;
	public UIGrid grid;
	public UILabel currentVipLvLabel;
	public UILabel nextVipLvLabel;
	public UISlider slider;
	public UILabel needRMBLabel;
	private float sliderValueTemp;
	private string order_id;
	
	public GameObject instanceObj;
	private MallConf buyMallItem;
	
	void Awake()
	{
		// Reparenting keeps the world transform, so the local position, scale and rotation are
		// reset to sit at the camera's origin with unit scale.
		this.gameObject.transform.parent = Globe.UICamera.transform;
		this.gameObject.transform.localPosition = Vector3.zero;
		this.gameObject.transform.localScale = new Vector3(1, 1, 1);
		this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
	}
	// Use this for initialization
	void Start () {
		UIEventListener.Get(privilegeButton.gameObject).onClick += PrivilegeButtonClick;
	}
	
	void MallOpen ()
	{

		Globe.SetLoadingPanelInAtive();
		// 检查是否是9级VIP
		if (MainPlayer.mainPlayer.vip_level == 9) {
			// 设置当前vip等级
			currentVipLvLabel.text = "VIP " + MainPlayer.mainPlayer.vip_level;
			
			// 设置下一vip等级
			nextVipLvLabel.text = string.Empty;
			
			// Level 9 is handled as having no next level, so the VIP config is never indexed at
			// level 10 here.
			needRMBLabel.text = string.Empty;
			
			// slider显示为满值
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1, "onUpdate", "UpdateValueDisplay"));
			
		}	else {
			
			// 设置当前vip等级
			currentVipLvLabel.text = "VIP " + MainPlayer.mainPlayer.vip_level;
			
			// 看下还需充值多少钱才能成为下个等级vip
			int needRMB = BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level + 1].need_rmb - MainPlayer.mainPlayer.cost_rmb;
			// If spending already meets the next threshold, the label shows 1 rather than zero or
			// a negative amount: need 100 with 120 spent gives -20, shown as 1.
			if (needRMB <= 0) {
				needRMBLabel.text = "再充值  [8dffff]" + "1" + "元[-]  即可成为";
			}	else {
				needRMBLabel.text = "再充值  [8dffff]" + needRMB + "元[-]  即可成为";
				
			}
			
			
			// 设置下一vip等级
			nextVipLvLabel.text = "VIP " + (MainPlayer.mainPlayer.vip_level + 1);
			// The next-level label sits 13 units right of the amount label's right edge, so it
			// moves as the amount text grows.
			nextVipLvLabel.transform.localPosition = new Vector3(needRMBLabel.transform.localPosition.x + needRMBLabel.width + 13, nextVipLvLabel.transform.localPosition.y, 0);
			
			// slider显示动画
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", (float)MainPlayer.mainPlayer.cost_rmb / BaseData.dict_vipPrivilegeConfig[MainPlayer.mainPlayer.vip_level + 1].need_rmb, "time", 1, "onUpdate", "UpdateValueDisplay"));
		}
		
		// Items are built only while the panel is empty, so reopening the mall adds no duplicates.
		if (mallItemPanel.childCount == 0) {
			
			foreach (var item in BaseData.dict_MallConfig) {
				
				GameObject itemObj = (GameObject)Instantiate (instanceObj);
				itemObj.transform.parent = mallItemPanel;
				itemObj.transform.localEulerAngles = new Vector3(0, 0, 0);
				itemObj.transform.localPosition = new Vector3(0, 0, 0);
				itemObj.transform.localScale = new Vector3(1, 1, 1);
				
				
				itemObj.GetComponent<InitMallItemView> ().InitView (item.Value);
				// The name is a one-character prefix plus the config key: isrecommend 0 with key
				// 12 gives "112".
				if (item.Value.isrecommend == 1) {
					itemObj.name = "0" + item.Key.ToString();
				}	else {
					itemObj.name = (1 - item.Value.isrecommend) + item.Key.ToString();
				}
				
				UIEventListener.Get (itemObj).onClick += BuyMallGoods;
				
				grid.repositionNow = true;
			}
			
		}
		
	}
	
	private void BuyMallGoods (GameObject sender)
	{
		
		// Dropping the first character recovers the key, so "112" maps back to 12.
		buyMallItem = BaseData.dict_MallConfig [int.Parse (sender.name.Substring(1,sender.name.Length - 1))];
		
		payForProduct(int.Parse (sender.name.Substring(1,sender.name.Length - 1)));
		
		order_id = System.Guid.NewGuid().ToString().Replace("-",string.Empty).ToUpper();
		
	}
	
	private void payForProduct(int _productId) {
		MallConf item = BaseData.dict_MallConfig[_productId];
		// The server number comes from the "servernum" preference and is joined to the mall id
		// with "#".
		UCGameSdk.pay(true, item.need_rmb, 0, MainPlayer.mainPlayer.charID.ToString(), MainPlayer.mainPlayer.charName, MainPlayer.mainPlayer.charLevle.ToString(), item.mall_id + "#" + BaseData.dict_ServerListDate[int.Parse (PlayerPrefs.GetString ("servernum", string.Empty))].serverRealNum.ToString(), 
		               string.Empty);
	}
	
	private void UpdateValueDisplay (float newScore)
	{
		// iTween calls this by name on each update of the value tween.
		slider.value = newScore;
	}
	
	// 显示VIP福利界面
	private void PrivilegeButtonClick (GameObject sender)
	{
		this.gameObject.SendMessage("VipDesPanelOpenSucceed");
	}
	
	private IEnumerator VipDesPanelOpenSucceed ()
	{
		
		if (Globe.VipDesPanel == null) {
			// The panel is created from Resources once and cached in Globe; later opens reactivate
			// it.
			yield return Globe.VipDesPanel = (GameObject)Instantiate (Resources.Load ("Prefab/VipDesPanel"));
		} else {
			Globe.VipDesPanel.SetActive (true);
		}
		
		Globe.VipDesPanel.SendMessage ("VipDesPanelOpen");
	}
	
	void OnDisable ()
	{	
		// DontRequireReceiver avoids an error when the main panel has no such handler.
		Globe.MainPanel.SendMessage("RightFunctionOpen", SendMessageOptions.DontRequireReceiver);
	}
	
}
