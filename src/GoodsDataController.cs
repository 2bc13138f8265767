/// <summary>
/// 상점 물품 구매시 상점을 새로시작했을때 저장된 파일로부터 정보를 불러옴
/// 
/// </summary>

using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// Picks and remembers the magicite shop's goods. Each numbered slot stores a goods id, with 0
/// meaning empty, and an empty slot is filled on demand by a random pick from the goods that fit
/// the current step.
/// </summary>
public class GoodsDataController : SingletonComponent<GoodsDataController>
{

    public int magiciteGoodsStep
    {
        get
        {
            return PlayerPrefs.GetInt("MagiciteGoodsStep", 1);
        }

        set
        {
            PlayerPrefs.SetInt("MagiciteGoodsStep", value);
        }
    }

    public void SaveMagiciteGoods(int no, MagiciteGoodsData data)
    {
        PlayerPrefs.SetInt("MagiciteGoodsList" + no, data.id);
    }

    public MagiciteGoodsData LoadMagiciteGoods(int no)
    {
        int goodsId = PlayerPrefs.GetInt("MagiciteGoodsList" + no, 0);

        // An empty slot is filled and saved right away, so the first load of a slot also chooses
        // its goods; the result is null when nothing qualifies.
        if (goodsId == 0)
        {
            return SetMagiciteGoods(no);
        }

        return LoadMagiciteGoodsData.instance.dicData[goodsId];
    }

    public MagiciteGoodsData SetMagiciteGoods(int no)
    {
        List<MagiciteGoodsData> availableList = new List<MagiciteGoodsData>();        
        List<int> idList = new List<int>();

        for (int i = 0; i < ConstantData.magicite_goods_list_count; i++)
        {
            // A snapshot of every slot's id, used to keep one goods item from appearing in two
            // slots.
            idList.Add(PlayerPrefs.GetInt("MagiciteGoodsList" + i, 0));
        }

        foreach (System.Collections.Generic.KeyValuePair<int, MagiciteGoodsData> goodsEntry in LoadMagiciteGoodsData.instance.dicData)
        {
            // Goods qualify within a window of three steps ending at the current one: with step 5,
            // steps 3, 4 and 5 are eligible.
            if (goodsEntry.Value.step <= magiciteGoodsStep && goodsEntry.Value.step >= magiciteGoodsStep-2)
            {                
                if (!SingletonComponent<SkillDataController>.Instance.LoadSkillUnlockInfo(goodsEntry.Value.goods_id))
                {                    
                    bool overlapped = false;
                    for(int i = 0; i < ConstantData.magicite_goods_list_count; i++)
                    {
                        // The slot being refilled is skipped, so its current goods may be picked
                        // again.
                        if (i != no)
                        {
                            if (goodsEntry.Value.id == idList[i])
                            {
                                overlapped = true;                         
                            }
                        }
                    }
                    if (overlapped == false)
                    {
                        availableList.Add(goodsEntry.Value);
                    }
                }
            }
        }

        // Nothing is saved when no goods qualify, so the slot stays 0 and the next load tries
        // again.
        if (availableList.Count == 0) return null;
        // The int overload of Range excludes the upper bound, so the index always falls within the
        // list.
        int randomNumber = UnityEngine.Random.Range(0, availableList.Count);        
        SaveMagiciteGoods(no, availableList[randomNumber]);

        return availableList[randomNumber];
    }
}
