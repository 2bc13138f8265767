/*
 * Loads the equipment goods table from Resources in Awake and stores one EquipmentGoodsData per
 * row element in dicData, keyed by the integer id. The first component to wake becomes the static
 * instance. Each row's children are matched by name, and the cost columns fall back to 0 when
 * blank.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LoadEquipmentGoodsData : MonoBehaviour
{
    public static LoadEquipmentGoodsData instance = null;

    public TextAsset dataXml;
    /// <summary>
    /// Rows are written with the indexer, so a repeated id overwrites the earlier row. The
    /// dictionary is not cleared before a reload.
    /// </summary>
    public Dictionary<int, EquipmentGoodsData> dicData = new Dictionary<int, EquipmentGoodsData>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        dataXml = Resources.Load("DataTables/equipment_goods_data") as TextAsset;
        MakeDataXml();
    }

    //장비 데이터 XML파일 로드
    public void MakeDataXml()
    {
        XmlDocument xmlData = new XmlDocument();
        xmlData.LoadXml(dataXml.text);

        XmlNodeList xmlRows = xmlData.GetElementsByTagName("row");
        char[] delimiter = { '|' };

        foreach (XmlNode xmlRow in xmlRows)
        {
            EquipmentGoodsData newData;
            newData = new EquipmentGoodsData();

            foreach (XmlNode xmlElement in xmlRow.ChildNodes)
            {
                if (xmlElement.Name == "id")
                {
                    // id and appear_prob have no empty check. A blank cell throws FormatException
                    // and stops loading at that row.
                    newData.id = int.Parse(xmlElement.InnerText);
                }
                if (xmlElement.Name == "goods_id")
                {
                    newData.goods_id = xmlElement.InnerText;
                }
                if (xmlElement.Name == "cost_gold")
                {
                    // Blank cost cells become 0. Any other text must be a whole number, so '100'
                    // works and '1.5' throws.
                    if (xmlElement.InnerText == string.Empty)
                        newData.cost_gold = 0;
                    else
                        newData.cost_gold = int.Parse(xmlElement.InnerText);
                }
                if (xmlElement.Name == "cost_crystal")
                {
                    if (xmlElement.InnerText == string.Empty)
                        newData.cost_crystal = 0;
                    else
                        newData.cost_crystal = int.Parse(xmlElement.InnerText);
                }
                if (xmlElement.Name == "cost_magicite")
                {
                    if (xmlElement.InnerText == string.Empty)
                        newData.cost_magicite = 0;
                    else
                        newData.cost_magicite = int.Parse(xmlElement.InnerText);
                }
                if (xmlElement.Name == "appear_prob")
                {
                    newData.appear_prob = int.Parse(xmlElement.InnerText);
                }
            }
            dicData[newData.id] = newData;
        }
    }
}
