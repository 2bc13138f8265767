/*
 * Loads the dungeon_level_data XML table into dicData, keyed by id, when the component wakes. The
 * first component to wake becomes the shared static instance. MakeDataXml then builds one
 * DungeonLevelData per row element by matching child element names. Numeric cells must hold
 * numbers, and pipe-separated reward cells become arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;    // Xml 사용
using System.Globalization;

public class LoadDungeonLevelData : MonoBehaviour {

    /// <summary>
    /// Unlike DungeonData, group here is parsed as an int.
    /// </summary>
    public struct DungeonLevelData
    {
        public int id;                      // 던젼 고유 번호(id)
        /// <summary>
        /// group and level are stored as separate fields, and the dictionary key is id alone.
        /// </summary>
        public int group;                   // 던젼 그룹번호(일반, 반복)
        public int level;                   // 던젼 기본 번호( 1 ~ ... )
        public string str_name;             // 던젼 이름
        public int appear_enemy_id;         // 던젼 등장 적 고유 번호
        public float appear_time;           // 던젼의 적의 등장 시간
        public int enemy_level;             // 던젼의 적의 레벨
        public string[] reward_icon_type;   // 보상 아이콘 타입
        public string[] reward_icon;        // 보상 아이콘
        public int[] reward_count;          // 보상 개수
        public string[] reward_desc;
        public string[] reward_id;          // Reward 보상 아이템 ID 값
    }

    // 인스턴스
    public static LoadDungeonLevelData instance = null;

    public TextAsset dataXml;
    public Dictionary<int, DungeonLevelData> dicData = new Dictionary<int, DungeonLevelData>();

    void Awake()
    {
        // 인스턴스
        if (instance == null)
        {
            // Every copy of this component still parses the table, even when it is not the one
            // stored as the instance.
            instance = this;
        }

        // 리소스의 data_file 연결
        dataXml = Resources.Load("DataTables/dungeon_level_data") as TextAsset;

        // XML 넣기
        MakeDataXml();
    }

    // 오픈 에디터 XML 데이터 넣기
    public void MakeDataXml()
    {
        // (Xml 데이터파일) Data_File Load
        XmlDocument xmlDoc = new XmlDocument();
        // dataXml must have loaded; Resources.Load returns null for a missing asset.
        xmlDoc.LoadXml(dataXml.text);

        // row 데이터 묶기
        XmlNodeList nodeList = xmlDoc.GetElementsByTagName("row");
        char[] separator = { '|' };

        // row 해당되는 각각 데이터 넣기
        foreach (XmlNode node in nodeList)
        {
            // 임시 데이터 전체 데이터 저장 변수 설정
            DungeonLevelData tmpData;
            // Each row starts from default values, so a missing element leaves 0 or null.
            tmpData = new DungeonLevelData();

            // 하나의 row 속 child 가져오기
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item.Name == "id")
                {
                    tmpData.id = int.Parse(item.InnerText);
                }

                if (item.Name == "group")
                {
                    // An empty group, level, appear_enemy_id or enemy_level cell makes int.Parse
                    // throw, since none of them has an empty check.
                    tmpData.group = int.Parse(item.InnerText);
                }

                if (item.Name == "level")
                {
                    tmpData.level = int.Parse(item.InnerText);
                }

                if (item.Name == "str_name")
                {
                    tmpData.str_name = item.InnerText;
                }

                if (item.Name == "appear_enemy_id")
                {
                    tmpData.appear_enemy_id = int.Parse(item.InnerText);
                }

                if (item.Name == "appear_time")
                {
                    // The invariant culture lets "2.5" parse the same way on every device locale.
                    tmpData.appear_time = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
                }

                if (item.Name == "enemy_level")
                {
                    tmpData.enemy_level = int.Parse(item.InnerText);
                }

                if (item.Name == "reward_icon_type")
                {
                    // 글자 가공
                    string tmpString = item.InnerText;
                    string[] tmpStringArr = tmpString.Split(separator);
                    // The split result is stored directly. An empty cell gives {""}, and a missing
                    // element leaves null.
                    tmpData.reward_icon_type = tmpStringArr;
                }

                if (item.Name == "reward_icon")
                {
                    // 글자 가공
                    string tmpString = item.InnerText;
                    string[] tmpStringArr = tmpString.Split(separator);
                    tmpData.reward_icon = tmpStringArr;
                }

                if (item.Name == "reward_count")
                {
                    // 글자 가공
                    string tmpString = item.InnerText;
                    string[] tmpStringArr = tmpString.Split(separator);
                    // Each piece must be an integer. Example: "3|1" gives {3, 1}, while "3|" fails
                    // on its empty last piece.
                    tmpData.reward_count = new int[tmpStringArr.Length];
                    for (int i = 0; i < tmpStringArr.Length; i++)
                    {
                        tmpData.reward_count[i] = int.Parse(tmpStringArr[i]);
                    }
                }

                if (item.Name == "reward_desc")
                {
                    // 글자 가공
                    string tmpString = item.InnerText;
                    string[] tmpStringArr = tmpString.Split(separator);
                    tmpData.reward_desc = tmpStringArr;
                }

                if (item.Name == "reward_id")
                {
                    // 글자 가공
                    string tmpString = item.InnerText;
                    string[] tmpStringArr = tmpString.Split(separator);
                    // The lengths of the reward arrays are not checked against each other.
                    tmpData.reward_id = tmpStringArr;
                }
            }

            // 딕셔너리 값 저장
            dicData[tmpData.id] = tmpData;
        }
    }
}
