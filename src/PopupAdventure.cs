using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class PopupAdventure : MonoBehaviour
{
    int epiNo;
    public Text epiNoText;
    public Text epiName;
    public Image epiImage;
    public GameObject lockedIcon;
    public Button epiRightArrow;
    public Button epiLeftArrow;

    int areaNo;
    int maxAreaNo;
    int arrivalAreaNo;
    public Text areaText;
    public Button areaRightArrow;
    public Button areaLeftArrow;

    public Button enterButton;
    public Button exitButton;
    public Text enterButtonText;
    public Text exitButtonText;

    bool isFirstOpen = true;

    public void SetEpiInfo(int _epiNo)
    {
        epiNo = _epiNo;
        epiNoText.text = "Area" + " " + _epiNo;
        epiName.text = LoadStringData.instance.LoadStringDataFromXML(LoadAdventureEpisodeData.instance.dicData[_epiNo].episode_name);

        string str_imageName = LoadAdventureEpisodeData.instance.dicData[_epiNo].episode_icon;
        epiImage.sprite = Resources.Load<Sprite>("Sprites/Icons/Area/" + str_imageName);

        if (epiNo <= SingletonComponent<DataController>.Instance.arrivalEpisode) lockedIcon.SetActive(false);
        else lockedIcon.SetActive(true);

        enterButtonText.text = LoadStringData.instance.LoadStringDataFromXML("enter");
        exitButtonText.text = LoadStringData.instance.LoadStringDataFromXML("exit");

        if (isFirstOpen)
        {
            arrivalAreaNo = SingletonComponent<DataController>.Instance.LoadArrivalArea(epiNo);
            SetAreaInfo(arrivalAreaNo);
            areaNo = arrivalAreaNo;
            isFirstOpen = false;
            
        }
        else areaNo = 1;
        SetAreaInfo(areaNo);
    }

    public void SetAreaInfo(int _areaNo)
    {
        arrivalAreaNo = SingletonComponent<DataController>.Instance.LoadArrivalArea(epiNo);
        foreach (KeyValuePair<int, LoadAdventureAreaData.AreaData> areaData in LoadAdventureAreaData.instance.dicData)
        {
            if (areaData.Value.episode == epiNo)
            {
                maxAreaNo = areaData.Value.area;
            }
        }
        if (arrivalAreaNo > maxAreaNo) arrivalAreaNo = maxAreaNo;
        areaText.text = _areaNo + " / " + maxAreaNo;
    }

    public void ClickEpiRightArrow()
    {
        if (epiNo < LoadAdventureEpisodeData.instance.dicData.Count) epiNo += 1;
        else if (epiNo == LoadAdventureEpisodeData.instance.dicData.Count) epiNo = 1;

        SetEpiInfo(epiNo);
    }

    public void ClickEpiLeftArrow()
    {
        if (epiNo > 1) epiNo -= 1;
        else if (epiNo == 1) epiNo = LoadAdventureEpisodeData.instance.dicData.Count;
        
        SetEpiInfo(epiNo);
    }

    public void ClickAreaRightArrow()
    {
        if (areaNo < arrivalAreaNo) areaNo += 1;
        else if (areaNo == arrivalAreaNo) areaNo = 1;

        SetAreaInfo(areaNo);
    }

    public void ClickAreaLeftArrow()
    {
        if (areaNo > 1) areaNo -= 1;
        else if (areaNo == 1) areaNo = arrivalAreaNo;

        SetAreaInfo(areaNo);
    }

    public void ClickEnterButton()
    {
        if (epiNo <= SingletonComponent<DataController>.Instance.arrivalEpisode)
        {
            BackKeyManager.instance.UseBackKey();
            LobbyManager.Instance.SelectMenuOn("Battle Adventure");

            AdventureStageManager.instance.OpenFirstAdventureStage(epiNo, areaNo);
        }
        else PopupManager.instance.CautionBar("do_not_enter_this_episode");
    }

    public void ClickExitButton()
    {
        BackKeyManager.instance.UseBackKey();
    }
}
