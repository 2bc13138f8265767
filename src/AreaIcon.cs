/*
 * Binds one area button to its number and lock state. Unlocked areas hide the lock and, on click,
 * open the Battle Adventure menu and that area's first adventure stage. Locked areas show the lock
 * and get no click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class AreaIcon : MonoBehaviour
{
    private int areaNo;
    
    public Text areaText;
    public GameObject lockedIcon;
    public Button areaButton;

    public void SetAreaIcon(int epiNo, int areaNo, bool isUnlock)
    {
        this.areaNo = areaNo;
        this.areaText.text = areaNo.ToString();
        if(isUnlock)
        {
            this.lockedIcon.SetActive(false);
            this.areaButton.onClick.RemoveAllListeners();
            // The lambda captures epiNo and areaNo from this call, so each button keeps its own
            // area.
            this.areaButton.onClick.AddListener(() => 
            {
                LobbyManager.Instance.SelectMenuOn("Battle Adventure");
                AdventureStageManager.instance.OpenFirstAdventureStage(epiNo, areaNo);
            });
        }
        else
        {
            this.lockedIcon.SetActive(true);
            this.areaButton.onClick.RemoveAllListeners();
        }
    }
}
