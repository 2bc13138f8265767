/*
 * Loads the lottery table from the bundled lottery_data XML into dicLottery when the component
 * wakes, one LotteryData per row keyed by its integer id. It also declares the top-level
 * RewardData struct.
 */
using System.Collections.Generic;
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Not the same type as LoadRewardData.RewardData; inside LoadRewardData the nested struct of that
/// name hides this one.
/// </summary>
public struct RewardData
{
    public string target;      //보상 타겟
    public string target_id;      //보상타겟의 id
    public int amount;       //지급 개수
}

public class LoadLotteryData : MonoBehaviour {

    public static LoadLotteryData instance = null;

    public TextAsset lotteryDataXml;

    public struct LotteryData {
        public int id;
        public int groupId;
        public string lotteryGroupId;
        public int weight;
    }

    public Dictionary<int, LotteryData> dicLottery = new Dictionary<int, LotteryData>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Resources.Load gives null for a missing asset, and the cast gives null for a non-text
        // asset; either way MakeLotteryDataXml then throws on .text.
        lotteryDataXml = Resources.Load("DataTables/lottery_data") as TextAsset;

        MakeLotteryDataXml();
    }


    public void MakeLotteryDataXml()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(lotteryDataXml.text);

        XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("row");

        foreach (XmlNode parentNode in xmlNodeList)
        {
            LotteryData tempData = new LotteryData();

            foreach (XmlNode childNode in parentNode.ChildNodes)
            {

                if (childNode.Name == "id")
                {
                    // id, groupId and weight have no blank check, so an empty cell makes int.Parse
                    // throw and stops the load.
                    tempData.id = int.Parse(childNode.InnerText);
                }
                if (childNode.Name == "groupId")
                {
                    tempData.groupId = int.Parse(childNode.InnerText);
                }
                if (childNode.Name == "lotteryGroupId")
                {
                    tempData.lotteryGroupId = childNode.InnerText;
                }
                if (childNode.Name == "weight")
                {
                    tempData.weight = int.Parse(childNode.InnerText);
                }

                // Runs after every child, so the entry is rewritten as each field arrives; a
                // repeated id keeps the later row.
                dicLottery[tempData.id] = tempData;
            }

        }
    }
}
