/*
 * Draws one equipment slot. The first SetEquipmentIcon shows an item's icon, tier frame,
 * background and a "+grade" label, or a blank basic slot when given null. The second overload
 * shows an empty slot with a greyed silhouette for a part type. Both rebind the button, which
 * opens the detail popup only while an item is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentIcon : MonoBehaviour
{
    private Equipment data;

    public Image iconImage;
    public Image slotFrame;
    public Image slotBg;
    public Text grade;
    public Button button;

    public void SetEquipmentIcon(Equipment data)
    {
        if (data != null)
        {
            this.data = data;
            this.iconImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/" + data.icon_resource);
            this.slotFrame.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/" + data.tier);
            this.slotBg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/Bg/" + data.tier);
            // Grade 0 shows no label; grade 3 shows "+3".
            if (data.grade > 0)
            {
                this.grade.text = "+" + data.grade;
            }
            else
            {
                this.grade.text = string.Empty;
            }
        }
        else
        {
            // Clearing data makes later taps do nothing.
            this.data = null;
            this.iconImage.sprite = null;
            this.slotFrame.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/basic");
            this.slotBg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/Bg/basic_mono");
            this.grade.text = string.Empty;
        }

        // Clearing before adding keeps exactly one listener however often the icon is refreshed.
        this.button.onClick.RemoveAllListeners();
        this.button.onClick.AddListener(() => this.SetButton());
    }

    /// <summary>
    /// Always leaves the slot without an item. A type other than the five listed keeps the previous
    /// icon sprite.
    /// </summary>
    public void SetEquipmentIcon(Equipment data, string type)
    {
        switch (type)
        {
            case "weapon":
                this.iconImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/weapon_mono");
                break;
            case "helmet":
                this.iconImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/helmet_mono");
                break;
            case "armor":
                this.iconImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/armor_mono");
                break;
            case "amulet":
                this.iconImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/amulet_mono");
                break;
            case "ring":
                this.iconImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/ring_mono");
                break;
        }
        this.data = null;
        this.slotFrame.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/basic");
        this.slotBg.sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/Slot/Bg/basic_mono");
        this.grade.text = string.Empty;

        this.button.onClick.RemoveAllListeners();
        this.button.onClick.AddListener(() => this.SetButton());
    }
    /// <summary>
    /// Reads data at tap time, so it reflects the latest SetEquipmentIcon call; empty slots ignore
    /// taps.
    /// </summary>
    private void SetButton()
    {
        if (data != null)
        {
            PopupManager.instance.OpenEquipmentDetailPopup(data);
        }
    }
}
