/*
 * Lists every level whose group matches the chosen dungeon's id, stacking one bar per match
 * downward from the top of the list transform, and makes the exit button run the shared back-key
 * action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupDungeonDetail : MonoBehaviour
{
    public GameObject dungeonDetailListBar;
    public Transform dungeonDetailListTrf;

    public Button exitButton;
    public Text exitButtonText;

    public void SetPopup(LoadDungeonData.DungeonData data)
    {
        // Only matching levels are counted, so the bars stay contiguous: the third match sits at y
        // = -490 no matter how many other levels come before it in dicData.
        int index = 0;
        foreach (KeyValuePair<int, LoadDungeonLevelData.DungeonLevelData> one in LoadDungeonLevelData.instance.dicData)
        {            
            if (one.Value.group == data.id)
            {
                GameObject bar = Instantiate(dungeonDetailListBar, dungeonDetailListTrf);
                bar.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, (-245) * index);
                bar.GetComponent<DungeonDetailListBar>().SetBar(data, one.Value);

                index++;
            }
        }

        exitButtonText.text = LoadStringData.instance.LoadStringDataFromXML("exit");
        exitButton.onClick.RemoveAllListeners();
        exitButton.onClick.AddListener(delegate { BackKeyManager.instance.UseBackKey();});
    }

    
}
