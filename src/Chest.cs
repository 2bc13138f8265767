/*
 * Shows a reward chest popup. SetChest picks the closed and opened sprites by chest type, shows a
 * shared back panel and waits for a click. A click plays the open animation, then OpenChest spawns
 * one reward icon per entry, 0.2 s apart. Last, it shows a confirm button that destroys the chest
 * and hides the back panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Chest : MonoBehaviour
{
    public enum Type
    {
        iron,
        rare,
        gold
    }
    public Button chestBtn;
    public Animator chestAnimator;
    public Image closedImg;
    public Image openedImg;
    public Button confirmBtn;
    public Text confirmBtxText;
    public GameObject receivePanel;
    public GameObject rewardIcon;
    GameObject backPanel;
    public GameObject rewardsListLane1;
    public GameObject rewardsListLane2;

    public void SetChest(List<RewardData> data, Type type)
    {
        // Looked up by name on each call. The scene needs a Dialog Canvas with a child named Popup
        // Back Panel2, or this throws a NullReferenceException.
        backPanel = GameObject.Find("Dialog Canvas").transform.Find("Popup Back Panel2").gameObject;
        backPanel.SetActive(true);
        // Sprite paths use the enum name, so gold loads Sprites/Chest/gold_closed.
        closedImg.sprite = Resources.Load<Sprite>("Sprites/Chest/" + type.ToString() + "_closed");
        openedImg.sprite = Resources.Load<Sprite>("Sprites/Chest/" + type.ToString() + "_opened");
        confirmBtxText.text = LoadStringData.instance.LoadStringDataFromXML("confirm");
        chestAnimator.SetTrigger("Normal");
        chestBtn.onClick.AddListener(() =>
        {
            StartCoroutine(OpenChest(data));
        });
    }

    IEnumerator OpenChest(List<RewardData> data)
    {
        SoundManager.instance.PlaySFX("se_gacha", false, 1);
        chestAnimator.SetTrigger("Pressed");
        // Disabled right away so a second click cannot start another opening.
        chestBtn.interactable = false;
        float animLength = chestAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.length;
        yield return new WaitForSeconds(animLength);
        receivePanel.SetActive(true);
        // Lane 1 holds the first three rewards and lane 2 the rest. Five rewards put three on lane
        // 1 and two on lane 2.
        if (data.Count > 3)
        {
            rewardsListLane1.SetActive(true);
            rewardsListLane2.SetActive(true);
        }
        else
        {
            rewardsListLane1.SetActive(true);
            rewardsListLane2.SetActive(false);
        }

        for (int i = 0; i < data.Count; i++)
        {
            GameObject _rewardIcon;
            if (i < 3)
            {
                _rewardIcon = GameObject.Instantiate(rewardIcon, rewardsListLane1.transform);
            }
            else
            {
                _rewardIcon = GameObject.Instantiate(rewardIcon, rewardsListLane2.transform);
            }

            _rewardIcon.GetComponent<PropertyRewardIconController>().SetRewardIcon(data[i]);
            yield return new WaitForSeconds(0.2f);

        }

        confirmBtn.gameObject.SetActive(true);
        // Clearing first leaves exactly one close handler.
        confirmBtn.onClick.RemoveAllListeners();
        confirmBtn.onClick.AddListener(() =>
        {
            Destroy(this.gameObject);
            backPanel.SetActive(false);
        });
    }
}
