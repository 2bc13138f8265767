/*
 * Lists shop goods for skills that are still locked, with a filter by skill condition. SetGoods
 * rebuilds the whole list: it destroys the old icons and wraps each LoadSkillGoodsData entry in
 * GoodsData. It keeps the entries whose reward_name matches a locked skill's id and whose
 * condition fits the filter, then lays out the icons. While the popup is enabled, SetGoods also
 * runs on SkillDataController.SkillAdded, so a newly unlocked skill drops out of the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupSkillShop : MonoBehaviour
{
	/// <summary>
	/// Names must match the strings given to SortIcons, and apart from all, also match the skill
	/// condition values.
	/// </summary>
	public enum Type
	{
		all = 0,
		passive = 1,
		time = 2,
		attackCount = 3,
		attackedCount = 4
	}

	//popup
	public Text popupTitle;

	//icon data
	public Transform skillListTrf;
	public GameObject skillGoodsIcon;

    private List<GameObject> skillGoods = new List<GameObject> ();
    private List<GoodsData> skillGoodsList = new List<GoodsData>();
    private Type type;
	private SkillDataController skillDataController;

	void OnEnable()
	{
		//popup text
		popupTitle.text = LoadStringData.instance.LoadStringDataFromXML("title_popup_skill_shop");

		SortIcons("all");

		// Subscribed after the first build. The matching removal in OnDisable stops a hidden popup
		// from being rebuilt.
		SingletonComponent<SkillDataController>.Instance.SkillAdded += SetGoods;
	}

	void InitializeGoods()
	{
		for (int i = 0; i < skillGoods.Count; i++) {
			Destroy (skillGoods [i]);
		}
		skillGoods.Clear ();
		skillGoodsList.Clear ();
	}

	/// <summary>
	/// Sets the goods.
	/// </summary>
	void SetGoods()
	{
		InitializeGoods ();
		//상품 SetGoods
		List<GoodsData> data = new List<GoodsData> ();

		foreach (KeyValuePair<int, SkillGoodsData> goodsDataPair in LoadSkillGoodsData.instance.dicData) {
            GoodsData goodsData = new GoodsData();
            goodsData.SetSkillGoods(goodsDataPair.Value);
            data.Add(goodsData);
		}

		foreach (GoodsData itemGoods in data) {
			foreach (KeyValuePair<string, LoadSkillData.SkillData> item in LoadSkillData.instance.dicSkills) {
                // A goods entry matches on the skill's id field, not the dictionary key, and is
                // dropped once that skill is unlocked.
                if (itemGoods.reward_name == item.Value.id && 
                    !SingletonComponent<SkillDataController> .Instance.LoadSkillUnlockInfo(itemGoods.reward_name)) {
					switch (type) {
					case Type.all:
						skillGoodsList.Add (itemGoods);
						break;
					case Type.passive:
						if (item.Value.condition == "passive") {
							skillGoodsList.Add (itemGoods);
						}
						break;
					case Type.time:
						if (item.Value.condition == "time") {
							skillGoodsList.Add (itemGoods);
						}
						break;
					case Type.attackCount:
						if (item.Value.condition == "attackCount") {
							skillGoodsList.Add (itemGoods);
						}
						break;
					case Type.attackedCount:
						if (item.Value.condition == "attackedCount") {
							skillGoodsList.Add (itemGoods);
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
		int posX = 0;
		int posY = 0;
		// The height is reset to one row first so it can shrink after filtering. It then grows by
		// 260 per row, so seven items make three rows and a height of 780.
		skillListTrf.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (skillListTrf.gameObject.GetComponent<RectTransform>().sizeDelta.x, 260);
		for (int i = 0; i < skillGoodsList.Count; i++) {
			if (posX > 2) {
				posY++;
				posX = 0;
				skillListTrf.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (skillListTrf.gameObject.GetComponent<RectTransform>().sizeDelta.x, 260*(posY+1));
			}
			GameObject spawnedIcon = Instantiate (skillGoodsIcon, skillListTrf);
			spawnedIcon.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (30 + 185 * posX, -260 * posY);
			spawnedIcon.GetComponent<SkillGoodsIcon> ().SetIcon (skillGoodsList [i]);
			skillGoods.Add (spawnedIcon);
			posX++;
		}
	}

	/// <summary>
	/// Sorts the icons.
	/// </summary>
	/// <param name="type">type.</param>
	public void SortIcons(string type)
	{
		this.type = (Type)System.Enum.Parse (typeof(Type), type);
		SetGoods ();
	}

	void OnDisable()
	{
		SingletonComponent<SkillDataController>.Instance.SkillAdded -= SetGoods;
	}
}
