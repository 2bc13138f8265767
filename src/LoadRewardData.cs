/*
 * Reads the reward_data XML into dicRewards at wake time, one nested RewardData per row keyed by
 * integer id. Blank targetId and amount cells are allowed, but id must parse.
 */
using System.Collections.Generic;
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class LoadRewardData : MonoBehaviour {

    public static LoadRewardData instance = null;

    public TextAsset rewardDataXml;

    /// <summary>
    /// This nested struct hides the top-level RewardData inside this class, so the name here means
    /// this one, with its extra id and rewardName.
    /// </summary>
    public struct RewardData {
        public int id;
        public string rewardName;
        public string target;
        public string targetId;
        public int amount;
    }

    public Dictionary<int, RewardData> dicRewards = new Dictionary<int, RewardData>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Must be assigned before MakeRewardDataXml runs, since the parse reads
        // rewardDataXml.text.
        rewardDataXml = Resources.Load("DataTables/reward_data") as TextAsset;

        MakeRewardDataXml();
    }


    public void MakeRewardDataXml()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(rewardDataXml.text);

        XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("row");

        foreach (XmlNode parentNode in xmlNodeList)
        {
            RewardData tempData = new RewardData();

            foreach (XmlNode childNode in parentNode.ChildNodes)
            {

                if (childNode.Name == "id")
                {
                    tempData.id = int.Parse(childNode.InnerText);
                }
                if (childNode.Name == "rewardName")
                {
                    tempData.rewardName = childNode.InnerText;
                }
                if (childNode.Name == "target")
                {
                    tempData.target = childNode.InnerText;
                }
                if (childNode.Name == "targetId")
                {
                    // Both branches keep the cell's text; a row with no targetId child leaves the
                    // field null instead.
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.targetId = string.Empty;
                    }
                    else
                    {
                        tempData.targetId = childNode.InnerText;
                    }
                }
                if (childNode.Name == "amount")
                {
                    // A blank amount is stored as 0; any other non-numeric text still makes
                    // int.Parse throw.
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.amount = 0;
                    }
                    else
                    {
                        tempData.amount = int.Parse(childNode.InnerText);
                    }
                }

                // Inside the child loop, so the entry is rewritten after each field; the last
                // write carries the whole row, and a repeated id keeps the later row.
                dicRewards[tempData.id] = tempData;
            }

        }
    }
}
