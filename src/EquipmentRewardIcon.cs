/*
 * Shows an equipment reward: the icon comes from the item's icon resource, and the frame and
 * background sprites are both chosen by the item's tier, looked up by id in LoadEquipmentData.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentRewardIcon : MonoBehaviour
{
    public Image iconImg;
    public Image slotFrame;
    public Image slotBg;

    public void SetIcon(string id, int amount)
    {
        iconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/" + LoadEquipmentData.instance.dicEquipments[id].icon_resource);
        slotFrame.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/" + LoadEquipmentData.instance.dicEquipments[id].tier);
        slotBg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/Bg/" + LoadEquipmentData.instance.dicEquipments[id].tier);
    }
}
