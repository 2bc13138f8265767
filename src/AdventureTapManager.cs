/*
 * Shows one adventure episode at a time: its localized title and its area buttons, which are
 * active up to the episode's highest area and marked reached or not from saved progress. Each
 * enable resets the shown episode to the saved arrival episode, and the plus and minus handlers
 * step through episodes with wrap-around, rebuilding the view after each change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdventureTapManager : MonoBehaviour {
    int epiNo, arrivalEpiNo, arrivalAreaNo, maxAreaNo;
    public GameObject[] areaButtons;
    public Text epiTitle;

    private void OnEnable() {
        SetSavedEpiNo();

        OpenAdventureTap();
        HeroTapManager.instance.SetHeroModel(DataController.Instance.LoadCurrentParticipateHero());
    }

    private void OpenAdventureTap() {
        SetEpiTitle();
        SetAreaInfo();
        SetAreaButtons();
    }

    private void SetEpiTitle() {
        epiTitle.text = LoadStringData.instance.LoadStringDataFromXML(LoadAdventureEpisodeData.instance.dicData[epiNo].episode_name);
    }

    private void SetAreaButtons() {
           for(int i = 0; i<areaButtons.Length; i++) {
            if(i + 1 <= maxAreaNo) {
                areaButtons[i].SetActive(true);

                // Reached means the area is within the shown episode's arrival area and the shown
                // episode is not past the arrival episode; e.g. arrival area 3 out of five areas
                // marks buttons 1–3 reached and 4–5 not.
                if(i + 1 <= arrivalAreaNo && arrivalEpiNo >= epiNo) {
                    areaButtons[i].GetComponent<AreaIcon>().SetAreaIcon(epiNo, i + 1, true);
                } else {
                    areaButtons[i].GetComponent<AreaIcon>().SetAreaIcon(epiNo, i + 1, false);
                }
            } else {
                areaButtons[i].SetActive(false);
            }
       }
    }

    private void SetSavedEpiNo() {
        epiNo = DataController.Instance.arrivalEpisode;
        arrivalEpiNo = DataController.Instance.arrivalEpisode;
    }

    private void SetAreaInfo() {
        arrivalAreaNo = DataController.Instance.LoadArrivalArea(epiNo);
        maxAreaNo = 0;
        // maxAreaNo ends as the area of the last matching entry in enumeration order; if no entry
        // matches, it stays 0 and every button is hidden.
        foreach(KeyValuePair<int, LoadAdventureAreaData.AreaData> data in LoadAdventureAreaData.instance.dicData) {
            if(data.Value.episode == epiNo) {
                maxAreaNo = data.Value.area;
            }
        }
    }

    public void PlusEpisodeNumber() {
        if(epiNo < LoadAdventureEpisodeData.instance.dicData.Count) {
            epiNo += 1;
        } else if(epiNo == LoadAdventureEpisodeData.instance.dicData.Count) {
            epiNo = 1;
        }
        OpenAdventureTap();
    }

    public void MinusEpisodeNumber() {
        if(epiNo > 1) {
            epiNo -= 1;
        } else if(epiNo == 1) {
            epiNo = LoadAdventureEpisodeData.instance.dicData.Count;
        }
        OpenAdventureTap();
    }

    private void OnDisable() {
    }
}
