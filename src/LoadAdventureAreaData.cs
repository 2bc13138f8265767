/*
 * Builds a lookup of adventure stage settings from the adventure_area_data XML table as soon as
 * the component wakes. Awake records the first component as the shared instance, loads the text
 * asset and hands it to MakeDataXml. MakeDataXml turns each row element into one AreaData value
 * and stores it in dicData under the row's id. Pipe-separated cells become arrays, and empty cells
 * mostly leave those arrays null. The one exception is an empty boss spawn-time cell, which is
 * filled with zeros sized by the boss list read earlier in the same row.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;    // Xml 사용
using System.Globalization;

/// <summary>
/// Other scripts reach the table through the static instance, so they depend on this component's
/// Awake having run first.
/// </summary>
public class LoadAdventureAreaData : MonoBehaviour {

    /// <summary>
    /// AreaData is a struct, so reading dicData[id] gives a copy, and changing that copy leaves the
    /// stored entry unchanged. The array fields stay null when their cell is missing or empty,
    /// except bossSpawnTime.
    /// </summary>
    public struct AreaData
    {
        public int id;
        public int episode;
        public int area;
        public int stage;
        public int enemyLevel;
        public int[] appearNormalEnemy;
        public float[] normalEnemySpawnTime;
        public int bossLevel;
        public int[] appearBoss;
        public float[] bossSpawnTime;
        /// <summary>
        /// clear_min_gold and clear_max_gold are both filled from a single clear_gold cell; see the
        /// parsing below.
        /// </summary>
        public int clear_min_gold;
        public int clear_max_gold;
        public string[] clear_reward; // 보상Reward
        public float[] clear_reward_prob; // 보상 지급 확률
        public string[] first_clear_reward;         // 클리어 첫 보상
    }

    // 인스턴스
    public static LoadAdventureAreaData instance = null;

    public TextAsset dataXml;
    public Dictionary<int, AreaData> dicData = new Dictionary<int, AreaData>();

    void Awake()
    {
        // 인스턴스
        if (instance == null)
        {
            // Only the first component to wake becomes the instance, but every copy still loads
            // and parses the table into its own dicData.
            instance = this;
        }

        // 리소스의 data_file 연결
        dataXml = Resources.Load("DataTables/adventure_area_data") as TextAsset;

        // XML 넣기
        MakeDataXml();
    }

    // 오픈 에디터 XML 데이터 넣기
    public void MakeDataXml()
    {
        // (Xml 데이터파일) Data_File Load
        XmlDocument xmlDoc = new XmlDocument();
        // dataXml must be set before this runs; Resources.Load returns null when no asset exists
        // at the path.
        xmlDoc.LoadXml(dataXml.text);

        // row 데이터 묶기
        XmlNodeList nodeList = xmlDoc.GetElementsByTagName("row");
        // Plain Split keeps empty pieces, so "1|2|" splits into "1", "2" and "".
        char[] separator = { '|' };

        // row 해당되는 각각 데이터 넣기
        foreach (XmlNode node in nodeList)
        {
            // 임시 데이터 전체 데이터 저장 변수 설정
            AreaData tmpData;
            // A new struct for each row keeps values from the previous row from carrying over; any
            // element a row lacks keeps its default of 0 or null.
            tmpData = new AreaData();

            // 하나의 row 속 child 가져오기
            foreach (XmlNode item in node.ChildNodes)
            {
                // Children are matched by element name, and names not listed here are ignored.
                // Each child matches at most one branch, so the continue statements below only
                // move on to the next child.
                if (item.Name == "id")
                {
                    // There is no empty-text guard here, so an empty id cell makes int.Parse throw
                    // and stops the whole load. A row with no id element at all is stored under
                    // key 0.
                    tmpData.id = int.Parse(item.InnerText);
                }

                if (item.Name == "episode")
                {
                    tmpData.episode = int.Parse(item.InnerText);
                }

                if (item.Name == "area")
                {
                    tmpData.area = int.Parse(item.InnerText);
                }

                if (item.Name == "stage")
                {
                    tmpData.stage = int.Parse(item.InnerText);
                }

                if (item.Name == "enemyLevel")
                {
                    tmpData.enemyLevel = int.Parse(item.InnerText);
                }

                if (item.Name == "appearNormalEnemy")
                {
                    // An empty cell leaves appearNormalEnemy null rather than holding a
                    // zero-length array.
                    if (item.InnerText == string.Empty)
                    {
                        continue;
                    }
                    // 글자 가공
                    string tmpString = item.InnerText;
                    // Example: "101|102|103" becomes {101, 102, 103}. A doubled or trailing pipe
                    // yields an empty piece, which int.Parse rejects.
                    string[] tmpStringArr = tmpString.Split(separator);
                    // 출력 배열 선언 및 배열 값 대입
                    tmpData.appearNormalEnemy = new int[tmpStringArr.Length];
                    for (int i = 0; i < tmpStringArr.Length; i++)
                    {
                        tmpData.appearNormalEnemy[i] = int.Parse(tmpStringArr[i]);
                    }
                }

                if (item.Name == "normalEnemySpawnTime")
                {
                    if (item.InnerText == string.Empty)
                    {
                        continue;
                    }
                    // 글자 가공
                    string tmpString = item.InnerText;
                    string[] tmpStringArr = tmpString.Split(separator);
                    // 출력 배열 선언 및 배열 값 대입
                    tmpData.normalEnemySpawnTime = new float[tmpStringArr.Length];
                    for (int i = 0; i < tmpStringArr.Length; i++)
                    {
                        // The invariant culture makes "1.5" parse as 1.5 even on devices whose
                        // locale uses a comma as the decimal mark.
                        tmpData.normalEnemySpawnTime[i] = float.Parse(tmpStringArr[i], CultureInfo.InvariantCulture);
                    }
                }


                if (item.Name == "bossLevel")
                {
                    tmpData.bossLevel = int.Parse(item.InnerText);
                }

                if (item.Name == "appearBoss")
                {
                    if (item.InnerText == string.Empty)
                    {
                        continue;
                    }

                    // 글자 가공
                    string tmpString = item.InnerText;
                    string[] tmpStringArr = tmpString.Split(separator);
                    // 출력 배열 선언 및 배열 값 대입
                    tmpData.appearBoss = new int[tmpStringArr.Length];
                    for (int i = 0; i < tmpStringArr.Length; i++)
                    {
                        tmpData.appearBoss[i] = int.Parse(tmpStringArr[i]);
                    }
                }

                // When this cell is empty, the array's length comes from appearBoss. That only
                // works if appearBoss comes earlier in the same row; otherwise the array has
                // length 0.
                if (item.Name == "bossSpawnTime")
                {
                    // 만약 적이 없으면. => 0초부터 소환시작
                    if (item.InnerText == string.Empty)
                    {
                        // 글자 가공
                        tmpData.bossSpawnTime = new float[tmpData.appearBoss != null ? tmpData.appearBoss.Length : 0];
                        // Example: with appearBoss "3|7" read first and this cell empty,
                        // bossSpawnTime becomes {0, 0}, so both bosses spawn at time 0.
                        for (int i = 0; i < tmpData.bossSpawnTime.Length; i++)
                        {
                            tmpData.bossSpawnTime[i] = 0;
                        }
                        continue;
                    }
                    // 글자 가공
                    string tmpString = item.InnerText;
                    string[] tmpStringArr = tmpString.Split(separator);
                    // 출력 배열 선언 및 배열 값 대입
                    tmpData.bossSpawnTime = new float[tmpStringArr.Length];
                    for (int i = 0; i < tmpStringArr.Length; i++)
                    {
                        // A non-empty cell sets its own length, and nothing checks it against the
                        // length of appearBoss.
                        tmpData.bossSpawnTime[i] = float.Parse(tmpStringArr[i], CultureInfo.InvariantCulture);
                    }
                }

                // An empty cell gives 0 for both bounds; one number sets both bounds; two numbers
                // set min then max.
                if (item.Name == "clear_gold")
                {
                    if (item.InnerText == string.Empty)
                    {
                        tmpData.clear_min_gold = 0;
                        tmpData.clear_max_gold = 0;
                    }
                    else
                    {
                        // 글자 가공
                        string tmpString = item.InnerText;
                        string[] tmpStringArr = tmpString.Split(separator);

                        // Example: "100" gives min 100 and max 100, while "100|250" gives min 100
                        // and max 250. The order of the two numbers is not checked.
                        if (tmpStringArr.Length == 1)
                        {
                            tmpData.clear_min_gold = int.Parse(tmpStringArr[0]);
                            tmpData.clear_max_gold = int.Parse(tmpStringArr[0]);
                        }
                        else if (tmpStringArr.Length == 2)
                        {
                            tmpData.clear_min_gold = int.Parse(tmpStringArr[0]);
                            tmpData.clear_max_gold = int.Parse(tmpStringArr[1]);
                        }
                        else
                        {
                            // Three or more numbers set both bounds to 0 and log a message saying
                            // the cell accepts at most two numbers; loading continues.
                            tmpData.clear_min_gold = 0;
                            tmpData.clear_max_gold = 0;

                            Debug.Log("adventure_area_data " + tmpData.id + "의 clear_gold 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }

                if (item.Name == "clear_reward")
                {
                    if (item.InnerText == string.Empty)
                    {
                        continue;
                    }
                    // 글자 가공
                    string tmpString = item.InnerText;
                    string[] tmpStringArr = tmpString.Split(separator);

                    // 출력 배열 선언 및 배열 값 대입
                    tmpData.clear_reward = new string[tmpStringArr.Length];

                    for (int i = 0; i < tmpStringArr.Length; i++)
                    {
                        // Reward entries are kept as raw strings; nothing here parses or validates
                        // them.
                        tmpData.clear_reward[i] = tmpStringArr[i];
                    }
                }

                if (item.Name == "clear_reward_prob")
                {
                    if (item.InnerText == string.Empty)
                    {
                        continue;
                    }
                    // 글자 가공
                    string tmpString = item.InnerText;
                    string[] tmpStringArr = tmpString.Split(separator);

                    // 출력 배열 선언 및 배열 값 대입
                    tmpData.clear_reward_prob = new float[tmpStringArr.Length];

                    for (int i = 0; i < tmpStringArr.Length; i++)
                    {
                        // Probabilities are parsed with the invariant culture. Their count is not
                        // compared with clear_reward, so the two arrays may differ in length.
                        tmpData.clear_reward_prob[i] = float.Parse(tmpStringArr[i], CultureInfo.InvariantCulture);
                    }
                }

                if (item.Name == "first_clear_reward")
                {
                    if (item.InnerText == string.Empty)
                    {
                        continue;
                    }
                    // 글자 가공
                    string tmpString = item.InnerText;
                    // Unlike clear_reward, the split result is stored directly; the resulting
                    // contents are the same.
                    string[] tmpStringArr = tmpString.Split(separator);

                    // 출력 배열 선언 및 배열 값 대입
                    tmpData.first_clear_reward = tmpStringArr;
                }
            }

            // 딕셔너리 값 저장
            dicData[tmpData.id] = tmpData;
        }
    }
}
