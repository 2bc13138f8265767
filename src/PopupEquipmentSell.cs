/*
 * Shows a sell confirmation for one equipment item with its crystal and gold prices, and wires the
 * confirm button to sell it. Rare and legend tiers first open a warning popup; other tiers sell at
 * once. Selling credits DataController with both prices, tells EquipmentController to sell the
 * item, then refreshes the equipment lists and hero stats before stepping back through
 * BackKeyManager.
 */
using UnityEngine;
using UnityEngine.UI;

using LitJson;


public class PopupEquipmentSell : MonoBehaviour
{

	public Text popupName;
	public Text popupDesc;
	public Text sellPriceTitle;
	public Image property1IconImg;
	public Text property1ValueText;
	public Image property2IconImg;
	public Text property2ValueText;
	
	public Button confirmBtn;
	public Text confirmBtnText;
	public Button cancelBtn;
	public Text cancelBtnText;
	
	private static UnityEngine.Events.UnityAction ua;
	
	
	/// <summary>
	/// data supplies the prices and tier, while equipmentData is the item handed to
	/// EquipmentController when sold. A price of zero or less hides its icon and number.
	/// </summary>
	public void SetPopup (LoadEquipmentUpgradeData.EquipmentUpgradeData data, Equipment equipmentData)
	{
		popupName.text = LoadStringData.instance.LoadStringDataFromXML ("sell");
		popupDesc.text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_equipment_sell");

		sellPriceTitle.text = LoadStringData.instance.LoadStringDataFromXML ("sell_price");
		if (data.sell_price_crystal > 0) {
			property1IconImg.enabled = true;
			property1ValueText.enabled = true;
			property1IconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Property/crystal");
			property1ValueText.text = data.sell_price_crystal.ToString();
		} else {
			property1IconImg.enabled = false;
			property1ValueText.enabled = false;
		}
		
		if (data.sell_price_gold > 0) {
			property2IconImg.enabled = true;
			property2ValueText.enabled = true;
			property2IconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Property/gold");
			property2ValueText.text = data.sell_price_gold.ToString();
		} else {
			property2IconImg.enabled = false;
			property2ValueText.enabled = false;
		}
		
		confirmBtnText.text = LoadStringData.instance.LoadStringDataFromXML ("sell");
		cancelBtnText.text = LoadStringData.instance.LoadStringDataFromXML ("cancel");

		// The popup object is reused, so old listeners are cleared first. Otherwise one click
		// would also fire handlers bound to earlier items.
		confirmBtn.onClick.RemoveAllListeners ();

		// Tier is matched by exact string; only "rare" and "legend" go through the extra warning.
		if (data.tier == "rare" || data.tier == "legend") {
			confirmBtn.onClick.AddListener (() => {
				SellEquipmentTierMoreRare (data, equipmentData);
			});			
		} else {
			confirmBtn.onClick.AddListener (() => {
				SellEquipment (data, equipmentData);
			});			
		}

		cancelBtn.onClick.RemoveAllListeners();
		cancelBtn.onClick.AddListener(() => {
			BackKeyManager.instance.UseBackKey();
		});
	}


	/// <summary>
	/// Credits both prices, even when one of them is zero, then sells and refreshes. The refresh
	/// calls come after EquipmentSell so they see the post-sale state. The two UseBackKey calls
	/// take two back steps.
	/// </summary>
	void SellEquipment (LoadEquipmentUpgradeData.EquipmentUpgradeData data, Equipment equipmentData)
	{	
		DataController.Instance.gold += data.sell_price_gold;
		DataController.Instance.crystal += data.sell_price_crystal;

		EquipmentController.instance.EquipmentSell (equipmentData);
		EquipmentController.instance.SetPossessEquipments ();
		EquipmentTapManager.instance.SetCurrentParticipateHeroEquipments ();
		EquipmentTapManager.instance.SetPossessEquipments ();
		EquipmentTapManager.instance.SetHeroStatusValue ();
		
		BackKeyManager.instance.UseBackKey ();
		BackKeyManager.instance.UseBackKey ();
	}
	
	/// <summary>
	/// Opens a warning with a callback. SellEquipment runs only from that callback, using the same
	/// data and item captured here.
	/// </summary>
	private void SellEquipmentTierMoreRare(LoadEquipmentUpgradeData.EquipmentUpgradeData data, Equipment equipmentData) {
		PopupManager.instance.OpenPopupConfirmAndCancel ("warning", "str_desc_sell_equipment_tier_more_rare", () => {
			SellEquipment(data, equipmentData);
		});
	}

}
