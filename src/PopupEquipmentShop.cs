/*
 * Shows an equipment shop whose stock is a fixed number of slots, each holding a goods key that a
 * weighted lottery draws and EquipmentDataController saves. SetGoods rebuilds the view every time:
 * it destroys the old icons, reloads the saved keys, turns them into GoodsData, filters them by
 * the selected part type and lays out the icons. RefreshGoods rerolls every slot and then
 * rebuilds. ChangeList does the same for a crystal cost, and OnEnable does it on first run when
 * the stock is empty. SortIcons sets the filter from a string and rebuilds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupEquipmentShop : MonoBehaviour
{
	/// <summary>
	/// Member names must match the strings passed to SortIcons, because Enum.Parse is
	/// case-sensitive. Apart from all, each name also equals the part_type value it filters on.
	/// </summary>
	public enum Type
	{
		all = 0,
		weapon = 1,
		helmet = 2,
		armor = 3,
		amulet = 4,
		ring = 5
	}

	//popup
	public Text popupTitle;

	//icon data
	public Transform listTrf;
	public GameObject goodsIcon;
	public Button listChangeBtn;
	public Text listChangeText;
	public Text listChangeCost;

	/// <summary>
	/// Saved goods key per slot, in slot order; a key of 0 marks a sold slot.
	/// </summary>
	private List<int> keys = new List<int>();
	/// <summary>
	/// One GoodsData per slot in slot order. Its index is the slot number handed to each icon.
	/// </summary>
	private List<GoodsData> data = new List<GoodsData>();
	private List<GameObject> equipmentGoods = new List<GameObject>();
	/// <summary>
	/// Subset of data that passes the current type filter; CreateGoods draws only this subset.
	/// </summary>
	private List<GoodsData> equipmentGoodsList = new List<GoodsData>();
	private Type type;
	private SkillDataController skillDataController;

	void OnEnable()
	{
		//popup text
		popupTitle.text = LoadStringData.instance.LoadStringDataFromXML("title_popup_equipment_shop");
		listChangeText.text = LoadStringData.instance.LoadStringDataFromXML("change_list");

		// Builds the view from the saved stock with no filter before the emptiness check. A reroll
		// below then rebuilds it again.
		SortIcons("all");
		List<int> shopEquipments = SingletonComponent<EquipmentDataController>.Instance.LoadEquipmentShopGoods ();

		// Sums the saved keys of every slot; a total of 0 or less is treated as an empty stock.
		int totalShopEquipmentIndex = 0;
		for (int i = 0; i < ConstantData.equipment_shop_goods_count; i++) {
			totalShopEquipmentIndex += shopEquipments [i];
		}

		//한번도 이 화면에 들어온 적이 없고 상품이 비어있으면
		if (SingletonComponent<DataController> .Instance.RunApplicationCount <= 1 && totalShopEquipmentIndex <= 0) {
			//새롭게 골라주어
			RefreshGoods ();
		}
	}

	void InitializeGoods()
	{
		// Destroy only takes effect at the end of the frame. The lists are cleared now so the
		// rebuild starts from nothing.
		for (int i = 0; i < equipmentGoods.Count; i++) {
			Destroy (equipmentGoods [i]);
		}
		equipmentGoods.Clear ();
		equipmentGoodsList.Clear ();
	}

	/// <summary>
	/// Changes the list button click.
	/// </summary>
	public void ChangeList()
	{
		// Crystals are deducted before the reroll. When the balance is short, a caution bar
		// appears and the stock stays unchanged.
		if (SingletonComponent<DataController> .Instance.crystal >= ConstantData.equipment_shop_change_list_cost) {
			SingletonComponent<DataController> .Instance.crystal -= ConstantData.equipment_shop_change_list_cost;
			RefreshGoods ();
		} else {
			PopupManager.instance.CautionBar ("need_more_crystal");
		}
	}

	/// <summary>
	/// Refreshs the goods.
	/// </summary>
	void RefreshGoods()
	{
		keys.Clear ();

		List<int> appearProbs = new List<int> ();

		// The weights follow the dictionary's enumeration order. LotteryCalc draws over that list.
		foreach (KeyValuePair<int, EquipmentGoodsData> goodsDataPair in LoadEquipmentGoodsData.instance.dicData) {
			appearProbs.Add (goodsDataPair.Value.appear_prob);
		}

		// Each slot is drawn on its own, and its value is saved right away. SetGoodsData later
		// uses that value as a key into dicData.
		for (int i = 0; i < ConstantData.equipment_shop_goods_count; i++) {
			int lotteryValue = LotteryCalculator.LotteryCalc (appearProbs);
			keys.Add (lotteryValue);
			SingletonComponent<EquipmentDataController>.Instance.SaveEquipmentShopGoods (i, lotteryValue);
		}
		// SetGoods reloads keys from the controller, so the view shows what was saved rather than
		// this local list.
		SetGoods ();
	}

	/// <summary>
	/// Sets the goods data.
	/// </summary>
	void SetGoodsData()
	{
		data.Clear ();

		for (int i = 0; i < keys.Count; i++) {
			GoodsData goods = new GoodsData ();
			// Any nonzero key must exist in dicData, or the lookup throws.
			if (keys [i] != 0) {
				goods.isSold = false;
				goods.SetEquipmentGoods (LoadEquipmentGoodsData.instance.dicData [keys [i]]);
			} else {
				goods.isSold = true;
			}
			data.Add (goods);
		}
	}

	/// <summary>
	/// Loads the goods.
	/// </summary>
	void LoadGoods()
	{
		// Replaces the list with the one the controller returns, not a merge.
		keys = SingletonComponent<EquipmentDataController>.Instance.LoadEquipmentShopGoods ();
	}

	/// <summary>
	/// Sets the goods.
	/// </summary>
	void SetGoods()
	{
		InitializeGoods ();
		LoadGoods ();
		SetGoodsData ();

		// A goods entry can be shown only if its reward_name is a key of dicEquipments. The filter
		// then checks that equipment's part_type.
		foreach (GoodsData itemGoods in data) {
			foreach (KeyValuePair<string, EquipmentData> item in LoadEquipmentData.instance.dicEquipments) {
				if (itemGoods.reward_name == item.Key) {
					switch (type) {
					case Type.all:
						equipmentGoodsList.Add (itemGoods);
						break;
					case Type.weapon:
						if (item.Value.part_type == "weapon") {
							equipmentGoodsList.Add (itemGoods);
						}
						break;
					case Type.helmet:
						if (item.Value.part_type == "helmet") {
							equipmentGoodsList.Add (itemGoods);
						}
						break;
					case Type.armor:
						if (item.Value.part_type == "armor") {
							equipmentGoodsList.Add (itemGoods);
						}
						break;
					case Type.amulet:
						if (item.Value.part_type == "amulet") {
							equipmentGoodsList.Add (itemGoods);
						}
						break;
					case Type.ring:
						if (item.Value.part_type == "ring") {
							equipmentGoodsList.Add (itemGoods);
						}
						break;
					}
				}
			}
		}

		CreateGoods ();
	}

	/// <summary>
	/// Creates the goods.
	/// </summary>
	void CreateGoods()
	{
		// Icons go in rows of three, 185 apart starting at x=30, and rows sit 260 apart going
		// down. Example: the fourth unsold item starts row 1, sets the container height to 520 and
		// lands at (30, -260). Sold slots take no position.
		int posX = 0;
		int posY = 0;
		for (int i = 0; i < equipmentGoodsList.Count; i++) {
			if(!equipmentGoodsList [i].isSold) {
				if (posX > 2) {
					posY++;
					posX = 0;
					listTrf.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (listTrf.gameObject.GetComponent<RectTransform>().sizeDelta.x, 260*(posY+1));
				}
				GameObject spawnedIcon = Instantiate (goodsIcon, listTrf);
				spawnedIcon.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (30 + 185 * posX, -260 * posY);
				// IndexOf passes the item's position in data, which is its slot number.
				spawnedIcon.GetComponent<EquipmentGoodsIcon> ().SetIcon (equipmentGoodsList [i], data.IndexOf (equipmentGoodsList [i]));
				equipmentGoods.Add (spawnedIcon);
				posX++;
			}
		}
	}

	/// <summary>
	/// Sorts the icons.
	/// </summary>
	/// <param name="type">type.</param>
	public void SortIcons(string type)
	{
		// Enum.Parse throws for a string that is not a Type member name.
		this.type = (Type)System.Enum.Parse (typeof(Type), type);
		SetGoods ();
	}

	void OnDisable()
	{
	}
}
