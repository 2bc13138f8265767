/*
 * Spawns a chest prefab under the dialog transform and passes it rewards and chest type, reachable
 * through a static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardDirectionManager : MonoBehaviour
{
    public static RewardDirectionManager instance = null;

    public Transform dialogTrf;
    public GameObject backPanel;

    public GameObject chestObj;

    private void Awake()
    {
        // The first object to wake keeps the instance; later copies don't replace it.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void RunRewardChestDirection(List<RewardData> data, Chest.Type type)
    {
        var go = Instantiate(chestObj, dialogTrf);
        go.GetComponent<Chest>().SetChest(data, type);
    }
}
