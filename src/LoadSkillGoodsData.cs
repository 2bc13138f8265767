/*
 * Loads the skill_goods_data XML into dicData at wake time, one SkillGoodsData per row keyed by
 * integer id, and declares that row struct. The three cost columns accept blank cells as 0; id
 * must be a valid integer.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

/// <summary>
/// One goods row: a goods id and separate gold, crystal and magicite costs.
/// </summary>
public struct SkillGoodsData
{
    public int id;
    public string goods_id;
    public int cost_gold;
    public int cost_crystal;
    public int cost_magicite;
}

public class LoadSkillGoodsData : MonoBehaviour {

    /// <summary>
    /// Only the first component to wake is stored; each one still loads its own table.
    /// </summary>
    public static LoadSkillGoodsData instance = null;

    public TextAsset dataXml;
    public Dictionary<int, SkillGoodsData> dicData = new Dictionary<int, SkillGoodsData>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Assigned before MakeDataXml, which reads dataXml.text and throws if the asset is absent.
        dataXml = Resources.Load("DataTables/skill_goods_data") as TextAsset;

        MakeDataXml();
    }

    public void MakeDataXml()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(dataXml.text);

        XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("row");

        char[] splitChar = { '|' };

        foreach (XmlNode parentNode in xmlNodeList)
        {
            SkillGoodsData tempData = new SkillGoodsData();

            foreach (XmlNode childNode in parentNode.ChildNodes)
            {
                if (childNode.Name == "id")
                {
                    tempData.id = int.Parse(childNode.InnerText);
                }
                if (childNode.Name == "goods_id")
                {
                    tempData.goods_id = childNode.InnerText;
                }
                if (childNode.Name == "cost_gold")
                {
                    // A blank cost becomes 0 instead of reaching int.Parse, which would throw; a
                    // row may set any mix of the three costs.
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.cost_gold = 0;
                    }
                    else {
                        tempData.cost_gold = int.Parse(childNode.InnerText);
                    }
                }
                if (childNode.Name == "cost_crystal")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.cost_crystal = 0;
                    }
                    else
                    {
                        tempData.cost_crystal = int.Parse(childNode.InnerText);
                    }
                }
                if (childNode.Name == "cost_magicite")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.cost_magicite = 0;
                    }
                    else
                    {
                        tempData.cost_magicite = int.Parse(childNode.InnerText);
                    }
                }

            }

            // Written once per row after all children are read; a repeated id replaces the earlier
            // row.
            dicData[tempData.id] = tempData;
        }

    }
}
