/*
 * Shows a paged shop of magicite goods, one page per shop step, whenever the object is enabled.
 * Opening reads the player's dungeon step, builds that step's goods and sets the texts and exit
 * handler. The plus and minus methods page through steps with wrap-around. Each rebuild destroys
 * the previous page's icons before creating new ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DungeonShop : MonoBehaviour
{
    public GameObject dungeonShop;
    public Text titleText;
    public Transform listTrfLane1;
    public Transform listTrfLane2;
    public GameObject magiciteGoodsIcon;
    public Button exitButton;
    public Text exitButtonText;
    public Text dungeonShopStepText;
    private int dungeonStep;
    private int currentDungeonShopStep;
    private int maxDungeonShopStep;
    /// <summary>
    /// Icons spawned for the shown page; DestroyGoods empties this before every rebuild.
    /// </summary>
    private List<GameObject> dungeonGoods = new List<GameObject>();
    private void OnEnable()
    {
        OpenDungeonShop();
    }
    private void OpenDungeonShop()
    {
        DestroyGoods();
        dungeonStep = SingletonComponent<DungeonDataController>.Instance.dungeonStep;
        currentDungeonShopStep = dungeonStep;
        #region FindMaxStepValue
        // Ends holding the step of the last entry enumerated; with an empty dictionary the
        // previous value is kept.
        foreach (var goodsValue in LoadMagiciteGoodsData.instance.dicData)
        {
            maxDungeonShopStep = goodsValue.Value.step;
        }
        #endregion
        titleText.text = LoadStringData.instance.LoadStringDataFromXML("title_dungeon_shop");
        exitButtonText.text = LoadStringData.instance.LoadStringDataFromXML("exit");
        // Clearing first keeps listeners from stacking each time the shop is enabled.
        exitButton.onClick.RemoveAllListeners();
        exitButton.onClick.AddListener(() => ExitDungeonShop());
        CreateGoods();
        SetDungeonShopStepText();
    }
    private void CreateGoods()
    {
        int iconCount = 0;
        foreach (var goodsValue in LoadMagiciteGoodsData.instance.dicData)
        {
            if (goodsValue.Value.step == currentDungeonShopStep)
            {
                GameObject magiciteGoods;
                // The first three matching goods fill lane one, and the fourth onward go to lane
                // two.
                if (iconCount < 3)
                {
                    magiciteGoods = Instantiate(magiciteGoodsIcon, listTrfLane1);
                }
                else
                {
                    magiciteGoods = Instantiate(magiciteGoodsIcon, listTrfLane2);
                }
                magiciteGoods.GetComponent<MagiciteGoodsIcon>().SetIcon(goodsValue.Value);
                magiciteGoods.GetComponent<MagiciteGoodsIcon>().no = iconCount;
                // iconCount restarts at zero on every page, so saved goods are keyed by their
                // position on the shown step.
                GoodsDataController.Instance.SaveMagiciteGoods(iconCount, goodsValue.Value);
                // Steps beyond the player's reached dungeon step are shown locked.
                if (currentDungeonShopStep > dungeonStep)
                {
                    magiciteGoods.GetComponent<MagiciteGoodsIcon>().LockIcon();
                }
                dungeonGoods.Add(magiciteGoods);
                iconCount++;
            }
        }
    }
    private void DestroyGoods()
    {
        for (int i = 0; i < dungeonGoods.Count; i++)
        {
            Destroy(dungeonGoods[i]);
        }
        dungeonGoods.Clear();
    }
    private void SetDungeonShopStepText()
    {
        dungeonShopStepText.text = currentDungeonShopStep + " / " + maxDungeonShopStep;
    }
    public void MinusDungeonShopStep()
    {
        currentDungeonShopStep--;
        // Wraps below one to the last step: with max 5, step 1 goes to 5.
        if (currentDungeonShopStep < 1)
        {
            currentDungeonShopStep = maxDungeonShopStep;
        }
        DestroyGoods();
        CreateGoods();
        SetDungeonShopStepText();
    }
    public void PlusDungeonShopStep()
    {
        currentDungeonShopStep++;
        // Wraps past the max back to one: with max 5, step 5 goes to 1.
        if (currentDungeonShopStep > maxDungeonShopStep)
        {
            currentDungeonShopStep = 1;
        }
        DestroyGoods();
        CreateGoods();
        SetDungeonShopStepText();
    }
    private void ExitDungeonShop()
    {
        dungeonShop.SetActive(false);
    }
}
