/*
 * Fills the lottery popup's four fixed shop bars each time it is enabled: three bars paid by
 * watching an ad and one crystal lottery. Each Set method builds a new GoodsData with a localized
 * name and description, an icon and a reward name. It hands that data to the GoodsBar at a fixed
 * index, so goodsBars needs at least four elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupLotteryShop : MonoBehaviour
{
	public Text popupTitle;
	public GoodsBar[] goodsBars;

	void OnEnable()
	{
		popupTitle.text = LoadStringData.instance.LoadStringDataFromXML("title_popup_lottery");
		SetAdGoods1 ();
		SetAdGoods2 ();
		SetAdGoods3 ();
		SetCrystalGoods ();
	}

	void SetAdGoods1()
	{
		GoodsData data = new GoodsData();
		data.str_name = LoadStringData.instance.LoadStringDataFromXML ("str_name_ad_goods1");
		data.str_desc = LoadStringData.instance.LoadStringDataFromXML ("str_desc_ad_goods1");
		data.icon_resource = "ad_goods1";
		data.cost_type = GoodsData.CostType.ad;
		data.cost = 0;
		data.reward_name = "ad_goods1";
		// Only the first two goods set chestType; the other two keep the default value.
		data.chestType = Chest.Type.gold;
		goodsBars [0].GetComponent<GoodsBar> ().SetBar (data);
	}

	void SetAdGoods2()
	{
		GoodsData data = new GoodsData();
		data.str_name = LoadStringData.instance.LoadStringDataFromXML ("str_name_ad_goods2");
		data.str_desc = LoadStringData.instance.LoadStringDataFromXML ("str_desc_ad_goods2");
		data.icon_resource = "ad_goods2";
		data.cost_type = GoodsData.CostType.ad;
		data.cost = 0;
		// The reward name differs from the icon name here, unlike the other three goods.
		data.reward_name = "common_rare_equipment";
		data.chestType = Chest.Type.iron;
		goodsBars [1].GetComponent<GoodsBar> ().SetBar (data);
	}

	void SetAdGoods3()
	{
		GoodsData data = new GoodsData();
		data.str_name = LoadStringData.instance.LoadStringDataFromXML ("str_name_speed_up_goods");
		data.str_desc = LoadStringData.instance.LoadStringDataFromXML ("str_desc_speed_up_goods");
		data.icon_resource = "speed_up_goods";
		data.cost_type = GoodsData.CostType.ad;
		data.cost = 0;
		data.reward_name = "speed_up_goods";
		goodsBars [2].GetComponent<GoodsBar> ().SetBar (data);
	}

	void SetCrystalGoods()
	{
		GoodsData data = new GoodsData();
		data.str_name = LoadStringData.instance.LoadStringDataFromXML ("str_name_crystal_lottery_goods");
		data.str_desc = LoadStringData.instance.LoadStringDataFromXML ("str_desc_crystal_lottery_goods");
		data.icon_resource = "crystal_equipment_lottery";
		data.cost_type = GoodsData.CostType.crystal;
		// The crystal price is fixed at 200 here.
		data.cost = 200;
		data.reward_name = "crystal_equipment_lottery";
		goodsBars [3].GetComponent<GoodsBar> ().SetBar (data);
	}
}
