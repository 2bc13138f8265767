/*
 * Shows one equipment offer in a shop list and handles taps on it. SetIcon stores the goods entry
 * and its slot number and looks up the equipment by the goods' reward_name. It then loads the
 * icon, tier frame, background and currency sprites from Resources and rebinds both buttons. A
 * purchase tap checks the player's balance of the matching currency. It then either opens the
 * purchase confirmation popup or shows a shortage message.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentGoodsIcon : MonoBehaviour
{
    public int no;
    public Button goodsInfoButton;
    public Image iconBg;
    public Image slotImg;
    public Image IconImg;
    public Button purchaseBtn;
    public Image propertyImg;
    public Text cost;
    public Image lockedImg;
    GoodsData goodsData;
    EquipmentData equipmentData;


    public void SetIcon(GoodsData data, int no)
    {
        goodsData = data;
        this.no = no;

        equipmentData = LoadEquipmentData.instance.dicEquipments[data.reward_name];
        IconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/" + equipmentData.icon_resource);
        iconBg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/Bg/" + equipmentData.tier);
        slotImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/" + equipmentData.tier);
        // Clearing first keeps a single listener when the icon is reused for other goods.
        goodsInfoButton.onClick.RemoveAllListeners();
        // The lambda reads the equipmentData field at tap time, so it follows the latest SetIcon
        // call.
        goodsInfoButton.onClick.AddListener(() => OpenGoodsInfo(equipmentData));
        purchaseBtn.onClick.RemoveAllListeners();
        purchaseBtn.onClick.AddListener(() => PurchaseGoods());
        propertyImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Property/" + data.cost_type);
        cost.text = data.cost.ToString();
    }

    void OpenGoodsInfo(EquipmentData data)
    {
        PopupManager.instance.OpenEquipmentGoodsDetailPopup(data.id);
    }

    /// <summary>
    /// A balance equal to the cost is enough. A cost type other than gold, crystal or magicite does
    /// nothing on tap.
    /// </summary>
    void PurchaseGoods()
    {
        switch (goodsData.cost_type)
        {
            case GoodsData.CostType.gold:
                if (SingletonComponent<DataController>.Instance.gold >= goodsData.cost)
                {
                    // The slot number and this GameObject go to the popup along with the goods.
                    PopupManager.instance.OpenPopupPurchaseGoods(goodsData, no, this.gameObject);
                }
                else
                {
                    PopupManager.instance.CautionBar("need_more_gold");
                }
                break;
            case GoodsData.CostType.crystal:
                if (SingletonComponent<DataController>.Instance.crystal >= goodsData.cost)
                {
                    PopupManager.instance.OpenPopupPurchaseGoods(goodsData, no, this.gameObject);
                }
                else
                {
                    PopupManager.instance.CautionBar("need_more_crystal");
                }
                break;
            case GoodsData.CostType.magicite:
                if (SingletonComponent<DataController>.Instance.magicite >= goodsData.cost)
                {
                    PopupManager.instance.OpenPopupPurchaseGoods(goodsData, no, this.gameObject);
                }
                else
                {
                    PopupManager.instance.CautionBar("need_more_magicite");
                }
                break;
        }
    }


}
