/*
 * Loads the archievement_data XML table into a dictionary of ArchievementData entries keyed by id
 * when the component wakes. Each row element is read child by child, and text cells are parsed
 * into ints, strings or enum values by element name. The first component to wake becomes the
 * shared static instance. A repeated id replaces the earlier entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;    // Xml 사용

public class LoadArchievementData : MonoBehaviour {

    // 인스턴스
    public static LoadArchievementData instance = null;

    public TextAsset dataXml;
    /// <summary>
    /// Filled once in Awake; a repeated id in the table keeps only the last row.
    /// </summary>
    public Dictionary<int, ArchievementData> dicData = new Dictionary<int, ArchievementData>();

    void Awake()
    {
        // 인스턴스
        if (instance == null)
        {
            instance = this;
        }

        // 리소스의 data_file 연결
        dataXml = Resources.Load("DataTables/archievement_data") as TextAsset;

        // XML 넣기
        MakeDataXml();
    }

    // 오픈 에디터 XML 데이터 넣기
    public void MakeDataXml()
    {
        // (Xml 데이터파일) Data_File Load
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(dataXml.text);

        // row 데이터 묶기
        XmlNodeList nodeList = xmlDoc.GetElementsByTagName("row");
        char[] separator = { '|' };

        // row 해당되는 각각 데이터 넣기
        foreach (XmlNode node in nodeList)
        {
            // 임시 데이터 전체 데이터 저장 변수 설정
            ArchievementData tmpData = new ArchievementData();

            // 하나의 row 속 child 가져오기
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item.Name == "id")
                {
                    tmpData.id = int.Parse(item.InnerText);
                }

                if (item.Name == "type")
                {
                    // Enum.Parse needs the cell to name a member of ArchievementData.Type, or hold
                    // a number. Matching is case-sensitive, and any other text throws and stops
                    // the load.
                    tmpData.type = (ArchievementData.Type)Enum.Parse(typeof(ArchievementData.Type), item.InnerText);
                }

                if (item.Name == "type_detail")
                {
                    tmpData.type_detail = int.Parse(item.InnerText);
                }

                if (item.Name == "reward_icon_type")
                {
                    // Uses the same Enum.Parse rule as type, but against
                    // ArchievementData.Reward_Icon_Type.
                    tmpData.reward_icon_type = (ArchievementData.Reward_Icon_Type)Enum.Parse(typeof(ArchievementData.Reward_Icon_Type), item.InnerText);
                }

                if (item.Name == "reward_icon")
                {
                    tmpData.reward_icon = item.InnerText;
                }

                if (item.Name == "reward_count")
                {
                    // Only reward_count accepts an empty cell, which gives 0; an empty id or
                    // type_detail makes parsing throw.
                    if (item.InnerText == string.Empty)
                    {
                        tmpData.reward_count = 0;
                    }
                    else
                    {
                        tmpData.reward_count = int.Parse(item.InnerText);
                    }
                }

                if (item.Name == "reward_id")
                {
                    tmpData.reward_id = item.InnerText;
                }

                if (item.Name == "google_archievement_id")
                {
                    tmpData.google_archievement_id = item.InnerText;
                }
            }

            // 딕셔너리 값 저장
            dicData[tmpData.id] = tmpData;
        }
    }
}
