/*
 * Fills the five bottom-menu button labels once at Start with localized strings looked up by key
 * through LoadStringData. Every Text field must be assigned before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomMenu : MonoBehaviour
{
    public Text skillBtnText;
    public Text equipmentBtnText;
    public Text lobbyBtnText;
    public Text adventureBtnText;
    public Text dungeonBtnText;

    private void Start()
    {
        skillBtnText.text = LoadStringData.instance.LoadStringDataFromXML("skill");
        equipmentBtnText.text = LoadStringData.instance.LoadStringDataFromXML("equipment");
        lobbyBtnText.text = LoadStringData.instance.LoadStringDataFromXML("home");
        adventureBtnText.text = LoadStringData.instance.LoadStringDataFromXML("adventure");
        dungeonBtnText.text = LoadStringData.instance.LoadStringDataFromXML("dungeon");
    }
}
