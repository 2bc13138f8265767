/*
 * Fills an enemy info popup from one dungeon record: its character sprite, its localized name, the
 * reward slots and a confirm button that runs the shared back-key action. SetRewards walks the
 * record's parallel reward arrays and switches on one preset reward slot per entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupDungeonEnemyInfo : MonoBehaviour
{
    public Image iconImg;    // 만화, 케릭터 이미지
    public Text enemyName;    // 적의 이름    
    public GameObject[] skills;    // 던전이 가지고 있는 기술    
    public GameObject[] rewards;
    public Text rewardTitle;
    public Button confirmBtn;
    public Text confirmBtnText;

    public void SetPopup(LoadDungeonData.DungeonData dungeonData)
    {
        // 이미지 가져오기
        iconImg.sprite = Resources.Load<Sprite>("Sprites/Icons/Character/"+dungeonData.icon_resource);

        // 몬스터 이름
        enemyName.text = LoadStringData.instance.LoadStringDataFromXML(dungeonData.str_name);

        // 보상
        rewardTitle.text = LoadStringData.instance.LoadStringDataFromXML("reward");

        SetRewards(dungeonData);

        // 버튼
        confirmBtnText.text = LoadStringData.instance.LoadStringDataFromXML("confirm");
        confirmBtn.onClick.RemoveAllListeners();
        confirmBtn.onClick.AddListener(delegate { BackKeyManager.instance.UseBackKey(); });
    }

    // 보상 세팅
    void SetRewards(LoadDungeonData.DungeonData data)
    {
        // reward_icon_type, reward_icon, reward_count and reward_desc are read at the same index
        // as reward_id, and rewards needs at least as many slots. Slots past the count are never
        // switched on here.
        for (int i = 0; i < data.reward_id.Length; i++)
        {
            rewards[i].SetActive(true);
            // 던전 보상
            switch (data.reward_icon_type[i])
            {
                // 재화
                case "property":
                    rewards[i].transform.Find("Icon").Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/Property/" + data.reward_icon[i]);
                    rewards[i].transform.Find("Icon").Find("Image").GetComponent<RectTransform>().sizeDelta = new Vector2(70, 70);
                    break;
                // 장비
                case "equipment":
                    rewards[i].transform.Find("Icon").Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/Equipment/" + data.reward_icon[i]);
                    break;
                // 상자
                case "lottery":
                    rewards[i].transform.Find("Icon").Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Chest/" + data.reward_icon[i]);                    
                    rewards[i].transform.Find("Icon").Find("Image").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 15);
                    break;
                // 스킬
                case "skill":
                    rewards[i].transform.Find("Icon").Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Icons/Skill/" + data.reward_icon[i]);
                    break;
            }

            // 보상 설명
            if (data.reward_count[i] == 1)
            {
                rewards[i].transform.Find("Description").GetComponent<Text>().text = LoadStringData.instance.LoadStringDataFromXML(data.reward_desc[i]);                
            }
            else
            {
                rewards[i].transform.Find("Description").GetComponent<Text>().text = LoadStringData.instance.LoadStringDataFromXML(data.reward_desc[i]) + " " + data.reward_count[i];
            }
        }
    }

}
