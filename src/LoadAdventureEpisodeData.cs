using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;    // Xml 사용

public class LoadAdventureEpisodeData : MonoBehaviour
{

    public struct EpisodeData
    {
        public int episode_no;          // 에피소드 번호
        public string episode_name;     // 에피소드 이름
        public string episode_icon;     // 에피소드 아이콘 ( 이미지 이름 )
        public string bgm;              // 배경음
        public string[] bg;             // 배경
        public string platform;         // 지형
    }

    // 인스턴스
    public static LoadAdventureEpisodeData instance = null;

    public TextAsset dataXml;
    public Dictionary<int, EpisodeData> dicData = new Dictionary<int, EpisodeData>();

    void Awake()
    {
        // 인스턴스
        if (instance == null)
        {
            instance = this;
        }

        // 리소스의 data_file 연결
        dataXml = Resources.Load("DataTables/adventure_episode_data") as TextAsset;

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
            EpisodeData tmpData;
            tmpData = new EpisodeData();

            // 하나의 row 속 child 가져오기
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item.Name == "episode_no")
                {
                    tmpData.episode_no = int.Parse(item.InnerText);
                }

                if (item.Name == "episode_name")
                {
                    tmpData.episode_name = item.InnerText;
                }

                if (item.Name == "episode_icon")
                {
                    tmpData.episode_icon = item.InnerText;
                }

                if (item.Name == "bgm")
                {
                    tmpData.bgm = item.InnerText;
                }

                if (item.Name == "bg")
                {
                    // 글자 가공
                    string tmpString = item.InnerText;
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

            }

            // 딕셔너리 값 저장
            dicData[tmpData.episode_no] = tmpData;
        }
    }
}
