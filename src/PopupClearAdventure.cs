/*
 * Shows the result of an adventure area. SetPopupClearAdventure turns on the shared dark backdrop,
 * wires the buttons, fills in the win or lose text and the gold amount, then starts Direction.
 * Direction shows the titles, waits one second, reveals the gold row and starts SetBooties, which
 * adds one reward icon per second. Each button hands control to AdventureStageManager and then
 * destroys the popup, and OnDestroy hides the backdrop again, so SetPopupClearAdventure must run
 * before the popup is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupClearAdventure : MonoBehaviour
{
    /// <summary>
    /// Every entry gets the same win or lose string, and all of them are switched on together in
    /// Direction.
    /// </summary>
    public Text[] popupTitle;  // 팝업 타이틀

    public GameObject getGoldObj; // 재화 획득 오브젝트
    public GameObject getBootyObj; // 보상 획득 오브젝트
    public Image goldIconImg;  // 재화 획득 아이템 아이콘 이미지
    public Text getGoldValue;  // 획득 골드
    public Text getGoldText;  // 골드 획득 텍스트
    public Text bootyTitle;  // 획득한 전리품 타이틀
    public Transform bootyList;   // 전리품 표시 위치
    public Button retryButton;  // 다시하기 버튼
    public Button lobbyButton;  // 로비버튼
    public Button nextAreaButton;  // 다음 정찰 버튼

    // 추가팝업창
    GameObject popupBackPanel2;    // Canvas의 Popup Back Panel2

    public GameObject equipmentRewardIcon;    // 장비 UI    
    public GameObject propertyRewardIcon;    // 재화 UI        

    // 보상 정보
    List<RewardData> booties = new List<RewardData>();

    /// <summary>
    /// Runs whenever the object becomes active, so the background music stops and the triumph sound
    /// plays before SetPopupClearAdventure fills in any content, whether the area was won or lost.
    /// </summary>
    private void OnEnable()
    {
        // 로비의 BGM 끄고
        // 승리효과음을 재생
        SoundManager.instance.StopBGM();
        SoundManager.instance.PlaySFX("Final_Glorious_Triumph__10s",false,1f);
    }

    //팝업 세팅
    public void SetPopupClearAdventure(bool isClear, int getGold, int getCrystal, List<RewardData> booties)
    {
        // Canvas의 Popup Back Panel2 Set active 활성화
        popupBackPanel2 = GameObject.Find("Dialog Canvas").transform.Find("Popup Back Panel2").gameObject;
        // The backdrop stays on until OnDestroy turns it off; nothing else in this popup hides it.
        popupBackPanel2.SetActive(true);

        // 팝업 타이틀 다이렉팅
        retryButton.onClick.RemoveAllListeners();
        // Clearing first stops listeners from piling up if setup runs more than once on the same
        // instance, which would otherwise call RetryThisArea several times per click.
        retryButton.onClick.AddListener(delegate { RetryThisArea(); }); // 팝업 닫는 버튼 눌렀을때 클리어 팝업 닫기

        // 팝업 타이틀 다이렉팅
        lobbyButton.onClick.RemoveAllListeners();
        lobbyButton.onClick.AddListener(delegate { ReturnToLobby(); }); // 팝업 닫는 버튼 눌렀을때 클리어 팝업 로비버튼버튼

        // On a loss the booty title keeps its existing text and the next-area button is hidden, so
        // only retry and lobby remain.
        if (isClear)
        {
            // 승리시 출력될 텍스트
            for (int i = 0; i < popupTitle.Length; i++)
            {
                popupTitle[i].text = LoadStringData.instance.LoadStringDataFromXML("win");
            }
            bootyTitle.text = LoadStringData.instance.LoadStringDataFromXML("booty");

            // 승리시 다음정찰버튼 활성화
            nextAreaButton.gameObject.SetActive(true);
            nextAreaButton.onClick.RemoveAllListeners();
            nextAreaButton.onClick.AddListener(delegate { GoToNextArea(); });
        }
        else
        {
            for (int i = 0; i < popupTitle.Length; i++)
            {
                popupTitle[i].text = LoadStringData.instance.LoadStringDataFromXML("lose");
            }
            nextAreaButton.gameObject.SetActive(false);
        }

        // 클리어 보상 정보
        this.booties = booties;

        // 획득 골드
        SetGold(getGold);

        // 연출개시
        StartCoroutine(Direction());
    }

    // 팝업 연출
    IEnumerator Direction()
    {
        for (int i = 0; i < popupTitle.Length; i++)
        {
            popupTitle[i].gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(1f);

        getGoldObj.SetActive(true);

        // 획득 아이템    
        StartCoroutine(SetBooties(booties));
    }


    // 획득 던전 재화
    void SetGold(int getGold)
    {
        // 골드 텍스트 언어셋팅
        getGoldText.text = LoadStringData.instance.LoadStringDataFromXML("get_gold");

        // A zero or negative amount leaves getGoldValue showing whatever text it already had.
        if(getGold > 0)
        {
            getGoldValue.text = getGold.ToString();
        }
    }

    // 보상 아이템 표시
    IEnumerator SetBooties(List<RewardData> booties)
    {
        // An empty list hides the reward area at once; otherwise the entries are shown one at a
        // time.
        if (booties.Count > 0)
        {
            getBootyObj.SetActive(true);

            foreach (RewardData one in booties)
            {
                // 획득 장비 프리팹 생성
                GameObject booty;
                // Equipment builds the equipment icon prefab and every other handled target the
                // property icon prefab; a target not listed here creates nothing, but the loop
                // still waits its full second.
                switch (one.target)
                {
                    case "gold":
                        booty = Instantiate(propertyRewardIcon, bootyList);

                        // 아이콘 정보 표시
                        booty.GetComponent<PropertyRewardIconController>().SetRewardIcon(one);
                        break;
                    case "crystal":
                        booty = Instantiate(propertyRewardIcon, bootyList);

                        // 아이콘 정보 표시
                        booty.GetComponent<PropertyRewardIconController>().SetRewardIcon(one);
                        break;
                    case "dungeon_ticket":
                        booty = Instantiate(propertyRewardIcon, bootyList);

                        // 아이콘 정보 표시
                        booty.GetComponent<PropertyRewardIconController>().SetRewardIcon(one);
                        break;
                    case "equipment":
                        booty = Instantiate(equipmentRewardIcon, bootyList);

                        // 아이콘 정보 표시
                        booty.GetComponent<EquipmentRewardIcon>().SetIcon(one.target_id, one.amount);
                        break;
                }


                // Each icon is created before its wait, so three rewards appear at 0, 1 and 2
                // seconds after the gold row is shown.
                yield return new WaitForSeconds(1f);
            }
        }
        else
        {
            getBootyObj.SetActive(false);
        }
    }

    // 다시하기
    void RetryThisArea()
    {
        // The stage manager is called before the popup is destroyed, and OnDestroy then hides the
        // backdrop.
        AdventureStageManager.instance.RetryThisArea();

        Destroy(gameObject);
    }

    // 다음 지역으로
    void GoToNextArea()
    {
        // 모험의 최대단계
        int maxEpisodeNo = LoadAdventureEpisodeData.instance.dicData.Count;
        int currentAreaNo = AdventureStageManager.instance.currentAreaNo;
        int maxAreaNo = AdventureStageManager.instance.maxAreaNo;


        // 모든 지역을 클리어 했으면, 돌아가기
        if (AdventureStageManager.instance.currentEpiNo + 1 > maxEpisodeNo && currentAreaNo + 1 > maxAreaNo)
        {
            // 이 이상 모험의 에피소드와 단계는 진행 불가능 알림
            PopupManager.instance.CautionBar("caution_arrival_max_episode");
        }
        else
        {
            AdventureStageManager.instance.GoToNextArea();

            Destroy(gameObject);
        }
    }

    // 로비로 돌아가기
    void ReturnToLobby()
    {
        AdventureStageManager.instance.ReturnToLobby();

        Destroy(gameObject);
    }

    /// <summary>
    /// Hides the shared backdrop whichever button destroyed the popup.
    /// </summary>
    private void OnDestroy()
    {
        // 검은 배경 닫기
        popupBackPanel2.SetActive(false);
    }
}
