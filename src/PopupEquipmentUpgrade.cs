/*
 * Shows the cost and success chance of an equipment upgrade, and carries out the upgrade on
 * confirm. SetPopup fills in the texts and shows the magicite and gold rows only when that cost is
 * positive. It then rebinds both buttons. On confirm, UpgradeThisEquipment checks gold and
 * magicite, deducts both costs, rolls and runs SuccessUpgrade or FailUpgrade. Each of those opens
 * a confirm popup whose callback pops back-key entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupEquipmentUpgrade : MonoBehaviour {
	public Text popupName;
	public Text popupDesc;
	public Text probabilityText;
	public Image property1IconImg;
	public Text property1ValueText;
	public Image property2IconImg;
	public Text property2ValueText;
	public Button confirmBtn;
	public Text confirmBtnText;
	public Button cancelBtn;
	public Text cancelBtnText;

	public void SetPopup(LoadEquipmentUpgradeData.EquipmentUpgradeData data, Equipment equipmentData)
	{
		popupName.text = LoadStringData.instance.LoadStringDataFromXML ("upgrade");
		popupDesc.text = LoadStringData.instance.LoadStringDataFromXML ("equipment_upgrade_desc");
		// prob is shown as a percentage and is the same number the roll is compared against.
		probabilityText.text = LoadStringData.instance.LoadStringDataFromXML ("equipment_upgrade_probability") + " " + data.prob.ToString() + "%";
		confirmBtnText.text = LoadStringData.instance.LoadStringDataFromXML ("upgrade");
		cancelBtnText.text = LoadStringData.instance.LoadStringDataFromXML ("cancel");

		if (data.need_magicite > 0) {
			property1IconImg.enabled = true;
			property1ValueText.enabled = true;
			property1IconImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Property/" + "magicite");
			property1ValueText.text = data.need_magicite.ToString ();
		} else {
			property1IconImg.enabled = false;
			property1ValueText.enabled = false;
		}

		if (data.need_gold > 0) {
			property2IconImg.enabled = true;
			property2ValueText.enabled = true;
			property2IconImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Property/" + "gold");
			property2ValueText.text = data.need_gold.ToString ();
		}
		else {
			property2IconImg.enabled = false;
			property2ValueText.enabled = false;
		}

		// Listeners are cleared first so reopening the popup does not stack handlers. The lambda
		// captures this call's data and equipment.
		confirmBtn.onClick.RemoveAllListeners ();
		confirmBtn.onClick.AddListener (() => {
			StartCoroutine(UpgradeThisEquipment(data, equipmentData));
		});

		cancelBtn.onClick.RemoveAllListeners ();
		cancelBtn.onClick.AddListener (() => {
			ClickCancelButton();
		});
	}

	void ClickCancelButton()
	{
		BackKeyManager.instance.UseBackKey ();
	}

	/// <summary>
	/// Upgrade this equipment.
	/// </summary>
	IEnumerator UpgradeThisEquipment(LoadEquipmentUpgradeData.EquipmentUpgradeData data, Equipment equipmentData)
	{
		// A gold shortage is reported first. The magicite message appears only when gold is
		// enough, and nothing is spent in any shortage case.
		if (SingletonComponent<DataController>.Instance.gold < data.need_gold && SingletonComponent<DataController>.Instance.magicite >= data.need_magicite) {
			//소모 할 수 있는 자원이 부족 할 때
			PopupManager.instance.CautionBar ("need_more_gold");
		} else if (SingletonComponent<DataController>.Instance.gold < data.need_gold && SingletonComponent<DataController>.Instance.magicite < data.need_magicite) {
			PopupManager.instance.CautionBar ("need_more_gold");
		} else if (SingletonComponent<DataController>.Instance.gold >= data.need_gold && SingletonComponent<DataController>.Instance.magicite < data.need_magicite) {
			PopupManager.instance.CautionBar ("need_more_magicite");
		} else if (SingletonComponent<DataController>.Instance.gold >= data.need_gold && SingletonComponent<DataController>.Instance.magicite >= data.need_magicite) {
			//소모 할 수 있는 자원이 충분 할 때
			SingletonComponent<DataController>.Instance.gold -= data.need_gold;
			SingletonComponent<DataController>.Instance.magicite -= data.need_magicite;

			// Both arguments are ints, so the roll is a whole number from 0 to 99. With prob 30,
			// rolls 0–29 succeed, which is 30 in 100. The costs are already spent whether the roll
			// succeeds or fails.
			float lottery = Random.Range(0, 100);
			//확률 내일때는
			if (lottery < data.prob) {
				yield return StartCoroutine(SuccessUpgrade (equipmentData));
			} else {
				yield return StartCoroutine(FailUpgrade (equipmentData));
			}
		}
	}

	IEnumerator SuccessUpgrade(Equipment data)
	{
		// After the upgrade, the possessed list, the participating hero's equipment and the hero
		// stats are refreshed so the tab shows the new values.
		EquipmentController.instance.EquipmentUpgrade (data);

		//관련된 작업 수행
		EquipmentTapManager.instance.SetPossessEquipments ();
		EquipmentTapManager.instance.SetCurrentParticipateHeroEquipments ();
		EquipmentTapManager.instance.SetHeroStatusValue ();
		PopupManager.instance.OpenPopupConfirmNoBackPanel("str_title_equipment_upgrade_success", "str_desc_equipment_upgrade_success", () => {
			// Success pops two back-key entries, while failure pops one.
			BackKeyManager.instance.UseBackKey ();
			BackKeyManager.instance.UseBackKey ();
		});
		yield return null;
	}

	IEnumerator FailUpgrade(Equipment data)
	{
		PopupManager.instance.OpenPopupConfirmNoBackPanel("str_title_equipment_upgrade_fail", "str_desc_equipment_upgrade_fail", () => {
			BackKeyManager.instance.UseBackKey ();
		});
		yield return null;
	}
}
