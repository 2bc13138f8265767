/*
 * Fills a language picker with one button per value of the LoadStringData.Language enum, plus an
 * exit button. Picking a language sets it on LoadStringData and restarts the game. Exit goes
 * through BackKeyManager's back-key handling. The whole setup runs on every enable, so labels and
 * listeners are rebuilt each time the popup opens.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChooseLanguage : MonoBehaviour
{
    public Button exitBtn;
    public Text exitBtnText;

    public List<Button> languageBtns = new List<Button>();
    public List<Text> languageBtnTexts = new List<Text>();

    void OnEnable()
    {

        SetPopup();
    }

    void SetPopup()
    {
        List<LoadStringData.Language> languages = System.Enum.GetValues(typeof(LoadStringData.Language)).Cast<LoadStringData.Language>().ToList();

        // Needs languageBtns and languageBtnTexts to hold at least as many entries as the enum has
        // values; any extra buttons are left untouched.
        for (var i = 0; i < languages.Count; i++)
        {
            // Copied into a loop-local so each lambda keeps its own language rather than the
            // shared counter.
            var _language = languages[i];
            languageBtns[i].gameObject.SetActive(true);
            languageBtns[i].onClick.RemoveAllListeners();
            languageBtns[i].onClick.AddListener(()=>
            {
                LoadStringData.instance.SetLanguage(_language);
                GameManager.instance.RestartGame();
            });
            languageBtnTexts[i].text = languages[i].ToString();
        }

        exitBtnText.text = LoadStringData.instance.LoadStringDataFromXML("exit");

        exitBtn.onClick.RemoveAllListeners();
        exitBtn.onClick.AddListener(() =>
            {
                BackKeyManager.instance.UseBackKey();
            });

    }
}
