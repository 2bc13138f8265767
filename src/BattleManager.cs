using UnityEngine;

public class BattleManager : MonoBehaviour {
	public static BattleManager instance = null;
	public float battleSpeed = 1;

	void Awake(){

		//인스턴스가 되는 오브젝트가 BattleManager 컴포넌트를 붙이고 있다면
		if (instance == null) {
			instance = this;
		}
	}
		
	// Use this for initialization
	void Start () {
		battleSpeed = 1;
	}

	public void ChangeBattleSpeed (float value, float time){

	}


}
