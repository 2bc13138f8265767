/*
 * Builds dicData from the magicite_goods_data XML at wake time, one MagiciteGoodsData per row
 * keyed by its integer id; a later row with the same id replaces an earlier one.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class LoadMagiciteGoodsData : MonoBehaviour {

	/// <summary>
	/// Only the first component to wake is stored here; every instance still loads its own table.
	/// </summary>
	public static LoadMagiciteGoodsData instance = null;

    public TextAsset dataXml;
    public Dictionary<int, MagiciteGoodsData> dicData = new Dictionary<int, MagiciteGoodsData>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        dataXml = Resources.Load("DataTables/magicite_goods_data") as TextAsset;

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
            MagiciteGoodsData tempData = new MagiciteGoodsData();

            foreach (XmlNode childNode in parentNode.ChildNodes)
            {
                if (childNode.Name == "id")
                {
                    tempData.id = int.Parse(childNode.InnerText);
                }
                if (childNode.Name == "step")
                {
                    tempData.step = int.Parse(childNode.InnerText);
                }
                if (childNode.Name == "goods_type")
                {
                    // Enum.Parse is case-sensitive here and accepts a Goods_Type member name or a
                    // number; any other text throws.
                    tempData.goods_type = (MagiciteGoodsData.Goods_Type)(System.Enum.Parse(typeof(MagiciteGoodsData.Goods_Type), childNode.InnerText));
                }
                if (childNode.Name == "goods_id")
                {
                    tempData.goods_id = childNode.InnerText;
                }
                if (childNode.Name == "cost")
                {
                    // A blank cost is stored as 0 rather than passed to int.Parse, which throws on
                    // empty text; id and step get no such guard.
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.cost = 0;
                    }
                    else {
                        tempData.cost = int.Parse(childNode.InnerText);
                    }
                }

            }

            // Stored once per row, after all of its children are read.
            dicData[tempData.id] = tempData;
        }

    }
}
