/*
 * Loads the localized string table from the string_data XML into dicStrings at wake time. It then
 * takes the saved language choice, or with none saved picks one from Application.systemLanguage
 * and hands it to DataController.
 * LoadStringDataFromXML returns the text for an id in the current language.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LoadStringData : MonoBehaviour {

	public static LoadStringData instance = null;

    public TextAsset stringDataXml;

    public enum Language { Korean, English, Japanese }

    /// <summary>
    /// Selects which column LoadStringDataFromXML returns.
    /// </summary>
    public Language language;

    public struct StringData
    {
        public string id;
        public string korean;
        public string english;
        public string japanese;
    }

    public Dictionary<string, StringData> dicStrings = new Dictionary<string, StringData>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        stringDataXml = Resources.Load("DataTables/string_data") as TextAsset;

        MakeStringDataXML();

		// A saved choice wins, so the language picked in the popup survives the restart it causes.
		if (PlayerPrefs.HasKey("language"))
		{
			language = SingletonComponent<DataController>.Instance.LoadLanguageType();
			return;
		}

		// With none saved yet, Korean devices get Korean and all others get English, so Japanese is
		// never picked here; the result is passed to SaveLanguageType.
		switch (Application.systemLanguage)
		{
			case SystemLanguage.Korean:
				SetLanguage(Language.Korean);
				break;
			case SystemLanguage.English:
				SetLanguage(Language.English);
				break;
			default:
				SetLanguage(Language.English);
				break;
		}
	}


    public void MakeStringDataXML()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(stringDataXml.text);

        XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("row");

        foreach (XmlNode parentNode in xmlNodeList)
        {
            StringData tempData = new StringData();

            foreach (XmlNode childNode in parentNode.ChildNodes)
            {

                if (childNode.Name == "id")
                {
                    tempData.id = childNode.InnerText;
                }
                if (childNode.Name == "Korean")
                {
                    tempData.korean = childNode.InnerText;
                }
                if (childNode.Name == "English")
                {
                    tempData.english = childNode.InnerText;
                }
                if (childNode.Name == "Japanese")
                {
                    tempData.japanese = childNode.InnerText;
                }
            }

            // Keyed by id; a row missing a language column leaves that field null.
            dicStrings[tempData.id] = tempData;
        }
    }

    public void SetLanguage(Language language)
    {
        this.language = language;

        // Each call forwards the choice to DataController's SaveLanguageType, so that singleton
        // must exist when this Awake runs.
        SingletonComponent<DataController>.Instance.SaveLanguageType(language);
    }

    public string LoadStringDataFromXML(string id)
    {
        // An unknown id is logged and returned as it is, so the caller gets the key text instead
        // of an exception.
        if (!dicStrings.ContainsKey(id))
        {
            Debug.LogError(id + ": 스트링 키가 없습니다.");
            return id;
        }

        switch (language)
        {
            case Language.Korean:
                // An empty entry is only logged and is still returned empty; a null entry from a
                // missing column skips the log and returns null.
                if(dicStrings[id].korean == string.Empty)
                {
                    Debug.LogError(id + ": 스트링 값이 비어있습니다.");
                }
                return dicStrings[id].korean;
            case Language.English:
                if (dicStrings[id].english == string.Empty)
                {
                    Debug.LogError(id + ": 스트링 값이 비어있습니다.");
                }
                return dicStrings[id].english;
            case Language.Japanese:
                if (dicStrings[id].japanese == string.Empty)
                {
                    Debug.LogError(id + ": 스트링 값이 비어있습니다.");
                }
                return dicStrings[id].japanese;
            default:
                return string.Empty;
        }
    }
}
