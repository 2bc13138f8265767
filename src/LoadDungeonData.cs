/*
 * Loads the dungeon_data XML table into dicData, keyed by dungeon id, when the component wakes.
 * The first component to wake becomes the shared static instance, and then MakeDataXml reads every
 * row element into a DungeonData value. Pipe-separated cells for backgrounds and rewards become
 * arrays. Of the numeric cells, only open_level accepts an empty value.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;    // Xml 사용
using System.Globalization;

public class LoadDungeonData : MonoBehaviour {

    /// <summary>
    /// Reading a DungeonData from dicData returns a copy of the struct. Its array fields are shared
    /// with the stored entry, though, so changing their elements changes the stored data too.
    /// </summary>
    public struct DungeonData
    {
        public int id;                      // 던젼 고유 번호
        public string str_name;             // 던젼 이름
        public string str_desc;             // 던젼 설명
        public string icon_resource;        // 던젼 아이콘 이미지
        public string bgm;                  // 배경음
        public string[] bg;                 // 배경 이미지
        public string platform;             // 타일맵 지형
        /// <summary>
        /// open_level is 0 when its cell is empty.
        /// </summary>
        public int open_level;              // 던전 열리는 레벨
        public int clear_limit_time;        // 던전 도전 제한 시간
        public int appear_enemy_id;         // 던전 등장 적 고유 번호
        public float appear_time;           // 던전의 적 등장 시간
        public int enemy_level;             // 던전의 적 레벨
        public string[] reward_icon_type;   // 보상 아이콘 타입
        public string[] reward_icon;        // 보상 아이콘
        public int[] reward_count;          // 보상 개수
        public string[] reward_desc;        // 보상 설명
        /// <summary>
        /// The five reward arrays are split separately, and their lengths are never compared with
        /// one another.
        /// </summary>
        public string[] reward_id;          // Reward 보상 아이템 ID 값
    }

    // 인스턴스
    public static LoadDungeonData instance = null;

    public TextAsset dataXml;
    public Dictionary<int, DungeonData> dicData = new Dictionary<int, DungeonData>();

    void Awake()
    {
        // 인스턴스
        if (instance == null)
        {
            // Only the first instance is kept, but every copy parses the table in its own Awake.
            instance = this;
        }

        // 리소스의 data_file 연결
        dataXml = Resources.Load("DataTables/dungeon_data") as TextAsset;

        // XML 넣기
        MakeDataXml();
    }

    // 오픈 에디터 XML 데이터 넣기
    public void MakeDataXml()
    {
        // (Xml 데이터파일) Data_File Load
        XmlDocument xmlDoc = new XmlDocument();
        // dataXml has to be non-null, so the asset must exist at the Resources path used in Awake.
        xmlDoc.LoadXml(dataXml.text);

        // row 데이터 묶기
        XmlNodeList nodeList = xmlDoc.GetElementsByTagName("row");
        // Only the pipe splits cells here, unlike the character table, which also splits on
        // commas.
        char[] separator = { '|' };

        // row 해당되는 각각 데이터 넣기
        foreach (XmlNode node in nodeList)
        {
            // 임시 데이터 전체 데이터 저장 변수 설정
            DungeonData tmpData;
            // A new struct for each row keeps earlier rows' values from carrying over.
            tmpData = new DungeonData();

            // 하나의 row 속 child 가져오기
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item.Name == "id")
                {
                    tmpData.id = int.Parse(item.InnerText);
                }

                if (item.Name == "str_name")
                {
                    tmpData.str_name = item.InnerText;
                }

                if (item.Name == "str_desc")
                {
                    tmpData.str_desc = item.InnerText;
                }

                if (item.Name == "icon_resource")
                {
                    tmpData.icon_resource = item.InnerText;
                }

                if (item.Name == "bgm")
                {
                    tmpData.bgm = item.InnerText;
                }

                if (item.Name == "bg")
                {
                    // 글자 가공
                    string tmpString = item.InnerText;
                    // Example: "bg_a|bg_b" gives two background names; an empty cell gives one
                    // empty name.
                    string[] tmpStringArr = tmpString.Split(separator);
                    // 출력 배열 선언 및 배열 값 대입
                    tmpData.bg = new string[tmpStringArr.Length];
                    for (int i = 0; i < tmpStringArr.Length; i++)
                    {
                        tmpData.bg[i] = tmpStringArr[i];
                    }
                }

                if (item.Name == "platform")
                {
                    tmpData.platform = item.InnerText;
                }

                if (item.Name == "open_level")
                {
                    if (item.InnerText == string.Empty)
                    {
                        // An empty cell means 0 instead of a parse error.
                        tmpData.open_level = 0;
                    }
                    else
                    {
                        tmpData.open_level = int.Parse(item.InnerText);
                    }
                }

                if (item.Name == "clear_limit_time")
                {
                    // clear_limit_time, appear_enemy_id and enemy_level have no empty check, so a
                    // blank cell throws and stops the load.
                    tmpData.clear_limit_time = int.Parse(item.InnerText);
                }

                if (item.Name == "appear_enemy_id")
                {
                    tmpData.appear_enemy_id = int.Parse(item.InnerText);
                }

                if (item.Name == "appear_time")
                {
                    // Parsing with the invariant culture keeps '.' as the decimal mark on every
                    // device.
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
                    // Text reward columns store the split array as is, so an empty cell gives
                    // {""}.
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
                    // Example: "10|5" gives {10, 5}. An empty cell splits to {""}, which int.Parse
                    // rejects.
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
                    // The reward ids stay as raw strings, and their count may differ from the
                    // other reward arrays.
                    tmpData.reward_id = tmpStringArr;
                }
            }

            // 딕셔너리 값 저장
            dicData[tmpData.id] = tmpData;
        }
    }
}
