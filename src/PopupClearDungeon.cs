/*
 * Shows the result of a dungeon run, offering only a return to the lobby. SetPopup with a reward
 * list turns on the shared backdrop, sets the win or lose titles, stores the rewards and starts
 * Direction, which shows the titles, waits one second and then adds one reward icon every half
 * second through SetBooties. The overload without a list only turns on the backdrop, hides the
 * reward area and wires the lobby button, leaving the titles as they are. ReturnToLobby passes
 * control to DungeonManager and destroys the popup, and OnDestroy hides the backdrop again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupClearDungeon : MonoBehaviour
{
    public Text[] popupTitle;  // 팝업 타이틀

    public GameObject getBootyObj; // 보상 획득 오브젝트    
    public Text bootyTitle;  // 획득한 전리품 타이틀
    public Transform bootyList;   // 전리품 표시 위치

    public Button lobbyButton;  // 로비버튼    
    public Text lobbyButtonText; // 로비버튼 텍스트

    // 추가팝업창
    GameObject popupBackPanel2;    // Canvas의 Popup Back Panel2

    public GameObject equipmentRewardIcon;    // 장비 UI    
    public GameObject propertyRewardIcon;    // 재화 UI        

    // 보상 정보
    List<RewardData> booties = new List<RewardData>();

    /// <summary>
    /// Fires on activation, before either SetPopup overload runs, so the triumph sound plays even
    /// when the run was lost.
    /// </summary>
    private void OnEnable()
    {
        // 로비의 BGM 끄고
        // 승리효과음을 재생
        SoundManager.instance.StopBGM();
        SoundManager.instance.PlaySFX("Final_Glorious_Triumph__10s", false, 1f);
    }

    //팝업 세팅
    public void SetPopup(bool isClear, List<RewardData> booties)
    {
        // Canvas의 Popup Back Panel2 Set active 활성화
        popupBackPanel2 = GameObject.Find("Dialog Canvas").transform.Find("Popup Back Panel2").gameObject;
        popupBackPanel2.SetActive(true);
        
        // 팝업 타이틀 다이렉팅
        lobbyButton.onClick.RemoveAllListeners();
        lobbyButton.onClick.AddListener(delegate { ReturnToLobby(); }); // 팝업 닫는 버튼 눌렀을 때 로비로 돌아가기

        // On a loss the booty title keeps its existing text, but the rewards passed in are still
        // listed.
        if (isClear)
        {
            // 승리시 출력될 텍스트
            for (int i = 0; i < popupTitle.Length; i++)
            {
                popupTitle[i].text = LoadStringData.instance.LoadStringDataFromXML("win");
            }
            bootyTitle.text = LoadStringData.instance.LoadStringDataFromXML("booty");
        }
        else
        {
            // 패배시 출력될내용
            for (int i = 0; i < popupTitle.Length; i++)
            {
                popupTitle[i].text = LoadStringData.instance.LoadStringDataFromXML("lose");                
            }
            
        }

        // 클리어 보상 정보
        this.booties = booties;

        SetBooties(booties);

        // 연출개시
        StartCoroutine(Direction());
    }

    //팝업 세팅
    public void SetPopup(bool isClear)
    {
        // Canvas의 Popup Back Panel2 Set active 활성화
        popupBackPanel2 = GameObject.Find("Dialog Canvas").transform.Find("Popup Back Panel2").gameObject;
        popupBackPanel2.SetActive(true);

        // This overload has no rewards to list, and it never starts Direction.
        getBootyObj.SetActive(false);

        // 팝업 타이틀 다이렉팅
        lobbyButton.onClick.RemoveAllListeners();
        lobbyButton.onClick.AddListener(delegate { ReturnToLobby(); }); // 팝업 닫는 버튼 눌렀을 때 로비로 돌아가기
        
    }

    // 팝업 연출
    IEnumerator Direction()
    {
        for (int i = 0; i < popupTitle.Length; i++)
        {
            popupTitle[i].gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(1f);

        // 획득 아이템    
        StartCoroutine(SetBooties(booties));
    }

    // 던전 보상 표시
    IEnumerator SetBooties(List<RewardData> booties)
    {
        // An empty list hides the reward area; otherwise the rewards appear in list order.
        if (booties.Count > 0)
        {
            getBootyObj.SetActive(true);

            foreach (RewardData one in booties)
            {
                // 획득 장비 프리팹 생성
                GameObject booty;
                // Besides the adventure popup's targets, magicite is also accepted here. Equipment
                // builds the equipment icon prefab and every other case the property icon prefab;
                // an unlisted target is skipped but still waited for.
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
                    case "magicite":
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


                // Four rewards appear at 1, 1.5, 2 and 2.5 seconds after the titles are shown,
                // counting Direction's one-second pause.
                yield return new WaitForSeconds(0.5f);
            }
        }
        else
        {
            getBootyObj.SetActive(false);
        }
    }
    

    // 로비로 돌아가기
    void ReturnToLobby()
    {
        // DungeonManager is told first; destroying the popup then triggers OnDestroy, which hides
        // the backdrop.
        DungeonManager.instance.ReturnToLobby();

        Destroy(gameObject);
    }

    /// <summary>
    /// popupBackPanel2 is assigned only in SetPopup, so one of the overloads must have run before
    /// the popup is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        // 검은 배경 닫기
        popupBackPanel2.SetActive(false);
    }
}
