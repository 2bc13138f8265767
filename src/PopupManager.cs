/*
 * Builds every in-game dialog from prefabs and wires it into the back-key system. Most Open
 * methods follow the same order. First, AddPopupBackPanel instantiates a dimming panel under
 * popupParent and registers it with BackKeyManager. Next, the popup prefab is instantiated after
 * it, so it draws above the panel, and is filled either here (through Transform.Find and localized
 * string keys) or by its own component's setup method. Last, AddBackKeyResponse registers the
 * popup itself. Confirm, cancel and panel clicks end in BackKeyManager.UseBackKey, so this class
 * never destroys those popups itself; result popups, the no-panel confirm and caution bars skip
 * this pairing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first PopupManager to run Awake; a later instance leaves it unchanged, so callers
    /// keep reaching the first one.
    /// </summary>
    public static PopupManager instance = null;
    /// <summary>
    /// Every popup, back panel and caution bar is instantiated as a child of this transform, so
    /// sibling order under it decides what draws on top.
    /// </summary>
    public Transform popupParent;
    /// <summary>
    /// Dimming panel prefab; it must carry a Button component, which AddPopupBackPanel wires to
    /// UseBackKey.
    /// </summary>
    public GameObject popupBackPanel;
    public GameObject popupPurchaseByProperty;
    public GameObject popupPurchaseByProperty2;
    public GameObject popupOnlyConfirm;
    /// <summary>
    /// Expected to hold a child named Popup Confirm with Name, Description and Button Confirm
    /// beneath it, unlike popupOnlyConfirm whose children sit directly at its root.
    /// </summary>
    public GameObject popupOnlyConfirmNoBackPanel;
    public GameObject popupConfirmAndCancel;
    public GameObject popupArchievement;
    public GameObject basicSkillDetailPopup;
    public GameObject skillDetailPopup;
    /// <summary>
    /// Shared by OpenSkillDetailPopupOnAdventure and OpenSkillDetailPopupOnShop, which differ only
    /// in where they place the instance.
    /// </summary>
    public GameObject skillDetailOnAdventure;
    public GameObject equipmentGoodsDetailPopup;
    public GameObject equipmentDetailPopup;
    public GameObject equipmentUpgradePopup;
    public GameObject equipmentSellPopup;
    public GameObject skillRewardIcon;
    public GameObject clearAdventurePopup;
    public GameObject dungeonDetailPopup;
    public GameObject dungeonEnemyInfoPopup;
    public GameObject clearDungeonPopup;
    public GameObject popupSetting;
    public GameObject popupChooseLanguage;
    public GameObject popupLotteryShop;
    public GameObject popupSkillShop;
    public GameObject popupEquipmentShop;
    public GameObject popupPurchaseGoods;
    public GameObject popupAdventure;
    /// <summary>
    /// Its root Image and child Text are both faded out by DirectionCautionBar.
    /// </summary>
    public GameObject cautionBar;

    /// <summary>
    /// Member names double as sprite file names: OpenPopupPurchaseByProperty appends
    /// property.ToString(), so crystal loads Sprites/Icons/Property/crystal and dungeon_ticket
    /// loads Sprites/Icons/Property/dungeon_ticket.
    /// </summary>
    public enum Property
    {
        gold,
        crystal,
        magicite,
        dungeon_ticket
    }

    /// <summary>
    /// Parameterless callback run when the user confirms; it is invoked before UseBackKey, so the
    /// popup is still registered while it executes.
    /// </summary>
    public delegate void PopupConfirm();

    private void Awake()
    {
        if (PopupManager.instance == null)
        {
            PopupManager.instance = this;
        }
    }


    /// <summary>
    /// Shows one price in one currency; popupName and desc are string keys looked up through
    /// LoadStringData, not display text.
    /// </summary>
    public void OpenPopupPurchaseByProperty(string popupName, string desc, Property property, int value, PopupConfirm popupConfirm)
    {
        // The panel is created before the popup so the popup becomes the later sibling and draws
        // over the dimming.
        AddPopupBackPanel();
        GameObject _popup = Instantiate(popupPurchaseByProperty, popupParent);
        _popup.transform.Find("Name").GetComponent<Text>().text = LoadStringData.instance.LoadStringDataFromXML(popupName);   // popup name setting.
        _popup.transform.Find("Description").GetComponent<Text>().text = LoadStringData.instance.LoadStringDataFromXML(desc);  // popup description setting.
        _popup.transform.Find("Property").Find("Icon").GetComponent<Image>().sprite
            = Resources.Load<Sprite>("Sprites/Icons/Property/" + property.ToString());   // property icon setting.
        _popup.transform.Find("Property").Find("Value").GetComponent<Text>().text
            = value.ToString();   // property value setting.
        // RemoveAllListeners clears only listeners added from script; persistent listeners set on
        // the prefab are not removed by it.
        _popup.transform.Find("Button Confirm").GetComponent<Button>().onClick.RemoveAllListeners();
        _popup.transform.Find("Button Confirm").GetComponent<Button>().onClick.AddListener(
            delegate { popupConfirm(); BackKeyManager.instance.UseBackKey(); }
        );  // confirm button delegate setting.
        _popup.transform.Find("Button Confirm").Find("Text").GetComponent<Text>().text
            = LoadStringData.instance.LoadStringDataFromXML("confirm");   // button confirm text setting.
        _popup.transform.Find("Button Cancel").GetComponent<Button>().onClick.AddListener(
            delegate { BackKeyManager.instance.UseBackKey(); }
        );     // cancel button delegate setting.
        _popup.transform.Find("Button Cancel").Find("Text").GetComponent<Text>().text
            = LoadStringData.instance.LoadStringDataFromXML("cancel");   // button cancel text setting.
        // Registered after its back panel, matching the panel-then-popup order used by every
        // paired opener here.
        AddBackKeyResponse(_popup);
    }


    /// <summary>
    /// Two-currency variant; text and button wiring happen inside
    /// PopupPurchaseByProperty2.SetPopup, which receives the same confirm callback.
    /// </summary>
    public void OpenPopupPurchaseByProperty2(string popupName, string desc, Property property1, int property1Value, Property property2, int property2Value, PopupConfirm popupConfirm)
    {
        AddPopupBackPanel();
        GameObject _popup = Instantiate(popupPurchaseByProperty2, popupParent);
        _popup.transform.GetComponent<PopupPurchaseByProperty2>().SetPopup(popupName, desc, property1, property1Value, property2, property2Value, popupConfirm);
        AddBackKeyResponse(_popup);
    }

    
    /// <summary>
    /// One-button dialog with dimming; the panel's click only calls UseBackKey, so dismissing it
    /// that way never runs popupConfirm.
    /// </summary>
    public void OpenPopupConfirm(string popupName, string desc, PopupConfirm popupConfirm)
    {
        AddPopupBackPanel();
        GameObject _popup = Instantiate(popupOnlyConfirm, popupParent);
        _popup.transform.Find("Name").GetComponent<Text>().text = LoadStringData.instance.LoadStringDataFromXML(popupName);
        _popup.transform.Find("Description").GetComponent<Text>().text = LoadStringData.instance.LoadStringDataFromXML(desc);
        _popup.transform.Find("Button Confirm").GetComponent<Button>().onClick.RemoveAllListeners();
        _popup.transform.Find("Button Confirm").GetComponent<Button>().onClick.AddListener(
            delegate {
                popupConfirm();
                BackKeyManager.instance.UseBackKey();
            }
        );
        _popup.transform.Find("Button Confirm").Find("Text").GetComponent<Text>().text
            = LoadStringData.instance.LoadStringDataFromXML("confirm");
        AddBackKeyResponse(_popup);
    }


    /// <summary>
    /// Manages its own lifetime instead of going through BackKeyManager: nothing is registered
    /// there, and the confirm button runs popupConfirm, turns GameManager.enabledBackKey back on
    /// and destroys the whole instantiated object.
    /// </summary>
    public void OpenPopupConfirmNoBackPanel(string popupName, string desc, PopupConfirm popupConfirm)
    {
        GameObject popup = Instantiate(popupOnlyConfirmNoBackPanel, popupParent);
        popup.transform.Find("Popup Confirm").Find("Name").GetComponent<Text>().text = LoadStringData.instance.LoadStringDataFromXML(popupName);
        popup.transform.Find("Popup Confirm").Find("Description").GetComponent<Text>().text = LoadStringData.instance.LoadStringDataFromXML(desc);
        popup.transform.Find("Popup Confirm").Find("Button Confirm").GetComponent<Button>().onClick.RemoveAllListeners();
        popup.transform.Find("Popup Confirm").Find("Button Confirm").GetComponent<Button>().onClick.AddListener(
            delegate {
                popupConfirm();
                GameManager.instance.enabledBackKey = true;
                Destroy(popup);
            }
        );
        popup.transform.Find("Popup Confirm").Find("Button Confirm").Find("Text").GetComponent<Text>().text
            = LoadStringData.instance.LoadStringDataFromXML("confirm");
        // Set after the button is wired; the flag stays false until this popup's confirm handler
        // runs.
        GameManager.instance.enabledBackKey = false;   // Back key don't work at all, because when this popup open at first scene it has no back panel.
    }


    /// <summary>
    /// Same wiring as OpenPopupConfirm plus a cancel button that only calls UseBackKey, so
    /// cancelling never invokes popupConfirm.
    /// </summary>
    public void OpenPopupConfirmAndCancel(string popupName, string desc, PopupConfirm popupConfirm)
    {
        AddPopupBackPanel();
        GameObject _popup = Instantiate(popupConfirmAndCancel, popupParent);
        _popup.transform.Find("Name").GetComponent<Text>().text = LoadStringData.instance.LoadStringDataFromXML(popupName);
        _popup.transform.Find("Description").GetComponent<Text>().text = LoadStringData.instance.LoadStringDataFromXML(desc);
        _popup.transform.Find("Button Confirm").GetComponent<Button>().onClick.RemoveAllListeners();
        _popup.transform.Find("Button Confirm").GetComponent<Button>().onClick.AddListener(
            delegate {
                popupConfirm();
                BackKeyManager.instance.UseBackKey();
            }
        );
        _popup.transform.Find("Button Confirm").Find("Text").GetComponent<Text>().text
            = LoadStringData.instance.LoadStringDataFromXML("confirm");
        _popup.transform.Find("Button Cancel").GetComponent<Button>().onClick.AddListener(
            delegate { BackKeyManager.instance.UseBackKey(); }
        );
        _popup.transform.Find("Button Cancel").Find("Text").GetComponent<Text>().text
            = LoadStringData.instance.LoadStringDataFromXML("cancel");
        AddBackKeyResponse(_popup);
    }


    /// <summary>
    /// Instantiated with no setup call; it receives only the panel and back-key registration.
    /// </summary>
    public void OpenPopupArchievement()
    {
        AddPopupBackPanel();
        GameObject _popup = Instantiate(popupArchievement, popupParent);
        AddBackKeyResponse(_popup);
    }


    /// <summary>
    /// Filled directly from the skill record stored under id; the record's name and desc fields are
    /// string keys translated through LoadStringData.
    /// </summary>
    public void OpenBasicSkillDetailPopup(string id)
    {
        AddPopupBackPanel();
        GameObject _popup = Instantiate(basicSkillDetailPopup, popupParent);
        string name = LoadSkillData.instance.dicSkills[id].str_name;
        string desc = LoadSkillData.instance.dicSkills[id].str_desc;
        string iconResource = LoadSkillData.instance.dicSkills[id].iconResource;
        string condition = LoadSkillData.instance.dicSkills[id].condition;
        _popup.transform.Find("Name").GetComponent<Text>().text
            = LoadStringData.instance.LoadStringDataFromXML(name);
        _popup.transform.Find("Description").GetComponent<Text>().text
            = LoadStringData.instance.LoadStringDataFromXML(desc);
        _popup.transform.Find("Icon").Find("Image").GetComponent<Image>().sprite
            = Resources.Load<Sprite>("Sprites/Icons/Skill/" + iconResource);
        // The slot frame is chosen by the condition text itself, so a condition of time loads
        // Sprites/Icons/Skill/Slot/time.
        _popup.transform.Find("Icon").Find("Slot").GetComponent<Image>().sprite
            = Resources.Load<Sprite>("Sprites/Icons/Skill/Slot/" + condition);
        _popup.transform.Find("Button Confirm").GetComponent<Button>().onClick.AddListener(
            delegate { BackKeyManager.instance.UseBackKey(); }
        );
        _popup.transform.Find("Button Confirm").Find("Text").GetComponent<Text>().text
            = LoadStringData.instance.LoadStringDataFromXML("confirm");
        // For time, attackCount and attackedCount, conditionDetail is inserted into a localized
        // template via string.Format. Passive uses a fixed localized string. Any other condition
        // value leaves Condition Description as the prefab has it.
        switch(LoadSkillData.instance.dicSkills[id].condition)
        {
            case "passive":
                _popup.transform.Find("Condition Description").GetComponent<Text>().text
                    = LoadStringData.instance.LoadStringDataFromXML("passive");
                break;
            case "time":
                _popup.transform.Find("Condition Description").GetComponent<Text>().text
                    = string.Format(LoadStringData.instance.LoadStringDataFromXML("str_desc_skill_condition_time"),
                    LoadSkillData.instance.dicSkills[id].conditionDetail);
                break;
            case "attackCount":
                _popup.transform.Find("Condition Description").GetComponent<Text>().text
                    = string.Format(LoadStringData.instance.LoadStringDataFromXML("str_desc_skill_condition_attack_count"),
                    LoadSkillData.instance.dicSkills[id].conditionDetail);
                break;
            case "attackedCount":
                _popup.transform.Find("Condition Description").GetComponent<Text>().text
                    = string.Format(LoadStringData.instance.LoadStringDataFromXML("str_desc_skill_condition_attacked_count"),
                    LoadSkillData.instance.dicSkills[id].conditionDetail);
                break;
        }

        AddBackKeyResponse(_popup);
    }


    /// <summary>
    /// Unlike the basic variant, all filling is delegated to PopupSkillDetail using only the id.
    /// </summary>
    public void OpenSkillDetailPopup(string id)
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(skillDetailPopup, popupParent);
        popup.GetComponent<PopupSkillDetail>().SetPopupSkillDetail(id);
        AddBackKeyResponse(popup);
    }


    public void OpenSkillDetailPopupOnAdventure(string id)
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(skillDetailOnAdventure, popupParent);
        // localPosition is relative to popupParent; y of -490 places this copy below centre, while
        // the shop variant puts the same prefab at the centre.
        popup.transform.localPosition = new Vector2(0, -490f);
        popup.GetComponent<SkillDetailOnAdventure>().SetSkillDetailOnAdventure(id);
        AddBackKeyResponse(popup);
    }


    public void OpenSkillDetailPopupOnShop(string id)
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(skillDetailOnAdventure, popupParent);
        popup.transform.localPosition = new Vector2(0, 0);
        popup.GetComponent<SkillDetailOnAdventure>().SetSkillDetailOnAdventure(id);
        AddBackKeyResponse(popup);
    }


    /// <summary>
    /// These equipment and reward openers share one shape: panel, prefab, the prefab component's
    /// setup call with the caller's data, then back-key registration.
    /// </summary>
    public void OpenEquipmentGoodsDetailPopup(string equipmentId)
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(equipmentGoodsDetailPopup, popupParent);
        popup.GetComponent<PopupEquipmentGoodsDetail>().SetPopup(equipmentId);
        AddBackKeyResponse(popup);
    }

    
    public void OpenEquipmentDetailPopup(Equipment data)
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(equipmentDetailPopup, popupParent);
        popup.GetComponent<PopupEquipmentDetail>().SetPopupEquipmentDetail(data);
        AddBackKeyResponse(popup);
    }

    
    public void OpenEquipmentUpgradePopup(LoadEquipmentUpgradeData.EquipmentUpgradeData data, Equipment equipmentData)
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(equipmentUpgradePopup, popupParent);
        popup.GetComponent<PopupEquipmentUpgrade>().SetPopup(data, equipmentData);
        AddBackKeyResponse(popup);
    }


    public void OpenEquipmentSellPopup(LoadEquipmentUpgradeData.EquipmentUpgradeData data, Equipment equipmentData)
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(equipmentSellPopup, popupParent);
        popup.GetComponent<PopupEquipmentSell>().SetPopup(data, equipmentData);
        AddBackKeyResponse(popup);
    }


    public void OpenSkillRewardIcon(string id)
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(skillRewardIcon, popupParent);
        popup.GetComponent<SkillRewardIcon>().SetSkillRewardIcon(id);
        AddBackKeyResponse(popup);
    }


    /// <summary>
    /// Result popup opened with no back panel and never registered with BackKeyManager here;
    /// PopupClearAdventure receives the clear flag, earned gold and crystal, and the booty list.
    /// </summary>
    public void OpenClearAdventurePopup(bool isClear, int getGold, int getCrystal, List<RewardData> booties)
    {
        GameObject popup = Instantiate(clearAdventurePopup, popupParent);
        popup.GetComponent<PopupClearAdventure>().SetPopupClearAdventure(isClear, getGold, getCrystal, booties);
    }


    public void OpenDungeonDetailPopup(LoadDungeonData.DungeonData data)
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(dungeonDetailPopup, popupParent);
        popup.GetComponent<PopupDungeonDetail>().SetPopup(data);
        AddBackKeyResponse(popup);
    }

    public void OpenDungeonEnemyInfoPopup(LoadDungeonData.DungeonData dungeonData)
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(dungeonEnemyInfoPopup, popupParent);
        popup.GetComponent<PopupDungeonEnemyInfo>().SetPopup(dungeonData);
        AddBackKeyResponse(popup);
    }


    /// <summary>
    /// Overload that forwards booties; the one below calls PopupClearDungeon.SetPopup with isClear
    /// alone, and neither adds a back panel or back-key registration.
    /// </summary>
    public void OpenClearDungeonPopup(bool isClear, List<RewardData> booties)
    {
        GameObject popup = Instantiate(clearDungeonPopup, popupParent);
        popup.GetComponent<PopupClearDungeon>().SetPopup(isClear, booties);
    }


    public void OpenClearDungeonPopup(bool isClear)
    {
        GameObject popup = Instantiate(clearDungeonPopup, popupParent);
        popup.GetComponent<PopupClearDungeon>().SetPopup(isClear);
    }

    
    public void OpenPvpPopup()
    {
        CautionBar("will_be_updated");
    }


    public void OpenPopupSetting()
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(popupSetting, popupParent);
        popup.GetComponent<PopupSetting>().SetPopup();
        AddBackKeyResponse(popup);
    }


    /// <summary>
    /// Language, lottery, skill shop and equipment shop popups get no setup call from here, only
    /// the panel and back-key pairing.
    /// </summary>
    public void OpenPopupChooseLanguage()
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(popupChooseLanguage, popupParent);
        AddBackKeyResponse(popup);
    }


    public void OpenPopupAdventure()
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(popupAdventure, popupParent);
        popup.GetComponent<PopupAdventure>().SetEpiInfo(DataController.Instance.arrivalEpisode);
        AddBackKeyResponse(popup);
    }


    public void OpenPopupLotteryShop()
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(popupLotteryShop, popupParent);
        AddBackKeyResponse(popup);
    }


    public void OpenPopupSkillShop()
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(popupSkillShop, popupParent);
        AddBackKeyResponse(popup);
    }


    public void OpenPopupEquipmentShop()
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(popupEquipmentShop, popupParent);
        AddBackKeyResponse(popup);
    }


    public void OpenPopupPurchaseGoods(GoodsData data)
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(popupPurchaseGoods, popupParent);
        popup.GetComponent<PopupPurchaseGoods>().OpenPopup(data);
        AddBackKeyResponse(popup);
    }


    /// <summary>
    /// Forwards an equipment number and icon object to PopupPurchaseGoods.OpenPopup; wiring is
    /// otherwise identical to the overload above.
    /// </summary>
    public void OpenPopupPurchaseGoods(GoodsData data, int equipmentNo, GameObject iconObj)
    {
        AddPopupBackPanel();
        GameObject popup = Instantiate(popupPurchaseGoods, popupParent);
        popup.GetComponent<PopupPurchaseGoods>().OpenPopup(data, equipmentNo, iconObj);
        AddBackKeyResponse(popup);
    }


    /// <summary>
    /// Transient notice with no back panel or back-key registration; desc is a string key. The fade
    /// coroutine runs on this manager, so deactivating or destroying the manager's GameObject stops
    /// the fade and leaves the bar showing.
    /// </summary>
    public void CautionBar(string desc)
    {
        GameObject caution = Instantiate(cautionBar, popupParent);
        caution.transform.Find("Text").GetComponent<Text>().text = LoadStringData.instance.LoadStringDataFromXML(desc);
        StartCoroutine(DirectionCautionBar(caution));
    }


    public IEnumerator DirectionCautionBar(GameObject bar)
    {
        Image forFadeImage = bar.GetComponent<Image>();
        Text forFadeText = bar.transform.Find("Text").GetComponent<Text>();
        // Starts opaque and drops 0.01 per frame, so the fade lasts about 100 frames (roughly 1.7
        // seconds at 60 fps) and depends on frame rate rather than elapsed time.
        float fades = 1;   // Alpha Value.
        while(fades > 0)
        {
            // Only alpha changes; RGB is reread from the current colour each frame, so the
            // prefab's tint is kept.
            Color fadeAlpha = new Color(forFadeImage.color.r, forFadeImage.color.g, forFadeImage.color.b, fades);
            Color fadeTextAlpha = new Color(forFadeText.color.r, forFadeText.color.g, forFadeText.color.b, fades);
            forFadeImage.color = fadeAlpha;
            forFadeText.color = fadeTextAlpha;
            fades -= 0.01f;
            yield return null;
        }
        // The last drawn frame has alpha near 0.01; the bar is then destroyed rather than left on
        // screen fully transparent.
        Destroy(bar);
    }


    /// <summary>
    /// Registers the panel with BackKeyManager before wiring it, so tapping the dimmed area calls
    /// UseBackKey, the same call the confirm and cancel buttons make.
    /// </summary>
    public void AddPopupBackPanel()
    {
        GameObject backPanel = Instantiate(popupBackPanel, popupParent);
        BackKeyManager.instance.AddBackPanel(backPanel);
        backPanel.GetComponent<Button>().onClick.RemoveAllListeners();
        backPanel.GetComponent<Button>().onClick.AddListener(
            delegate { BackKeyManager.instance.UseBackKey(); }
        );
    }


    /// <summary>
    /// Thin wrapper; callers pair it with AddPopupBackPanel, panel first and popup second, for each
    /// popup that is to be closed through UseBackKey.
    /// </summary>
    public void AddBackKeyResponse(GameObject obj)
    {
        BackKeyManager.instance.AddResponseObj(obj);
    }
}
