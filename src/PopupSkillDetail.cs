/*
 * Shows a skill's details and binds its single button according to the skill's state.
 * SetPopupSkillDetail looks the skill up by id and checks each equip slot of the current
 * participating hero for that id. It fills in the name, condition text, description and sprites.
 * Then it wires the button to unequip, to equip, or to a locked-skill caution. Equipping closes
 * the popup and opens SkillTapManager's equip mode; unequipping writes "empty" into the found
 * slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSkillDetail : MonoBehaviour {
	//Popup
	public Text skillName;
	public Image slotImg;
	public Image iconImg;
	public Text skillDesc;
	public Text skillConditionDesc;
	public Button equipButton;
	public Text equipText;

	/// <summary>
	/// Sets the popup skill detail.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void SetPopupSkillDetail (string id)
	{
		//데이터 바인딩
		string str_name = LoadSkillData.instance.dicSkills [id].str_name;
		// The dicSkills lookup throws if id is not a key.
		string str_desc = LoadSkillData.instance.dicSkills [id].str_desc;
		string iconResource = LoadSkillData.instance.dicSkills [id].iconResource;
		string condition = LoadSkillData.instance.dicSkills [id].condition;

		bool isAlreadyEquip = false;
		int equipSkillNo = 0;

		//현재 활성화된 영웅이 장착하고 있는 스킬과 id가 같은가
		int hero = SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero();
		// If the id sits in more than one slot, equipSkillNo ends up as the last matching slot.
		for (int i = 0; i < ConstantData.equipSkillCount; i++) 
		{
			//이미 장착하고 있음
			if (SingletonComponent<SkillDataController>.Instance.LoadEquipSkill(hero, i) == id) 
			{
				isAlreadyEquip = true;
				equipSkillNo = i;
			}
		}

		skillName.text = LoadStringData.instance.LoadStringDataFromXML(str_name);
		// The condition picks a format string, and conditionDetail fills its placeholder. An
		// unlisted condition leaves the previous text in place.
		switch (LoadSkillData.instance.dicSkills [id].condition) {
		case "passive":
			skillConditionDesc.text = LoadStringData.instance.LoadStringDataFromXML ("passive");
			break;
		case "time":
			skillConditionDesc.text = string.Format(LoadStringData.instance.LoadStringDataFromXML ("str_desc_skill_condition_time"), LoadSkillData.instance.dicSkills [id].conditionDetail);
			break;
		case "attackCount":
			skillConditionDesc.text = string.Format(LoadStringData.instance.LoadStringDataFromXML ("str_desc_skill_condition_attack_count"), LoadSkillData.instance.dicSkills [id].conditionDetail);
			break;
		case "attackedCount":
			skillConditionDesc.text = string.Format(LoadStringData.instance.LoadStringDataFromXML ("str_desc_skill_condition_attacked_count"), LoadSkillData.instance.dicSkills [id].conditionDetail);
			break;
		}
		skillDesc.text = LoadStringData.instance.LoadStringDataFromXML(str_desc);

		iconImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Skill/" + iconResource);
		// The slot frame sprite is chosen by the condition name.
		slotImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Skill/Slot/" + condition);
		// Cleared so the button carries only the one action added below.
		equipButton.onClick.RemoveAllListeners ();

		//이미 장착한 상태가 아니라면
		if (!isAlreadyEquip) {
			equipText.text = LoadStringData.instance.LoadStringDataFromXML ("equip");
			//스킬이 해금이 되어있을 때
			if (SingletonComponent<SkillDataController> .Instance.LoadSkillUnlockInfo(id)) {
				equipButton.onClick.AddListener (() => {
					//장착하기 버튼 누르면
					EquipSkill (id);
				});
			} else 
			{
				equipButton.onClick.AddListener (() => {
					//잠긴 스킬입니다
					LockedSkill();
				});
			}
		} else {
			equipText.text = LoadStringData.instance.LoadStringDataFromXML ("unequip");
			equipButton.onClick.AddListener (() => {
				//장착해제
				UnequipSkill ("empty", equipSkillNo);
			});
		}
	}

	/// <summary>
	/// Equips the skill.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void EquipSkill(string id)
	{
		//장착하기
		BackKeyManager.instance.UseBackKey ();
		//장착스킬보여주기
		SkillTapManager.instance.OpenEquipSkillMode (id);
	}

	/// <summary>
	/// Unequips the skill.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="number">Number.</param>
	public void UnequipSkill(string id, int number)
	{
		//팝업 백키 처리
		BackKeyManager.instance.UseBackKey();
		// Passing "empty" as the id clears slot number; the skill tab is then reopened to show the
		// change.
		SkillTapManager.instance.UnequipSkill(id, number);
		SkillTapManager.instance.OpenSkillTap ();
	}

	/// <summary>
	/// Locs the skill.
	/// </summary>
	public void LockedSkill()
	{
		PopupManager.instance.CautionBar ("caution_locked_skill");
	}
}
