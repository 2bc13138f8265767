/*
 * Subscribes an empty handler to the sibling Stat's CharacterDie event in Start and unsubscribes
 * it in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof(Stat))]
public class GiveBooty : MonoBehaviour {
	private Stat stat;
	private void Start(){
		stat = GetComponent<Stat>();
		stat.CharacterDie += GiveBootyForPlayer;
	}
	private void GiveBootyForPlayer(){}
	private void OnDestroy(){
		stat.CharacterDie -= GiveBootyForPlayer;
	}
}
