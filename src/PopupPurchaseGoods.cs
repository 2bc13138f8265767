/*
 * The buy dialog of the skill and equipment shops, opened by PopupManager.OpenPopupPurchaseGoods
 * after the shop icon has checked that the price can be paid. It shows the goods' icon and name
 * and its price in its currency. Confirm pays the price again through DataController (a shortfall
 * shows the need_more_<currency> caution and leaves the dialog open), gives the goods and closes
 * the dialog; cancel only closes it. Both close through BackKeyManager.UseBackKey, which also
 * removes the back panel PopupManager put under it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPurchaseGoods : MonoBehaviour
{
	public Image iconImg;
	public Image iconBg;
	public Image slotImg;
	public Text goodsName;

	public Image propertyIconImg;
	public Text priceText;

	public Button confirmBtn;
	public Text confirmBtnText;
	public Button cancelBtn;
	public Text cancelBtnText;

	/// <summary>
	/// From the skill shop: a skill goods is unlocked, an equipment goods is made.
	/// </summary>
	public void OpenPopup (GoodsData data)
	{
		SetPopup (data);

		confirmBtn.onClick.RemoveAllListeners ();
		confirmBtn.onClick.AddListener (() => {
			PurchaseGoods (data);
		});
	}

	/// <summary>
	/// From the equipment shop: equipmentNo is the icon's shop slot, saved as sold after the
	/// purchase, and iconObj is the shop icon, which is then locked.
	/// </summary>
	public void OpenPopup (GoodsData data, int equipmentNo, GameObject iconObj)
	{
		SetPopup (data);

		confirmBtn.onClick.RemoveAllListeners ();
		confirmBtn.onClick.AddListener (() => {
			PurchaseEquipmentGoods (data, equipmentNo, iconObj);
		});
	}

	void SetPopup (GoodsData data)
	{
		if (data.type == GoodsData.Type.skill) {
			LoadSkillData.SkillData skillData = LoadSkillData.instance.dicSkills [data.reward_name];
			iconImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Skill/" + skillData.iconResource);
			iconBg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Skill/Slot/Bg/" + skillData.condition);
			slotImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Skill/Slot/" + skillData.condition);
			goodsName.text = LoadStringData.instance.LoadStringDataFromXML (skillData.str_name);
		} else if (data.type == GoodsData.Type.equipment) {
			EquipmentData equipmentData = LoadEquipmentData.instance.dicEquipments [data.reward_name];
			iconImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Equipment/" + equipmentData.icon_resource);
			iconBg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Equipment/Slot/Bg/" + equipmentData.tier);
			slotImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Equipment/Slot/" + equipmentData.tier);
			goodsName.text = LoadStringData.instance.LoadStringDataFromXML (equipmentData.str_name);
		}

		propertyIconImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Property/" + data.cost_type.ToString ());
		priceText.text = data.cost.ToString ();

		confirmBtnText.text = LoadStringData.instance.LoadStringDataFromXML ("confirm");
		cancelBtnText.text = LoadStringData.instance.LoadStringDataFromXML ("cancel");

		cancelBtn.onClick.RemoveAllListeners ();
		cancelBtn.onClick.AddListener (() => {
			BackKeyManager.instance.UseBackKey ();
		});
	}

	void PurchaseGoods (GoodsData data)
	{
		if (PayCost (data)) {
			GiveGoods (data);
			BackKeyManager.instance.UseBackKey ();
		}
	}

	void PurchaseEquipmentGoods (GoodsData data, int equipmentNo, GameObject iconObj)
	{
		if (PayCost (data)) {
			GiveGoods (data);

			// Key 0 marks the shop slot as sold, so the shop leaves it out from now on.
			SingletonComponent<EquipmentDataController>.Instance.SaveEquipmentShopGoods (equipmentNo, 0);

			// The icon stays in the open shop list, locked like a bought magicite goods.
			EquipmentGoodsIcon icon = iconObj.GetComponent<EquipmentGoodsIcon> ();
			icon.lockedImg.gameObject.SetActive (true);
			icon.purchaseBtn.enabled = false;

			BackKeyManager.instance.UseBackKey ();
		}
	}

	/// <summary>
	/// Takes the price from the goods' currency and returns true, or shows the caution and returns
	/// false when there is not enough of it.
	/// </summary>
	bool PayCost (GoodsData data)
	{
		switch (data.cost_type) {
		case GoodsData.CostType.gold:
			if (SingletonComponent<DataController>.Instance.gold >= data.cost) {
				SingletonComponent<DataController>.Instance.gold -= data.cost;
				return true;
			}
			PopupManager.instance.CautionBar ("need_more_gold");
			break;
		case GoodsData.CostType.crystal:
			if (SingletonComponent<DataController>.Instance.crystal >= data.cost) {
				SingletonComponent<DataController>.Instance.crystal -= data.cost;
				return true;
			}
			PopupManager.instance.CautionBar ("need_more_crystal");
			break;
		case GoodsData.CostType.magicite:
			if (SingletonComponent<DataController>.Instance.magicite >= data.cost) {
				SingletonComponent<DataController>.Instance.magicite -= data.cost;
				return true;
			}
			PopupManager.instance.CautionBar ("need_more_magicite");
			break;
		}
		return false;
	}

	void GiveGoods (GoodsData data)
	{
		if (data.type == GoodsData.Type.skill) {
			SingletonComponent<SkillDataController>.Instance.SaveSkillUnlockInfo (data.reward_name);
		} else if (data.type == GoodsData.Type.equipment) {
			Equipment equipment = new Equipment ();
			equipment.MakeEquipment (LoadEquipmentData.instance.dicEquipments [data.reward_name]);
		}
	}
}
