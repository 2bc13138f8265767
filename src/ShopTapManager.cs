/*
 * Registers the first awakened instance as the static instance; holds no other state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTapManager : MonoBehaviour
{
    public static ShopTapManager instance = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
