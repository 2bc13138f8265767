/*
 * Builds the dungeon tab. On the first enable it sets the localized title, lays out one list bar
 * per dungeon entry and wires the shop button; on every enable it refreshes the ticket count. The
 * ticket plus handler opens a crystal purchase popup, and that popup's confirm callback spends
 * crystals and adds one ticket.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DungeonTapManager : MonoBehaviour {
    public Text dungeonTapTitle;
    public Transform dungeonListTrf;
    public GameObject dungeonList;
    public Button dungeonShopButton;
    public GameObject dungeonShop;

    public Text ticketCount;
    /// <summary>
    /// Cleared by SetDungeonList, so the title, bars and shop listener are set up only once for
    /// each component.
    /// </summary>
    bool isFirstOpen = true;

    private void OnEnable() {
        OpenDungeonTap();
    }

    private void OpenDungeonTap() {
        if(isFirstOpen) {
            dungeonTapTitle.text = LoadStringData.instance.LoadStringDataFromXML("dungeon");
            SetDungeonList();

            // Clearing the listeners first leaves a single shop listener on the button.
            dungeonShopButton.onClick.RemoveAllListeners();
            dungeonShopButton.onClick.AddListener(() => { OpenDungeonShop(); });
        }
        SetTicketCountText();
    }

    private void SetDungeonList() {
        int count = 0;
        foreach(KeyValuePair<int, LoadDungeonData.DungeonData> data in LoadDungeonData.instance.dicData) {
            GameObject bar = Instantiate(dungeonList, dungeonListTrf);
            // Bars step 300 units to the right from x=25, giving 25, 325, 625 and so on.
            bar.GetComponent<RectTransform>().anchoredPosition = new Vector2(25 + (300 * count), 0);
            bar.GetComponent<DungeonListBar>().SetBar(data.Value);

            // The container widens by 300 only from the third bar on, so its starting width holds
            // two bars.
            if(count > 1) {
                dungeonListTrf.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(dungeonListTrf.gameObject.GetComponent<RectTransform>().sizeDelta.x + 300, dungeonListTrf.gameObject.GetComponent<RectTransform>().sizeDelta.y);
            }
            count++;
        }
        isFirstOpen = false;
    }

    private void SetTicketCountText() {
        ticketCount.text = DungeonDataController.Instance.dungeonTicketCount.ToString();
    }

    private void OpenDungeonShop() {
        dungeonShop.SetActive(true);
    }

    public void ClickDungeonTicketPlusButton() {
        PopupManager.instance.OpenPopupPurchaseByProperty("str_title_dungeon_ticket_plus", "str_desc_dungeon_ticket_plus", PopupManager.Property.crystal, ConstantData.dungeon_ticket_price,
            () => {
                // Crystals are checked when the popup is confirmed, not when it opens.
                if(DataController.Instance.crystal >= ConstantData.dungeon_ticket_price) {
                    DataController.Instance.crystal -= ConstantData.dungeon_ticket_price;
                    DungeonDataController.Instance.dungeonTicketCount += 1;
                    SetTicketCountText();
                } else {
                    PopupManager.instance.CautionBar("need_more_crystal");
                }
            }
        );
    }

    private void OnDisable() {
    }
}
