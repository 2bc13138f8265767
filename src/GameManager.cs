using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
	public static GameManager instance = null;

	public bool enabledBackKey = false;

	[HeaderAttribute("UI")]
	public string[] basicBgms;
	public GameObject openingObj;
	public Transform dialogTrf;

	void Awake(){
		//인스턴스가 되는 오브젝트가 GameManager 컴포넌트를 붙이고 있다면
		if (instance == null) {
			instance = this;
		}
		SingletonComponent<DataController>.Instance.RunApplicationCount++;
		if (SingletonComponent<DataController>.Instance.RunApplicationCount == 1) {
			OpeningScene ();
			SingletonComponent<DataController>.Instance.SaveHireHero (ConstantData.firstHeroId);
		}
	}

	// Use this for initialization
	void Start () {
		//스킬의 기본 잠금해제 처리를 여기에서 함
		if (SingletonComponent<DataController>.Instance.RunApplicationCount == 1) {			
			foreach (System.Collections.Generic.KeyValuePair<string, LoadSkillData.SkillData> skillEntry in LoadSkillData.instance.dicSkills) {
				if (skillEntry.Value.type == "basic") {
					SingletonComponent<SkillDataController>.Instance.SaveSkillUnlockInfo (skillEntry.Key);
				}
			}
		}

		//앱 시작시 게임 서비스 연동 - 최초 실행이 아닐 때 게임 서비스로 로그인 시도
		if (SingletonComponent<DataController>.Instance.RunApplicationCount != 1) {
			GooglePlayServiceManager.Instance.SignIn ();
		}
		//각 재화 정보 불러오기
		PropertyController.instance.LobbyPropertyBarUpdate ();
		//나머지 필요한 처리
		PlayBasicBgm ();
		enabledBackKey = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) && enabledBackKey){
			BackKeyManager.instance.UseBackKey();
		}

#if UNITY_EDITOR
		//치트
		if (Input.GetKeyDown (KeyCode.S)) {
			//돈 챙기기
			SingletonComponent<DataController>.Instance.gold += 10000;
			SingletonComponent<DataController>.Instance.crystal += 10000;
			SingletonComponent<DataController>.Instance.magicite += 10000;
		}
		if (Input.GetKeyDown (KeyCode.Q)) {
			//데이터 초기화
			PlayerPrefs.DeleteAll ();
		}
#endif
	}

	public void PlayBasicBgm(){
		SoundManager.instance.ChangeBGM (basicBgms[0]);
	}

	void OnApplicationPause(bool pause){
		bool isInBackground = false;
		//백그라운드로 갈때
		if(pause){
			isInBackground = true;
		}
		//포어그라운드로 갈 떄
		else if (isInBackground){
			isInBackground = false;
		}
	}

	public void RestartGame(){
		SceneManager.LoadScene (0);
	}

	void OpeningScene(){
		Instantiate<GameObject>(openingObj,dialogTrf);
	}

	public void Cheat(){
		//돈 챙기기
		SingletonComponent<DataController>.Instance.gold += 99999999;
		SingletonComponent<DataController>.Instance.crystal += 999999;
		SingletonComponent<DataController>.Instance.magicite += 999999;

		SingletonComponent<DataController>.Instance.arrivalEpisode = 15;
		SingletonComponent<DataController>.Instance.SaveArrivalArea(15,5);

		SingletonComponent<RewardMessenger>.Instance.DeliverReward(SingletonComponent<RewardMessenger>.Instance.SetReward("legend_set"));
	}
}
