/*
 * Drives one slot of a shop that sells equipment and skills for gold, crystal or magicite. SetIcon
 * draws the goods from GoodsData fields and binds two buttons. The icon button opens a detail
 * popup by reward_name. The purchase button checks the player's balance in the cost currency and,
 * if it is enough, opens the purchase popup without spending anything here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillGoodsIcon : MonoBehaviour
{

    public int goodsNo;
    public Image iconImg;
    public Image iconBg;
    public Image slotImg;
    public Button iconButton;
    public Image pricePropertyIcon;
    public Text priceText;
    public Button purchaseButton;

    public GameObject conditionIcon;
    public Image conditionIconImg;

    public void SetIcon(GoodsData data)
    {
        // Types other than equipment and skill draw no art and leave the condition badge as it
        // was.
        if (data.type == GoodsData.Type.equipment)
        {
            iconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/" + data.icon_resource);
            iconBg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/Bg/" + data.slot_resource);
            slotImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/" + data.slot_resource);
            conditionIcon.SetActive(false);
        }
        else if (data.type == GoodsData.Type.skill)
        {
            iconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/" + data.icon_resource);
            iconBg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/Bg/" + data.slot_resource);
            slotImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/" + data.slot_resource);
            conditionIcon.SetActive(true);
            // Only skills show a condition badge, looked up in the skill table by reward_name, so
            // reward_name must be a skill id here.
            conditionIconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Condition/" + LoadSkillData.instance.dicSkills[data.reward_name].condition);
        }

        // Listeners are cleared first because the icon is reused; otherwise a click would also
        // fire for earlier goods.
        iconButton.onClick.RemoveAllListeners();
        iconButton.onClick.AddListener(() =>
        {
            OpenGoodsDetailPopup(data);
        });

        pricePropertyIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/Property/" + data.cost_type.ToString());
        priceText.text = data.cost.ToString();

        purchaseButton.onClick.RemoveAllListeners();
        purchaseButton.onClick.AddListener(() =>
        {
            OpenPurchaseGoodsPopup(data);
        });
    }

    private void OpenGoodsDetailPopup(GoodsData data)
    {
        if (data.type == GoodsData.Type.equipment)
        {
            PopupManager.instance.OpenEquipmentGoodsDetailPopup(data.reward_name);
        }
        else if (data.type == GoodsData.Type.skill)
        {
            PopupManager.instance.OpenSkillDetailPopupOnShop(data.reward_name);
        }
            
    }

    private void OpenPurchaseGoodsPopup(GoodsData data)
    {
        // The currency is matched by the cost_type name; an unmatched name does nothing, with no
        // popup and no caution.
        if (data.cost_type.ToString() == "gold")
        {
            // The balance is only checked here, not deducted, and the popup receives the full
            // GoodsData.
            if (DataController.Instance.gold >= data.cost)
            {
                PopupManager.instance.OpenPopupPurchaseGoods(data);
            }
            else
            {
                PopupManager.instance.CautionBar("need_more_gold");
            }
        }
        else if (data.cost_type.ToString() == "crystal")
        {
            if (DataController.Instance.crystal >= data.cost)
            {
                PopupManager.instance.OpenPopupPurchaseGoods(data);
            }
            else
            {
                PopupManager.instance.CautionBar("need_more_crystal");
            }
        }
        else if (data.cost_type.ToString() == "magicite")
        {
            if (DataController.Instance.magicite >= data.cost)
            {
                PopupManager.instance.OpenPopupPurchaseGoods(data);
            }
            else
            {
                PopupManager.instance.CautionBar("need_more_magicite");
            }
        }
    }

    private IEnumerator PurchaseGoodsDirection()
    {
        yield return null;
    }

}
