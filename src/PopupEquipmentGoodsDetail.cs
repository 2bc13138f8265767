/*
 * Fills an equipment detail popup. SetPopup finds the record whose id field matches, passes it to
 * SetEquipmentStat for the stat rows, then sets the icon, tier background and slot sprites, the
 * localized name and tier, and the associated-skill panel. Sprites come from Resources paths built
 * from the record's icon and tier fields, and every visible string goes through LoadStringData's
 * XML lookup. SetEquipmentStat resets all stat rows before writing, so a reused popup keeps no
 * stale stats. The skill panel reads a second table, LoadSkillData.dicSkills, keyed by the
 * record's associateSkill.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using LitJson;


public class PopupEquipmentGoodsDetail : MonoBehaviour
{
	
	public Image iconImg;
	public Image iconBg;
	public Image slotImg;
	public Text str_name;
	public Text tierText;

	/// <summary>
	/// Stat rows that SetEquipmentStat fills from the top down. Each element's own Text holds the
	/// label, and it needs a child named "Value" with a Text for the number. Up to 17 rows can be
	/// shown, so the array must be at least as long as the number of stats any item has.
	/// </summary>
	public Text[] equipmentStatText;

	public GameObject associateSkillPanel;
	public Image associateSkillIconImg;
	public Image associateSkillSlotImg;
	public Text associateSkillName;
	/// <summary>
	/// One line per associateSkillType entry. Index i here pairs with index i of
	/// associateSkillType, associateSkillValue and associateSkillValuePercent.
	/// </summary>
	public Text[] associateSkillDesc;

	
	/// <summary>
	/// The lookup walks every dictionary entry and compares the stored id field rather than
	/// indexing by key. If several entries match, the last one iterated wins. If none match, the
	/// popup is filled from a freshly constructed EquipmentData.
	/// </summary>
	public void SetPopup (string id)
	{
		EquipmentData instanceEquipmentData = new EquipmentData ();
		foreach (KeyValuePair<string, EquipmentData> entry in LoadEquipmentData.instance. dicEquipments) {
			if (entry.Value.id == id) {
				instanceEquipmentData = entry.Value;
			}
		}
		SetEquipmentStat (instanceEquipmentData);
		
		// Each path is a fixed folder plus a record field. If no sprite exists at that path,
		// Resources.Load returns null and the Image is left with no sprite.
		iconImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Equipment/"+instanceEquipmentData.icon_resource);
		// The background and the slot frame are both chosen by the tier string, so each tier needs
		// a sprite of that name in both the Slot/Bg and Slot folders.
		iconBg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Equipment/Slot/Bg/"+instanceEquipmentData.tier);
		slotImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Equipment/Slot/"+instanceEquipmentData.tier);
		
		str_name.text = LoadStringData.instance.LoadStringDataFromXML (instanceEquipmentData.str_name);
		// The tier string also serves as the string-table key for its display name.
		tierText.text = LoadStringData.instance.LoadStringDataFromXML (instanceEquipmentData.tier);
		
		// An exact empty string means the item has no linked skill. In that case the panel is
		// hidden and every description line is turned off.
		if (instanceEquipmentData.associateSkill == string.Empty) {
			associateSkillPanel.SetActive(false);
			
			for (int i = 0; i < associateSkillDesc.Length; i++) {
				associateSkillDesc[i].enabled = false;
			}
		} else {
			associateSkillPanel.SetActive(true);
			
			for (int i = 0; i < associateSkillDesc.Length; i++) {
				if (i < instanceEquipmentData.associateSkillType.Length) {
					associateSkillDesc[i].enabled = true;
				} else {
					associateSkillDesc[i].enabled = false;
				}
			}
			
			// associateSkill must be a key in dicSkills. That one entry supplies the icon, the
			// slot sprite (chosen by the skill's condition string) and the name key.
			associateSkillIconImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Skill/"+LoadSkillData.instance.dicSkills[instanceEquipmentData.associateSkill].iconResource);
			associateSkillSlotImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Skill/Slot/"+LoadSkillData.instance.dicSkills[instanceEquipmentData.associateSkill].condition);
			associateSkillName.text = LoadStringData.instance.LoadStringDataFromXML (LoadSkillData.instance.dicSkills[instanceEquipmentData.associateSkill].str_name);
			
			// Writes one description per effect type. Indexing associateSkillDesc,
			// associateSkillValue and associateSkillValuePercent by i requires each of them to be
			// at least as long as associateSkillType.
			for (int i = 0; i < instanceEquipmentData.associateSkillType.Length; i++) {
				switch (instanceEquipmentData.associateSkillType[i]) {
				// The label depends on the skill's trigger condition: "time" and "attackCount"
				// each have their own label key. Any other condition leaves this line's text
				// untouched.
				case "conditionDetail":
					if (LoadSkillData.instance.dicSkills[instanceEquipmentData.associateSkill].condition == "time") {
						// The sign is written explicitly and only the magnitude passes through
						// GetN1. For example, -2.5 gives the label + " -" + GetN1(2.5). A value of
						// exactly zero writes nothing.
						if (instanceEquipmentData.associateSkillValue[i] < 0.0f) {
							associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_time")+" -"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValue[i]));
						} else if (instanceEquipmentData.associateSkillValue[i] > 0.0f) {
							associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_time")+" +"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValue[i]));
						}

						// The percent field is checked after the flat one and assigns the same
						// line, so when both are nonzero the percent text replaces the flat text.
						// For example, value 3 with percent 10 ends as the label + " +" +
						// GetN1(10) + "%". When both are zero, the line keeps whatever text it
						// held before.
						if (instanceEquipmentData.associateSkillValuePercent[i] < 0.0f) {
							associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_time")+" -"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValuePercent[i]))+"%";
						} else if (instanceEquipmentData.associateSkillValuePercent[i] > 0.0f) {
							associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_time")+" +"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValuePercent[i])) +"%";
						}
					} else if (LoadSkillData.instance.dicSkills[instanceEquipmentData.associateSkill].condition == "attackCount") {
						if (instanceEquipmentData.associateSkillValue[i] < 0.0f) {
							associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_attack_count")+" -"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValue[i]));
						} else if (instanceEquipmentData.associateSkillValue[i] > 0.0f) {
							associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_attack_count")+" +"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValue[i]));
						}
						
						if (instanceEquipmentData.associateSkillValuePercent[i] < 0.0f) {
							associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_attack_count")+" -"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValuePercent[i]))+"%";
						} else if (instanceEquipmentData.associateSkillValuePercent[i] > 0.0f) {
							associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_attack_count")+" +"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValuePercent[i]))+"%";
						}
					}
					
					break;
				// "value" and "valuePercent" build identical text under the power label. In both
				// cases the percent field takes precedence over the flat one when both are set.
				case "value":
					if (instanceEquipmentData.associateSkillValue[i] < 0.0f) {
						associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_power")+" -"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValue[i]));
					} else if (instanceEquipmentData.associateSkillValue[i] > 0.0f) {
						associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_power")+" +"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValue[i]));
					}
					
					if (instanceEquipmentData.associateSkillValuePercent[i] < 0.0f) {
						associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_power")+" -"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValuePercent[i]))+"%";
					} else if (instanceEquipmentData.associateSkillValuePercent[i] > 0.0f) {
						associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_power")+" +"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValuePercent[i]))+"%";
					}
					
					break;
				case "valuePercent":
					if (instanceEquipmentData.associateSkillValue[i] < 0.0f) {
						associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_power")+" -"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValue[i]));
					} else if (instanceEquipmentData.associateSkillValue[i] > 0.0f) {
						associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_power")+" +"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValue[i]));
					}
					
					if (instanceEquipmentData.associateSkillValuePercent[i] < 0.0f) {
						associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_power")+" -"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValuePercent[i]))+"%";
					} else if (instanceEquipmentData.associateSkillValuePercent[i] > 0.0f) {
						associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_power")+" +"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValuePercent[i]))+"%";
					}
					break;
				// Duration changes use the duration label with the same sign and precedence rules.
				// Types with no matching case leave their line's text as it was.
				case "durationTime":
					if (instanceEquipmentData.associateSkillValue[i] < 0.0f) {
						associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_duration")+" -"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValue[i]));
					} else if (instanceEquipmentData.associateSkillValue[i] > 0.0f) {
						associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_duration")+" +"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValue[i]));
					}
					
					if (instanceEquipmentData.associateSkillValuePercent[i] < 0.0f) {
						associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_duration")+" -"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValuePercent[i]))+"%";
					} else if (instanceEquipmentData.associateSkillValuePercent[i] > 0.0f) {
						associateSkillDesc[i].text = LoadStringData.instance.LoadStringDataFromXML ("str_desc_associate_skill_duration")+" +"+ FloatToString.GetN1(Mathf.Abs(instanceEquipmentData.associateSkillValuePercent[i]))+"%";
					}
					
					break;
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Hides every stat row, then walks a fixed list of stats in order and writes each one that
	/// applies into the next free row, so shown stats pack upward with no gaps. A stat appears only
	/// when both its min and max are above zero, so min 5 with max 0 is skipped. Equal min and max
	/// give a single value; otherwise the row shows "min ~ max". Flat and percent variants of a
	/// stat share one label key and differ only by the "%" suffix.
	/// </summary>
	public void SetEquipmentStat (EquipmentData data)
	{
		for (int i = 0; i < equipmentStatText.Length; i++) {
			equipmentStatText [i].gameObject.SetActive (false);
		}
		// Index of the next row to fill. It also equals the number of rows shown so far.
		int count = 0;
		
		// For example, hp 100..150 followed by ad_percent 5..5 fills row 0 with the hp label and
		// "+" + GetN0(100) + " ~ " + GetN0(150), and row 1 with the ad label and "+" + GetN1(5) +
		// "%".
		if (data.hp_min > 0f && data.hp_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("hp");
			if (data.hp_min == data.hp_max) {
				// Flat hp, ad and ap are formatted with GetN0. The remaining flat stats and all
				// percent stats use GetN1.
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN0(data.hp_min);
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN0(data.hp_min) + " ~ " + FloatToString.GetN0(data.hp_max);
			}

			count++;
		}

		if (data.hp_percent_min > 0f && data.hp_percent_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("hp");
			if (data.hp_percent_min == data.hp_percent_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.hp_percent_min) + "%";
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.hp_percent_min) + "% ~ " + FloatToString.GetN1(data.hp_percent_max) + "%";
			}
			
			count++;
		}

		if (data.ad_min > 0f && data.ad_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("ad");
			if (data.ad_min == data.ad_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN0(data.ad_min);
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN0(data.ad_min) + " ~ " + FloatToString.GetN0(data.ad_max);
			}
			
			count++;
		}

		if (data.ad_percent_min > 0f && data.ad_percent_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("ad");
			if (data.ad_percent_min == data.ad_percent_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.ad_percent_min)  + "%";
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.ad_percent_min)  + "% ~ " + FloatToString.GetN1(data.ad_percent_max) + "%";
			}
			
			count++;
		}

		if (data.ap_min > 0f && data.ap_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("ap");
			if (data.ap_min == data.ap_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN0(data.ap_min);
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN0(data.ap_min) + " ~ " + FloatToString.GetN0(data.ap_max);
			}
			
			count++;
		}

		if (data.ap_percent_min > 0f && data.ap_percent_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("ap");
			if (data.ap_percent_min == data.ap_percent_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.ap_percent_min) + "%";
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.ap_percent_min) + "% ~ " + FloatToString.GetN1(data.ap_percent_max) + "%";
			}
			
			count++;
		}

		// Physical and magic defence rows follow the same pattern with GetN1, so fractional flat
		// values keep one formatted decimal place.
		if (data.p_def_min > 0f && data.p_def_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("p_def");
			if (data.p_def_min == data.p_def_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.p_def_min);
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.p_def_min) + " ~ " + FloatToString.GetN1(data.p_def_max);
			}
			
			count++;
		}

		if (data.p_def_percent_min > 0f && data.p_def_percent_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("p_def");
			if (data.p_def_percent_min == data.p_def_percent_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.p_def_percent_min) + "%";
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.p_def_percent_min) + "% ~ " + FloatToString.GetN1(data.p_def_percent_max) + "%";
			}
			
			count++;
		}

		if (data.m_def_min > 0f && data.m_def_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("m_def");
			if (data.m_def_min == data.m_def_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.m_def_min);
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.m_def_min) + " ~ " + FloatToString.GetN1(data.m_def_max);
			}
			
			count++;
		}

		if (data.m_def_percent_min > 0f && data.m_def_percent_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("m_def");
			if (data.m_def_percent_min == data.m_def_percent_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.m_def_percent_min) + "%";
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.m_def_percent_min) + "% ~ " + FloatToString.GetN1(data.m_def_percent_max) + "%";
			}
			
			count++;
		}

		if (data.atkspd_min > 0f && data.atkspd_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("atkspd");
			if (data.atkspd_min == data.atkspd_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.atkspd_min);
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.atkspd_min) + " ~ " + FloatToString.GetN1(data.atkspd_max);
			}
			
			count++;
		}

		if (data.atkspd_percent_min > 0f && data.atkspd_percent_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("atkspd");
			if (data.atkspd_percent_min == data.atkspd_percent_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.atkspd_percent_min) + "%";
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.atkspd_percent_min) + "% ~ " + FloatToString.GetN1(data.atkspd_percent_max) + "%";
			}
			
			count++;
		}

		// Critical probability shows "%" even for its flat field, unlike the other flat stats.
		if (data.crit_prob_min > 0f && data.crit_prob_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("crit_prob");
			if (data.crit_prob_min == data.crit_prob_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.crit_prob_min) + "%";
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.crit_prob_min) + "% ~ " + FloatToString.GetN1(data.crit_prob_max) + "%";
			}
			
			count++;
		}

		if (data.crit_prob_percent_min > 0f && data.crit_prob_percent_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("crit_prob");
			if (data.crit_prob_percent_min == data.crit_prob_percent_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.crit_prob_percent_min) + "%";
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.crit_prob_percent_min) + "% ~ " + FloatToString.GetN1(data.crit_prob_percent_max) + "%";
			}
			
			count++;
		}

		if (data.crit_dmg_min > 0f && data.crit_dmg_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("crit_dmg");
			if (data.crit_dmg_min == data.crit_dmg_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.crit_dmg_min);
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.crit_dmg_min) + " ~ " + FloatToString.GetN1(data.crit_dmg_max);
			}
			
			count++;
		}

		if (data.crit_dmg_percent_min > 0f && data.crit_dmg_percent_max > 0f) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("crit_dmg");
			if (data.crit_dmg_percent_min == data.crit_dmg_percent_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.crit_dmg_percent_min) + "%";
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + FloatToString.GetN1(data.crit_dmg_percent_min) + "% ~ " + FloatToString.GetN1(data.crit_dmg_percent_max) + "%";
			}
			
			count++;
		}

		// Skill count is compared against integer zero and concatenated straight into the text
		// without FloatToString.
		if (data.skill_count_min > 0 && data.skill_count_max > 0) {
			equipmentStatText [count].gameObject.SetActive (true);
			equipmentStatText[count].text = LoadStringData.instance.LoadStringDataFromXML ("skill_count");
			if (data.skill_count_min == data.skill_count_max) {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + data.skill_count_min;
			} else {
				equipmentStatText [count].transform.Find ("Value").GetComponent<Text> ().text = "+" + data.skill_count_min + " ~ " + data.skill_count_max;	
			}
			
			count++;
		}
	}


}
