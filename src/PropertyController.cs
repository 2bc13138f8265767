/*
 * Shows the three currencies saved by DataController on the lobby's property bar. Every gold,
 * crystal and magicite setter of DataController calls LobbyPropertyBarUpdate, so the bar follows
 * each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropertyController : MonoBehaviour
{
    public static PropertyController instance = null;

    public Text goldText;
    public Text crystalText;
    public Text magiciteText;

    private void Awake()
    {
        if (PropertyController.instance == null)
        {
            PropertyController.instance = this;
        }
    }

    public void LobbyPropertyBarUpdate()
    {
        goldText.text = SingletonComponent<DataController>.Instance.gold.ToString();
        crystalText.text = SingletonComponent<DataController>.Instance.crystal.ToString();
        magiciteText.text = SingletonComponent<DataController>.Instance.magicite.ToString();
    }
}
