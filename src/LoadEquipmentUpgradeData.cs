/*
 * Loads the equipment upgrade table from Resources in Awake and stores one EquipmentUpgradeData
 * per row element in dicData, under its integer id. The record is a struct nested in this
 * component, so a column missing from a row leaves its field at 0 or null, and the dictionary
 * holds copies. Empty numeric cells become 0; non-empty cells must parse, or loading stops at that
 * row. A repeated id replaces the earlier row.
 */
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using UnityEngine;

public class LoadEquipmentUpgradeData : MonoBehaviour
{
    public static LoadEquipmentUpgradeData instance = null;

    public TextAsset dataXml;

    /// <summary>
    /// Because this is a struct, a value read from dicData is a copy. Changing its fields does not
    /// update the stored entry unless the value is written back.
    /// </summary>
    public struct EquipmentUpgradeData
    {
        public int id;
        public string tier;
        public int grade;
        public float prob;
        public int need_gold;
        public int need_magicite;
        public int sell_price_gold;
        public int sell_price_crystal;
    }

    public Dictionary<int, EquipmentUpgradeData> dicData = new Dictionary<int, EquipmentUpgradeData>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        dataXml = Resources.Load("DataTables/equipment_upgrade_data") as TextAsset;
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
            EquipmentUpgradeData newData;
            newData = new EquipmentUpgradeData();

            foreach (XmlNode xmlElement in xmlRow.ChildNodes)
            {
                if (xmlElement.Name == "id")
                {
                    // id has no empty check, so a blank cell throws FormatException.
                    newData.id = int.Parse(xmlElement.InnerText);
                }
                if (xmlElement.Name == "tier")
                {
                    newData.tier = xmlElement.InnerText;
                }
                if (xmlElement.Name == "grade")
                {
                    // An empty grade gives 0. '3' gives 3, and non-integer text throws.
                    if (xmlElement.InnerText == string.Empty)
                        newData.grade = 0;
                    else
                        newData.grade = int.Parse(xmlElement.InnerText);
                }
                if (xmlElement.Name == "prob")
                {
                    // Parsed with InvariantCulture, so '0.25' is read as 0.25 on any locale. No
                    // range check is applied.
                    if (xmlElement.InnerText == string.Empty)
                        newData.prob = 0;
                    else
                        newData.prob = float.Parse(xmlElement.InnerText, CultureInfo.InvariantCulture);
                }
                if (xmlElement.Name == "need_gold")
                {
                    if (xmlElement.InnerText == string.Empty)
                        newData.need_gold = 0;
                    else
                        newData.need_gold = int.Parse(xmlElement.InnerText);
                }
                if (xmlElement.Name == "need_magicite")
                {
                    if (xmlElement.InnerText == string.Empty)
                        newData.need_magicite = 0;
                    else
                        newData.need_magicite = int.Parse(xmlElement.InnerText);
                }
                if (xmlElement.Name == "sell_price_gold")
                {
                    if (xmlElement.InnerText == string.Empty)
                        newData.sell_price_gold = 0;
                    else
                        newData.sell_price_gold = int.Parse(xmlElement.InnerText);
                }
                // The cost and price columns all follow the rule that a blank cell gives 0 and
                // otherwise int.Parse is used.
                if (xmlElement.Name == "sell_price_crystal")
                {
                    if (xmlElement.InnerText == string.Empty)
                        newData.sell_price_crystal = 0;
                    else
                        newData.sell_price_crystal = int.Parse(xmlElement.InnerText);
                }
            }
            // The struct is copied into the dictionary, so the next row's new value does not
            // affect this entry.
            dicData[newData.id] = newData;
        }
    }
}
