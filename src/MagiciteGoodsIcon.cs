/*
 * Drives one slot of the magicite shop. SetIcon takes a MagiciteGoodsData, looks up the equipment
 * or skill it points at, shows its art and cost, and binds the info and purchase buttons. A
 * purchase spends magicite, advances the shop step in GoodsDataController and grants the item. It
 * then asks SetMagiciteGoods for the next offer for this slot number and redraws with it, or locks
 * the slot when none comes back.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagiciteGoodsIcon : MonoBehaviour
{

    /// <summary>
    /// Slot number passed to SetMagiciteGoods to fetch the next offer after a purchase.
    /// </summary>
    public int no;
    public Button goodsInfoButton;

    public Image iconBg;
    public Image slotImg;
    public Image IconImg;

    public Button purchaseBtn;
    public Image propertyImg;
    public Text cost;

    public Image lockedImg;

    public void SetIcon(MagiciteGoodsData data)
    {
        // Clears any lock left by earlier goods in this slot, since the icon is redrawn in place
        // after each purchase.
        UnLockIcon();

        switch (data.goods_type)
        {
            case MagiciteGoodsData.Goods_Type.equipment:

                var equipmentData = LoadEquipmentData.instance.dicEquipments[data.goods_id];
                IconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/" + equipmentData.icon_resource);
                // Background and frame art are both picked by the equipment tier.
                iconBg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/Bg/" + equipmentData.tier);
                slotImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/" + equipmentData.tier);

                goodsInfoButton.onClick.RemoveAllListeners();
                goodsInfoButton.onClick.AddListener(() =>
                {
                    OpenGoodsInfo(equipmentData);
                });

                purchaseBtn.onClick.RemoveAllListeners();
                purchaseBtn.onClick.AddListener(() =>
                {
                    PurchaseGoods(data, equipmentData);
                });
                break;

            case MagiciteGoodsData.Goods_Type.skill:

                var skillData = LoadSkillData.instance.dicSkills[data.goods_id];
                IconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/" + skillData.iconResource);
                iconBg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/Bg/" + skillData.condition);
                slotImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/" + skillData.condition);

                goodsInfoButton.onClick.RemoveAllListeners();
                goodsInfoButton.onClick.AddListener(() =>
                {
                    OpenGoodsInfo(skillData);
                });

                // A skill that is already unlocked is shown locked, with its purchase button
                // disabled, so it cannot be bought twice. The purchase listener is rebound only in
                // the other branch.
                if (SkillDataController.Instance.LoadSkillUnlockInfo(data.goods_id))
                {
                    LockIcon();
                }
                else
                {
                    purchaseBtn.onClick.RemoveAllListeners();
                    purchaseBtn.onClick.AddListener(() =>
                    {
                        PurchaseGoods(data, skillData);
                    });
                }

                break;
        }

        // The price icon is magicite whatever the goods type.
        propertyImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Property/magicite");
        cost.text = data.cost.ToString();
    }

    public void UnLockIcon()
    {
        lockedImg.gameObject.SetActive(false);
        purchaseBtn.enabled = true;
    }

    public void LockIcon()
    {
        lockedImg.gameObject.SetActive(true);
        purchaseBtn.enabled = false;
    }

    private void OpenGoodsInfo(EquipmentData data)
    {
        PopupManager.instance.OpenEquipmentGoodsDetailPopup(data.id);
    }

    private void OpenGoodsInfo(LoadSkillData.SkillData data)
    {
        PopupManager.instance.OpenSkillDetailPopupOnShop(data.id);
    }

    private void PurchaseGoods(MagiciteGoodsData data, EquipmentData equipmentData)
    {
        // Cost is checked before anything changes; when magicite is short, only a caution message
        // is shown.
        if (DataController.Instance.magicite >= data.cost)
        {
            DataController.Instance.magicite -= data.cost;

            // The step only moves forward: buying step 3 goods while at step 3 sets it to 4, while
            // at step 5 it stays 5.
            if (GoodsDataController.Instance.magiciteGoodsStep <= data.step)
            {
                GoodsDataController.Instance.magiciteGoodsStep = data.step + 1;
            }

            var newEquipment = new Equipment();
            newEquipment.MakeEquipment(equipmentData);

            // Redrawing through SetIcon rebinds both buttons for the next goods; a null result
            // ends this slot.
            var nextData = GoodsDataController.Instance.SetMagiciteGoods(no);
            if (nextData == null) LockIcon(); else SetIcon(nextData);
        }
        else
        {
            PopupManager.instance.CautionBar("need_more_magicite");
        }
    }

    private void PurchaseGoods(MagiciteGoodsData data, LoadSkillData.SkillData skillData)
    {
        if (DataController.Instance.magicite >= data.cost)
        {
            DataController.Instance.magicite -= data.cost;

            if (GoodsDataController.Instance.magiciteGoodsStep <= data.step)
            {
                GoodsDataController.Instance.magiciteGoodsStep = data.step + 1;
            }

            // For skills the grant is the recorded unlock, which is what later makes SetIcon lock
            // the slot for this skill.
            SkillDataController.Instance.SaveSkillUnlockInfo(skillData.id);

            var nextData = GoodsDataController.Instance.SetMagiciteGoods(no);
            if (nextData == null) LockIcon(); else SetIcon(nextData);
        }
        else
        {
            PopupManager.instance.CautionBar("need_more_magicite");
        }
    }
}
