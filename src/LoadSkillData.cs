/*
 * Turns the skill_data XML into SkillData values keyed by string id and passes each id to
 * SkillDataController. Scalar cells are parsed directly. Per-hit cells hold lists split on commas
 * or pipes, and hitFrame sets how many hits a skill has, so most other per-hit lists are checked
 * against its length. Children are read in document order, so hitFrame must come before the
 * per-hit columns that read its Length, and hitType must come before hitTypeDetail and
 * valuePercent when those are blank. A blank cell either stays at the type's default or gets a
 * per-hit default.
 */
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class LoadSkillData : MonoBehaviour {

	public static LoadSkillData instance = null;

    /// <summary>
    /// One skill row; its array fields are per-hit lists, most of which are compared with
    /// hitFrame's length while loading.
    /// </summary>
    public struct SkillData
    {
        public string id;
        public string str_name;
        public string str_desc;
        public string iconResource;

        public int skillPoint;

        public string type;
        public string condition;
        public float conditionDetail;
        public float range;
        public string target;
        public int targetDetail;
        public string anim;
        public string animFx;
        public string beginFx;
        public string durationFx;
        public string endFx;
        public string[] hitFx;
        public float totalFrame;
        public float[] hitFrame;
        public string[] hitType;
        public string[] hitTypeDetail;
        public string[] hitTypeDetailAgent;
        public float[] prob;
        public float[] value;
        public float[] valuePercent;
        public float[] durationTime;
        public int[] dotCount;
        public float[] pushForceX;
        public float[] pushForceY;
        public float[] summonPosX; //스킬에 의한 소환 시 소환 지점 (X 좌표), 0이면 타겟과 동일 선상
    }

    public TextAsset skillDataXml;
										    
    /// <summary>
    /// Keyed by the string id; a repeated id keeps the last row read.
    /// </summary>
    public Dictionary<string, SkillData> dicSkills = new Dictionary<string, SkillData>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Loaded before MakeSkillDataXML, which reads skillDataXml.text and so throws if the asset
        // is missing.
        skillDataXml = Resources.Load("DataTables/skill_data") as TextAsset;

        MakeSkillDataXML();
    }


    public void MakeSkillDataXML()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(skillDataXml.text);

        XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("row");

        // Either separator works, even mixed, so 1,2|3 splits into three items. Split keeps empty
        // items, so a trailing separator leaves an empty entry that the numeric columns reject in
        // float.Parse or int.Parse.
        char[] splitChar = {',', '|'};

        foreach(XmlNode parentNode in xmlNodeList)
        {
            // A fresh struct per row, so any field a row lacks stays at its default: null strings
            // and arrays, zero numbers.
            SkillData tempData = new SkillData();

            // Each child matches at most one name below; children with other names are ignored.
            foreach(XmlNode childNode in parentNode.ChildNodes)
            {

                // Kept as text, so ids that differ only in case become separate keys.
                if(childNode.Name == "id")
                {
                    tempData.id = childNode.InnerText;
                }
                if (childNode.Name == "str_name")
                {
                    tempData.str_name = childNode.InnerText;
                }
                if (childNode.Name == "str_desc")
                {
                    tempData.str_desc = childNode.InnerText;
                }
                if (childNode.Name == "iconResource")
                {
                    tempData.iconResource = childNode.InnerText;
                }
                // skillPoint, range, totalFrame and targetDetail turn a blank cell into 0.
                if (childNode.Name == "skillPoint")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.skillPoint = 0;
                    }
                    else
                    {
                        tempData.skillPoint = int.Parse(childNode.InnerText);
                    }
                }
                if (childNode.Name == "type")
                {
                    tempData.type = childNode.InnerText;
                }
                if (childNode.Name == "condition")
                {
                    tempData.condition = childNode.InnerText;
                }
                // The continue moves to the next child, leaving conditionDetail at its default 0.
                if (childNode.Name == "conditionDetail")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        continue;
                    }
                    // The tables write decimals with a point, so they are read with the invariant
                    // culture whatever the device's settings.
                    tempData.conditionDetail = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                }
                if (childNode.Name == "range")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.range = 0;
                    }
                    else
                    {
                        tempData.range = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                    }
                }
                if (childNode.Name == "target")
                {
                    tempData.target = childNode.InnerText;
                }
                if (childNode.Name == "targetDetail")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.targetDetail = 0;
                    }
                    else {
                        tempData.targetDetail = int.Parse(childNode.InnerText);
                    }
                }
                if (childNode.Name == "anim")
                {
                    tempData.anim = childNode.InnerText;
                }
                if (childNode.Name == "animFx")
                {
                    tempData.animFx = childNode.InnerText;
                }
                if (childNode.Name == "beginFx")
                {
                    tempData.beginFx = childNode.InnerText;
                }
                if (childNode.Name == "durationFx")
                {
                    tempData.durationFx = childNode.InnerText;
                }
                if (childNode.Name == "endFx")
                {
                    tempData.endFx = childNode.InnerText;
                }
                // A blank hitFx leaves the array null, and a filled one keeps its own length with
                // no comparison against hitFrame.
                if (childNode.Name == "hitFx")
                {
                    if(childNode.InnerText == string.Empty)
                    {
                        continue;
                    }

                    string cellText = childNode.InnerText;
                    // The split items are copied as they are, so spaces around a separator stay in
                    // each string.
                    string[] cellItems = cellText.Split(splitChar);

                    tempData.hitFx = new string[cellItems.Length];
                    for (int i = 0; i < cellItems.Length; i++)
                    {
                        tempData.hitFx[i] = cellItems[i];
                    }
                }
                if(childNode.Name == "totalFrame")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.totalFrame = 0;
                    }
                    else
                    {
                        tempData.totalFrame = float.Parse(childNode.InnerText, CultureInfo.InvariantCulture);
                    }

                }
                // hitFrame sets the hit count: 12|30 becomes [12, 30], a two-hit skill. A blank
                // cell leaves it null, and any later column that reads hitFrame.Length then
                // throws.
                if (childNode.Name == "hitFrame")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        continue;
                    }

                    string cellText = childNode.InnerText;
                    string[] cellItems = cellText.Split(splitChar);

                    tempData.hitFrame = new float[cellItems.Length];
                    for (int i = 0; i < cellItems.Length; i++)
                    {
                        tempData.hitFrame[i] = float.Parse(cellItems[i], CultureInfo.InvariantCulture);
                    }
                }
                // Needs hitFrame already set. On a count mismatch the array is still allocated at
                // the cell's length but left full of nulls, and only a log line records it.
                if (childNode.Name == "hitType")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        continue;
                    }

                    string cellText = childNode.InnerText;
                    string[] cellItems = cellText.Split(splitChar);

                    tempData.hitType = new string[cellItems.Length];
                    if (tempData.hitFrame.Length == cellItems.Length)
                    {
                        for (int i = 0; i < cellItems.Length; i++)
                        {
                            tempData.hitType[i] = cellItems[i];
                        }
                    }
                    else {
                        // Loading carries on after this log; the message starts with the skill id.
                        Debug.Log(tempData.id + ": hitType의 개수가 일치하지 않습니다.");
                    }
                }
                if (childNode.Name == "hitTypeDetail")
                {
                    // A blank cell puts one none per hitType entry, so hitType must already be
                    // parsed in this row.
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.hitTypeDetail = new string[tempData.hitType.Length];
                        for(int i=0; i<tempData.hitTypeDetail.Length; i++)
                        {
                            tempData.hitTypeDetail[i] = "none";
                        }
                    }
                    else
                    {
                        string cellText = childNode.InnerText;
                        string[] cellItems = cellText.Split(splitChar);

                        tempData.hitTypeDetail = new string[cellItems.Length];
                        // The filled cell is compared with hitFrame, not hitType; on a mismatch
                        // the allocated entries stay null.
                        if (tempData.hitFrame.Length == cellItems.Length)
                        {
                            for (int i = 0; i < cellItems.Length; i++)
                            {
                                tempData.hitTypeDetail[i] = cellItems[i];
                            }
                        }
                        else
                        {
                            Debug.Log(tempData.id + ": hitTypeDetail의 개수가 일치하지 않습니다.");
                        }
                    }
                }
                if (childNode.Name == "hitTypeDetailAgent")
                {
                    // A blank cell sets every hit to target, one per hitFrame entry.
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.hitTypeDetailAgent = new string[tempData.hitFrame.Length];
                        for (int i = 0; i < tempData.hitFrame.Length; i++)
                        {
                            tempData.hitTypeDetailAgent[i] = "target";
                        }
                    }
                    else
                    {
                        string cellText = childNode.InnerText;
                        string[] cellItems = cellText.Split(splitChar);

                        tempData.hitTypeDetailAgent = new string[cellItems.Length];
                        if (tempData.hitFrame.Length == cellItems.Length)
                        {
                            for (int i = 0; i < cellItems.Length; i++)
                            {
                                tempData.hitTypeDetailAgent[i] = cellItems[i];
                            }
                        }
                        else
                        {
                            Debug.Log(tempData.id + ": hitTypeDetailAgent의 개수가 일치하지 않습니다.");
                        }
                    }
                }
                // With hitFrame [12, 30], 1|0.5 gives prob [1, 0.5], while 1 logs a mismatch and
                // leaves a one-element array holding 0. A blank cell leaves prob null.
                if (childNode.Name == "prob")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        continue;
                    }
                    string cellText = childNode.InnerText;
                    string[] cellItems = cellText.Split(splitChar);

                    tempData.prob = new float[cellItems.Length];
                    if (tempData.hitFrame.Length == cellItems.Length)
                    {
                        for (int i = 0; i < cellItems.Length; i++)
                        {
                            tempData.prob[i] = float.Parse(cellItems[i], CultureInfo.InvariantCulture);
                        }
                    }
                    else {
                        Debug.Log(tempData.id + ": prob의 개수가 일치하지 않습니다.");
                    }
                }
                // Same rules as prob; a blank cell leaves value null rather than zero-filled.
                if (childNode.Name == "value")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        continue;
                    }
                    string cellText = childNode.InnerText;
                    string[] cellItems = cellText.Split(splitChar);

                    tempData.value = new float[cellItems.Length];
                    if (tempData.hitFrame.Length == cellItems.Length)
                    {
                        for (int i = 0; i < cellItems.Length; i++)
                        {
                            tempData.value[i] = float.Parse(cellItems[i], CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        Debug.Log(tempData.id + ": value의 개수가 일치하지 않습니다.");
                    }
                }

                if (childNode.Name == "valuePercent")
                {
                    // A blank cell gives one 0 per hitType entry, while a filled cell is compared
                    // with hitFrame instead.
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.valuePercent = new float[tempData.hitType.Length];
                        for (int i = 0; i < tempData.valuePercent.Length; i++)
                        {
                            tempData.valuePercent[i] = 0;
                        }
                    }
                    else
                    {
                        string cellText = childNode.InnerText;
                        string[] cellItems = cellText.Split(splitChar);

                        tempData.valuePercent = new float[cellItems.Length];
                        if (tempData.hitFrame.Length == cellItems.Length)
                        {
                            for (int i = 0; i < cellItems.Length; i++)
                            {
                                tempData.valuePercent[i] = float.Parse(cellItems[i], CultureInfo.InvariantCulture);
                            }
                        }
                        else
                        {
                            Debug.Log(tempData.id + ": valuePercent의 개수가 일치하지 않습니다.");
                        }
                    }
                }

                // A blank cell fills 999 for each hit; a filled cell is taken at its own length
                // with no hitFrame check.
                if (childNode.Name == "durationTime")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        // Sized by hitFrame, so hitFrame must already be set here too.
                        tempData.durationTime = new float[tempData.hitFrame.Length];
                        for(int i=0; i<tempData.durationTime.Length; i++)
                        {
                            tempData.durationTime[i] = 999;
                        }
                    }
                    else
                    {
                        string cellText = childNode.InnerText;
                        string[] cellItems = cellText.Split(splitChar);

                        tempData.durationTime = new float[cellItems.Length];
                        for (int i = 0; i < cellItems.Length; i++)
                        {
                            tempData.durationTime[i] = float.Parse(cellItems[i], CultureInfo.InvariantCulture);
                        }
                    }
                }

                // Same rules as prob, but entries are read with int.Parse, so an entry such as 2.5
                // throws once the count matches.
                if (childNode.Name == "dotCount")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        continue;
                    }
                    string cellText = childNode.InnerText;
                    string[] cellItems = cellText.Split(splitChar);

                    tempData.dotCount = new int[cellItems.Length];
                    if (tempData.hitFrame.Length == cellItems.Length)
                    {
                        for (int i = 0; i < cellItems.Length; i++)
                        {
                            tempData.dotCount[i] = int.Parse(cellItems[i]);
                        }
                    }
                    else {
                        Debug.Log(tempData.id + ": dotCount의 개수가 일치하지 않습니다.");
                    }
                }
                // pushForceX, pushForceY and summonPosX share one pattern: a blank cell gives one
                // 0 per hitFrame entry, and a filled cell is parsed at its own length with no
                // count check.
                if (childNode.Name == "pushForceX")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.pushForceX = new float[tempData.hitFrame.Length];
                        for (int i = 0; i < tempData.pushForceX.Length; i++)
                        {
                            tempData.pushForceX[i] = 0;
                        }
                        // Without this continue the blank text would reach float.Parse through
                        // Split and throw.
                        continue;
                    }

                    string cellText = childNode.InnerText;
                    string[] cellItems = cellText.Split(splitChar);

                    tempData.pushForceX = new float[cellItems.Length];
                    for (int i = 0; i < cellItems.Length; i++)
                    {
                        tempData.pushForceX[i] = float.Parse(cellItems[i], CultureInfo.InvariantCulture);
                    }
                }
                if (childNode.Name == "pushForceY")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.pushForceY = new float[tempData.hitFrame.Length];
                        for (int i = 0; i < tempData.pushForceY.Length; i++)
                        {
                            tempData.pushForceY[i] = 0;
                        }
                        continue;
                    }

                    string cellText = childNode.InnerText;
                    string[] cellItems = cellText.Split(splitChar);

                    tempData.pushForceY = new float[cellItems.Length];
                    for (int i = 0; i < cellItems.Length; i++)
                    {
                        tempData.pushForceY[i] = float.Parse(cellItems[i], CultureInfo.InvariantCulture);
                    }
                }
                if (childNode.Name == "summonPosX")
                {
                    if (childNode.InnerText == string.Empty)
                    {
                        tempData.summonPosX = new float[tempData.hitFrame.Length];
                        for (int i = 0; i < tempData.summonPosX.Length; i++)
                        {
                            tempData.summonPosX[i] = 0;
                        }
                        continue;
                    }

                    string cellText = childNode.InnerText;
                    string[] cellItems = cellText.Split(splitChar);

                    tempData.summonPosX = new float[cellItems.Length];
                    for (int i = 0; i < cellItems.Length; i++)
                    {
                        tempData.summonPosX[i] = float.Parse(cellItems[i], CultureInfo.InvariantCulture);
                    }
                }

            }

            // Stored once, after every child is read; a repeated id replaces the earlier skill.
            dicSkills[tempData.id] = tempData;
            // Each id goes to SkillDataController right after it is stored, so that singleton must
            // be reachable during this Awake; a repeated id is passed again.
            SingletonComponent<SkillDataController>.Instance.RegisterSkill(tempData.id);
        }
    }
}
