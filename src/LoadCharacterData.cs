/*
 * Reads the character_data XML table into dicCharacters, keyed by character id, when the component
 * wakes. Awake sets the shared static instance, loads the text asset and calls
 * MakeCharacterDataXML. That method creates one CharacterData per row element and fills its fields
 * by matching child element names. Numeric cells are parsed with the invariant culture. Attack and
 * skill lists are split on both commas and pipes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;    // Xml 사용
using System.Globalization;

/// <summary>
/// Unlike the other table loaders, this one uses the field names characterDataXml and dicCharacters
/// and the method name MakeCharacterDataXML.
/// </summary>
public class LoadCharacterData : MonoBehaviour {

    // character 데이터 구조체
    public struct CharacterData
    {
        /// <summary>
        /// The id is also the dictionary key, so two rows sharing an id leave only the later one.
        /// </summary>
        public int id;              // 캐릭터 고유 번호
        public string str_name;     // 캐릭터 이름
        public string str_desc;     // 캐릭터 설명
        public string camp;         // 캐릭터 진영
        public string group;        // 캐릭터 계열( 마법사, 전사 등 )
        public int grade;           // 등급
        public string model;        // 캐릭터 모델 이름
        public float size;          // 캐릭터 모델 크기
        public float attackRange;   // 캐릭터 사거리
        public string atkType;      // 캐릭터 공격 타입( 탱커형, 암살자형, 마법사형 )
        /// <summary>
        /// skillCount is read from its own cell and is never compared with the length of
        /// basicSkill.
        /// </summary>
        public int skillCount;      // 보유 스킬 개수
        public float hp;            // 체력
        /// <summary>
        /// The per-level increases are stored as read; this file does not combine them with the
        /// base values.
        /// </summary>
        public float hp_increase_per_level; // 레벨 증가 추가 수치
        public float ad;            // 공격력
        public float ad_increase_per_level; // 레벨 증가 추가 수치
        public float pDef;          // 방어력
        public float pDef_increase_per_level; // 레벨 증가 추가 수치
        public float atkspd;        // 공격속도
        public float critProb;      // 크리티컬 발생 확률
        public float critDmg;       // 크리티컬 공격 수치
        /// <summary>
        /// normalAttack and basicSkill are null only when their element is missing. An empty cell
        /// gives an array holding one empty string.
        /// </summary>
        public string[] normalAttack;   // 일반공격1, 일반공격2...
        public string[] basicSkill;     // 기본스킬1, 기본스킬2...
        public int cost;            // 캐릭터의 코스트
    }

    // 인스턴스
    public static LoadCharacterData instance = null;

    public TextAsset characterDataXml;
    /// <summary>
    /// CharacterData is a struct, so looking up an entry returns a copy, and edits to that copy are
    /// not stored back.
    /// </summary>
    public Dictionary<int, CharacterData> dicCharacters = new Dictionary<int, CharacterData>();

    void Awake()
    {
        // 인스턴스
        if (instance == null)
        {
            // A second component with this script keeps the first as the instance, yet still
            // parses its own copy of the table.
            instance = this;
        }

        // 리소스의 data_file 연결
        characterDataXml = Resources.Load("DataTables/character_data") as TextAsset;

        // XML 넣기
        MakeCharacterDataXML();
    }

    // 오픈 에디터 XML 데이터 넣기
    public void MakeCharacterDataXML()
    {
        // Data_File Load
        XmlDocument xmlDoc = new XmlDocument();
        // characterDataXml must be non-null here; Resources.Load returns null when no asset exists
        // at the path.
        xmlDoc.LoadXml(characterDataXml.text);

        // row 데이터 묶기
        XmlNodeList nodeList = xmlDoc.GetElementsByTagName("row");
        // Either separator splits a cell, so "atk1,atk2|atk3" gives three entries.
        char[] separator = { ',', '|' };

        // row 해당되는 각각 데이터 넣기
        foreach (XmlNode node in nodeList)
        {
            // 임시 데이터 전체 데이터 저장 변수 설정
            CharacterData tmpData;
            // A new struct for each row keeps the previous row's fields from leaking into this
            // one; missing elements stay 0 or null.
            tmpData = new CharacterData();

            // 하나의 row 속 child 가져오기
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item.Name == "id")
                {
                    tmpData.id = int.Parse(item.InnerText);
                }

                if (item.Name == "group")
                {
                    tmpData.group = item.InnerText;
                }

                if (item.Name == "str_name")
                {
                    tmpData.str_name = item.InnerText;
                }

                if (item.Name == "str_desc")
                {
                    tmpData.str_desc = item.InnerText;
                }

                if (item.Name == "camp")
                {
                    tmpData.camp = item.InnerText;
                }

                if (item.Name == "model")
                {
                    tmpData.model = item.InnerText;
                }

                if (item.Name == "size")
                {
                    // The invariant culture reads "1.25" as 1.25 whatever the device locale.
                    tmpData.size = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
                }

                if (item.Name == "attackRange")
                {
                    tmpData.attackRange = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
                }

                if (item.Name == "atkType")
                {
                    tmpData.atkType = item.InnerText;
                }

                if (item.Name == "skillCount")
                {
                    // Only skillCount and cost treat an empty cell as 0. Every other numeric cell
                    // must hold a number, or parsing throws and stops the load.
                    if (item.InnerText == string.Empty)
                    {
                        tmpData.skillCount = 0;
                    }
                    else
                    {
                        tmpData.skillCount = int.Parse(item.InnerText);
                    }
                }

                if (item.Name == "hp")
                {
                    // Stat cells have no empty check, so every row needs a value in each of them.
                    tmpData.hp = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
                }

                if (item.Name == "hp_increase_per_level")
                {
                    tmpData.hp_increase_per_level = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
                }

                if (item.Name == "ad")
                {
                    tmpData.ad = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
                }

                if (item.Name == "ad_increase_per_level")
                {
                    tmpData.ad_increase_per_level = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
                }

                if (item.Name == "pDef")
                {
                    tmpData.pDef = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
                }

                if (item.Name == "pDef_increase_per_level")
                {
                    tmpData.pDef_increase_per_level = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
                }

                if (item.Name == "atkspd")
                {
                    tmpData.atkspd = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
                }

                if (item.Name == "critProb")
                {
                    tmpData.critProb = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
                }

                if (item.Name == "critDmg")
                {
                    tmpData.critDmg = float.Parse(item.InnerText, CultureInfo.InvariantCulture);
                }

                if (item.Name == "normalAttack")
                {
                    // 글자 가공
                    string tmpString = item.InnerText;
                    // Example: "slash|thrust" gives {"slash", "thrust"}. An empty cell gives {""},
                    // not an empty array.
                    string[] tmpStringArr = tmpString.Split(separator);
                    // 출력 배열 선언
                    tmpData.normalAttack = new string[tmpStringArr.Length];
                    // 배열 값 대입
                    for (int i = 0; i < tmpData.normalAttack.Length; i++)
                    {
                        // The loop copies each piece into a new array of the same length, so the
                        // contents match the split result.
                        tmpData.normalAttack[i] = tmpStringArr[i];
                    }
                }

                if (item.Name == "basicSkill")
                {
                    // 글자 가공
                    string tmpString = item.InnerText;
                    string[] tmpStringArr = tmpString.Split(separator);
                    // 출력 배열 선언
                    tmpData.basicSkill = new string[tmpStringArr.Length];
                    // 배열 값 대입
                    for (int i = 0; i < tmpData.basicSkill.Length; i++)
                    {
                        tmpData.basicSkill[i] = tmpStringArr[i];
                    }
                }

                if (item.Name == "cost")
                {
                    // An empty cost cell falls back to 0, the same rule skillCount uses.
                    if (item.InnerText == string.Empty)
                    {
                        tmpData.cost = 0;
                    }
                    else
                    {
                        tmpData.cost = int.Parse(item.InnerText);
                    }
                }
            }

            // 딕셔너리 값 저장
            dicCharacters[tmpData.id] = tmpData;
        }
    }
}
