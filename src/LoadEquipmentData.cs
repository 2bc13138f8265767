/*
 * Reads the equipment XML table from Resources when the component wakes and turns each row element
 * into one EquipmentData entry in dicEquipments, keyed by the row's id text. Awake records the
 * first instance in the static field, loads the text asset and then calls MakeEquipmentDataXml, so
 * the dictionary is filled before Start runs on objects loaded with it. Each stat column holds
 * either one number or a 'min|max' pair, and becomes a min field and a max field. The associated
 * skill columns become parallel arrays split on the same '|' delimiter. Rows are read in document
 * order, and a row with a repeated id replaces the earlier one.
 */
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using UnityEngine;

public class LoadEquipmentData : MonoBehaviour
{
    /// <summary>
    /// Set by the first LoadEquipmentData to wake. A later instance still loads its own dictionary
    /// in Awake but leaves this reference pointing at the first one, so readers of instance see the
    /// first object's data.
    /// </summary>
    public static LoadEquipmentData instance = null;

    /// <summary>
    /// Public, but Awake overwrites it with the Resources asset, so any value assigned in the
    /// Inspector is replaced before parsing begins.
    /// </summary>
    public TextAsset equipmentDataXml;

    /// <summary>
    /// Keyed by the id column as text. MakeEquipmentDataXml does not clear it, so calling that
    /// method again adds or replaces entries but keeps ids that are no longer in the file.
    /// </summary>
    public Dictionary<string, EquipmentData> dicEquipments = new Dictionary<string, EquipmentData>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Resources.Load returns null when nothing exists at Resources/DataTables/equipment_data,
        // and the 'as' cast gives null for an asset that is not text. In either case the .text
        // read in MakeEquipmentDataXml then throws.
        equipmentDataXml = Resources.Load("DataTables/equipment_data") as TextAsset;
        // Parsing runs in Awake so that other components can read dicEquipments from their own
        // Start. Reading it from another Awake depends on script execution order.
        MakeEquipmentDataXml();
    }

    //장비 데이터 XML파일 로드
    public void MakeEquipmentDataXml()
    {
        // LoadXml throws XmlException on malformed text before any row is read, which leaves the
        // dictionary as it was.
        XmlDocument xmlData = new XmlDocument();
        xmlData.LoadXml(equipmentDataXml.text);

        // Collects every <row> element, at any depth, in document order. Each one produces exactly
        // one dictionary write at the end of the outer loop.
        XmlNodeList xmlRows = xmlData.GetElementsByTagName("row");
        // Shared by all the range columns and the skill array columns. For example, '3|8' splits
        // into "3" and "8", and a cell with no '|' stays a single part.
        char[] delimiter = { '|' };

        foreach (XmlNode xmlRow in xmlRows)
        {
            EquipmentData newEquipmentData;
            // A new object for every row, so a column missing from a row leaves that field at
            // whatever a new EquipmentData starts with, not at the previous row's value.
            newEquipmentData = new EquipmentData();

            // Each child is matched by name against the separate if checks below, and at most one
            // of them can match. Names that are not listed, such as text or comment nodes, are
            // skipped. Column order matters only for the associateSkill value columns and for the
            // id shown in log messages, which is whatever id had been read earlier in the row.
            foreach (XmlNode xmlElement in xmlRow.ChildNodes)
            {
                if (xmlElement.Name == "id")
                {
                    // Stored as raw text and used both as the dictionary key and in the warning
                    // messages below.
                    newEquipmentData.id = xmlElement.InnerText;
                }
                if (xmlElement.Name == "str_name")
                {
                    newEquipmentData.str_name = xmlElement.InnerText;
                }
                if (xmlElement.Name == "str_desc")
                {
                    newEquipmentData.str_desc = xmlElement.InnerText;
                }
                if (xmlElement.Name == "icon_resource")
                {
                    newEquipmentData.icon_resource = xmlElement.InnerText;
                }
                if (xmlElement.Name == "part_type")
                {
                    // part_type and tier are kept as the exact cell text. They are not checked
                    // against any list.
                    newEquipmentData.part_type = xmlElement.InnerText;
                }
                if (xmlElement.Name == "tier")
                {
                    newEquipmentData.tier = xmlElement.InnerText;
                }
                // An empty cell gives level 0. Otherwise int.Parse reads the cell and throws
                // FormatException on text such as '1.5' or '3|5', which stops the load at this
                // row.
                if (xmlElement.Name == "equip_level")
                {
                    if (xmlElement.InnerText == string.Empty)
                        newEquipmentData.equip_level = 0;
                    else
                        newEquipmentData.equip_level = int.Parse(xmlElement.InnerText);
                }
                // Range column. Empty text sets both ends to 0, one number sets both ends to that
                // number, and two numbers give min and then max. For example, '120' gives hp_min =
                // hp_max = 120, and '100|150' gives hp_min 100 and hp_max 150.
                if (xmlElement.Name == "hp")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.hp_min = 0;
                        newEquipmentData.hp_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetHpData = tempText.Split(delimiter);

                        // Split always returns at least one element for a non-empty string, so
                        // only the counts 1, 2 and more are possible here.
                        if (targetHpData.Length == 1)
                        {
                            // InvariantCulture fixes '.' as the decimal separator, so '12.5' reads
                            // as 12.5 even on a device whose locale uses a comma.
                            newEquipmentData.hp_min = float.Parse(targetHpData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.hp_max = float.Parse(targetHpData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetHpData.Length == 2)
                        {
                            newEquipmentData.hp_min = float.Parse(targetHpData[0], CultureInfo.InvariantCulture);
                            // The parts are taken in written order. '150|100' yields hp_min 150
                            // and hp_max 100, with no swap.
                            newEquipmentData.hp_max = float.Parse(targetHpData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // Three or more parts, such as '1|2|3', set both ends to 0 instead of
                            // throwing, and write a message naming the id and the column to the
                            // Unity console. Reading continues with the next column, and the row
                            // is still added.
                            newEquipmentData.hp_min = 0;
                            newEquipmentData.hp_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 hp 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }

                    }
                }
                // Follows the same range rules as hp, but with its own fields. For example, '5|10'
                // gives hp_percent_min 5 and hp_percent_max 10. The numbers are stored as written,
                // with no division by 100 here.
                if (xmlElement.Name == "hp_percent")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.hp_percent_min = 0;
                        newEquipmentData.hp_percent_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetHpPercentData = tempText.Split(delimiter);

                        // A single part means a fixed value. '7.5' sets both hp_percent ends to
                        // 7.5.
                        if (targetHpPercentData.Length == 1)
                        {
                            newEquipmentData.hp_percent_min = float.Parse(targetHpPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.hp_percent_max = float.Parse(targetHpPercentData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetHpPercentData.Length == 2)
                        {
                            newEquipmentData.hp_percent_min = float.Parse(targetHpPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.hp_percent_max = float.Parse(targetHpPercentData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.hp_percent_min = 0;
                            newEquipmentData.hp_percent_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 hp_percent 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // Follows the range rules of hp. '30|45' gives ad_min 30 and ad_max 45, and a
                // blank cell gives 0 and 0.
                if (xmlElement.Name == "ad")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.ad_min = 0;
                        newEquipmentData.ad_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetAdData = tempText.Split(delimiter);

                        // One part, such as '40', makes ad_min and ad_max equal.
                        if (targetAdData.Length == 1)
                        {
                            newEquipmentData.ad_min = float.Parse(targetAdData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.ad_max = float.Parse(targetAdData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetAdData.Length == 2)
                        {
                            newEquipmentData.ad_min = float.Parse(targetAdData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.ad_max = float.Parse(targetAdData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // A malformed cell only logs here. The row still reaches the
                            // dictionary with this stat as a 0 to 0 range.
                            newEquipmentData.ad_min = 0;
                            newEquipmentData.ad_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 ad 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // A percent range parsed the same way. '0.5' goes through the single-value branch
                // and sets both ad_percent ends to 0.5.
                if (xmlElement.Name == "ad_percent")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.ad_percent_min = 0;
                        newEquipmentData.ad_percent_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetAdPercentData = tempText.Split(delimiter);

                        // Two parts such as '1|3' are read as min 1 and max 3, each parsed
                        // separately.
                        if (targetAdPercentData.Length == 1)
                        {
                            newEquipmentData.ad_percent_min = float.Parse(targetAdPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.ad_percent_max = float.Parse(targetAdPercentData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetAdPercentData.Length == 2)
                        {
                            newEquipmentData.ad_percent_min = float.Parse(targetAdPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.ad_percent_max = float.Parse(targetAdPercentData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.ad_percent_min = 0;
                            newEquipmentData.ad_percent_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 ad_percent 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // Both a blank cell and a cell with too many parts end with ap_min and ap_max at
                // 0. Only the console message tells the two cases apart.
                if (xmlElement.Name == "ap")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.ap_min = 0;
                        newEquipmentData.ap_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetApData = tempText.Split(delimiter);

                        // '25' sets ap_min and ap_max to 25, and '20|30' gives 20 and 30.
                        if (targetApData.Length == 1)
                        {
                            newEquipmentData.ap_min = float.Parse(targetApData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.ap_max = float.Parse(targetApData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetApData.Length == 2)
                        {
                            newEquipmentData.ap_min = float.Parse(targetApData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.ap_max = float.Parse(targetApData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.ap_min = 0;
                            newEquipmentData.ap_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 ap 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // Both parts of a pair must be numbers. A cell like '2|' splits into "2" and an
                // empty string, and float.Parse then throws FormatException. Rows read before that
                // point stay in the dictionary, and later rows are not loaded.
                if (xmlElement.Name == "ap_percent")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.ap_percent_min = 0;
                        newEquipmentData.ap_percent_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetApPercentData = tempText.Split(delimiter);

                        // '3' sets both ap_percent ends to 3.
                        if (targetApPercentData.Length == 1)
                        {
                            newEquipmentData.ap_percent_min = float.Parse(targetApPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.ap_percent_max = float.Parse(targetApPercentData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetApPercentData.Length == 2)
                        {
                            newEquipmentData.ap_percent_min = float.Parse(targetApPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.ap_percent_max = float.Parse(targetApPercentData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.ap_percent_min = 0;
                            newEquipmentData.ap_percent_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 ap_percent 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // Range column for p_def. '10|20' gives p_def_min 10 and p_def_max 20, and '15'
                // gives 15 for both.
                if (xmlElement.Name == "p_def")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.p_def_min = 0;
                        newEquipmentData.p_def_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetPDefData = tempText.Split(delimiter);

                        if (targetPDefData.Length == 1)
                        {
                            newEquipmentData.p_def_min = float.Parse(targetPDefData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.p_def_max = float.Parse(targetPDefData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetPDefData.Length == 2)
                        {
                            newEquipmentData.p_def_min = float.Parse(targetPDefData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.p_def_max = float.Parse(targetPDefData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.p_def_min = 0;
                            newEquipmentData.p_def_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 p_def 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // Follows the same rules as the other percent columns. '2.5|5' gives
                // p_def_percent_min 2.5 and p_def_percent_max 5.
                if (xmlElement.Name == "p_def_percent")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.p_def_percent_min = 0;
                        newEquipmentData.p_def_percent_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetPDefPercentData = tempText.Split(delimiter);

                        if (targetPDefPercentData.Length == 1)
                        {
                            newEquipmentData.p_def_percent_min = float.Parse(targetPDefPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.p_def_percent_max = float.Parse(targetPDefPercentData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetPDefPercentData.Length == 2)
                        {
                            newEquipmentData.p_def_percent_min = float.Parse(targetPDefPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.p_def_percent_max = float.Parse(targetPDefPercentData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.p_def_percent_min = 0;
                            newEquipmentData.p_def_percent_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 p_def_percent 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // Range column for m_def, parsed like p_def but into its own pair of fields.
                // '8|12' gives 8 and 12.
                if (xmlElement.Name == "m_def")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.m_def_min = 0;
                        newEquipmentData.m_def_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetMDefData = tempText.Split(delimiter);

                        if (targetMDefData.Length == 1)
                        {
                            newEquipmentData.m_def_min = float.Parse(targetMDefData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.m_def_max = float.Parse(targetMDefData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetMDefData.Length == 2)
                        {
                            newEquipmentData.m_def_min = float.Parse(targetMDefData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.m_def_max = float.Parse(targetMDefData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.m_def_min = 0;
                            newEquipmentData.m_def_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 m_def 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // '4' sets both m_def_percent ends to 4, and a blank cell leaves both at 0.
                if (xmlElement.Name == "m_def_percent")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.m_def_percent_min = 0;
                        newEquipmentData.m_def_percent_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetMDefPercentData = tempText.Split(delimiter);

                        if (targetMDefPercentData.Length == 1)
                        {
                            newEquipmentData.m_def_percent_min = float.Parse(targetMDefPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.m_def_percent_max = float.Parse(targetMDefPercentData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetMDefPercentData.Length == 2)
                        {
                            newEquipmentData.m_def_percent_min = float.Parse(targetMDefPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.m_def_percent_max = float.Parse(targetMDefPercentData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.m_def_percent_min = 0;
                            newEquipmentData.m_def_percent_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 m_def_percent 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // Parsed as float like the other stats, so fractional values such as '0.1|0.3'
                // keep their decimals: atkspd_min 0.1 and atkspd_max 0.3.
                if (xmlElement.Name == "atkspd")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.atkspd_min = 0;
                        newEquipmentData.atkspd_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetAtkspdData = tempText.Split(delimiter);

                        if (targetAtkspdData.Length == 1)
                        {
                            newEquipmentData.atkspd_min = float.Parse(targetAtkspdData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.atkspd_max = float.Parse(targetAtkspdData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetAtkspdData.Length == 2)
                        {
                            newEquipmentData.atkspd_min = float.Parse(targetAtkspdData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.atkspd_max = float.Parse(targetAtkspdData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.atkspd_min = 0;
                            newEquipmentData.atkspd_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 atkspd 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // '10|15' gives atkspd_percent_min 10 and atkspd_percent_max 15.
                if (xmlElement.Name == "atkspd_percent")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.atkspd_percent_min = 0;
                        newEquipmentData.atkspd_percent_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetAtkspdPercentData = tempText.Split(delimiter);

                        if (targetAtkspdPercentData.Length == 1)
                        {
                            newEquipmentData.atkspd_percent_min = float.Parse(targetAtkspdPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.atkspd_percent_max = float.Parse(targetAtkspdPercentData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetAtkspdPercentData.Length == 2)
                        {
                            newEquipmentData.atkspd_percent_min = float.Parse(targetAtkspdPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.atkspd_percent_max = float.Parse(targetAtkspdPercentData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.atkspd_percent_min = 0;
                            newEquipmentData.atkspd_percent_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 atkspd_percent 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // No clamping is applied to this range. '150' is stored as 150 for both crit_prob
                // ends, and a negative number is kept as written.
                if (xmlElement.Name == "crit_prob")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.crit_prob_min = 0;
                        newEquipmentData.crit_prob_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetCritProbData = tempText.Split(delimiter);

                        // '5' sets crit_prob_min and crit_prob_max to 5.
                        if (targetCritProbData.Length == 1)
                        {
                            newEquipmentData.crit_prob_min = float.Parse(targetCritProbData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.crit_prob_max = float.Parse(targetCritProbData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetCritProbData.Length == 2)
                        {
                            newEquipmentData.crit_prob_min = float.Parse(targetCritProbData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.crit_prob_max = float.Parse(targetCritProbData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.crit_prob_min = 0;
                            newEquipmentData.crit_prob_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 crit_prob 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // Follows the same range rules. '1|2' gives crit_prob_percent_min 1 and
                // crit_prob_percent_max 2.
                if (xmlElement.Name == "crit_prob_percent")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.crit_prob_percent_min = 0;
                        newEquipmentData.crit_prob_percent_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetCritProbPercentData = tempText.Split(delimiter);

                        if (targetCritProbPercentData.Length == 1)
                        {
                            newEquipmentData.crit_prob_percent_min = float.Parse(targetCritProbPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.crit_prob_percent_max = float.Parse(targetCritProbPercentData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetCritProbPercentData.Length == 2)
                        {
                            newEquipmentData.crit_prob_percent_min = float.Parse(targetCritProbPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.crit_prob_percent_max = float.Parse(targetCritProbPercentData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.crit_prob_percent_min = 0;
                            newEquipmentData.crit_prob_percent_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 crit_prob_percent 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // '50|100' gives crit_dmg_min 50 and crit_dmg_max 100. Three parts zero both ends
                // and log.
                if (xmlElement.Name == "crit_dmg")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.crit_dmg_min = 0;
                        newEquipmentData.crit_dmg_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetCritDmgData = tempText.Split(delimiter);

                        if (targetCritDmgData.Length == 1)
                        {
                            newEquipmentData.crit_dmg_min = float.Parse(targetCritDmgData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.crit_dmg_max = float.Parse(targetCritDmgData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetCritDmgData.Length == 2)
                        {
                            newEquipmentData.crit_dmg_min = float.Parse(targetCritDmgData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.crit_dmg_max = float.Parse(targetCritDmgData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.crit_dmg_min = 0;
                            newEquipmentData.crit_dmg_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 crit_dmg 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // A single value such as '20' makes both crit_dmg_percent ends 20.
                if (xmlElement.Name == "crit_dmg_percent")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.crit_dmg_percent_min = 0;
                        newEquipmentData.crit_dmg_percent_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetCritDmgPercentData = tempText.Split(delimiter);

                        if (targetCritDmgPercentData.Length == 1)
                        {
                            newEquipmentData.crit_dmg_percent_min = float.Parse(targetCritDmgPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.crit_dmg_percent_max = float.Parse(targetCritDmgPercentData[0], CultureInfo.InvariantCulture);
                        }
                        else if (targetCritDmgPercentData.Length == 2)
                        {
                            newEquipmentData.crit_dmg_percent_min = float.Parse(targetCritDmgPercentData[0], CultureInfo.InvariantCulture);
                            newEquipmentData.crit_dmg_percent_max = float.Parse(targetCritDmgPercentData[1], CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newEquipmentData.crit_dmg_percent_min = 0;
                            newEquipmentData.crit_dmg_percent_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 crit_dmg_percent 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // Unlike the stat columns, both ends go through int.Parse, so only whole numbers
                // are accepted. '1|3' gives skill_count_min 1 and skill_count_max 3, while '1.0'
                // throws FormatException.
                if (xmlElement.Name == "skill_count")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.skill_count_min = 0;
                        newEquipmentData.skill_count_max = 0;
                    }
                    else
                    {
                        string tempText = xmlElement.InnerText;
                        string[] targetSkillCountData = tempText.Split(delimiter);

                        if (targetSkillCountData.Length == 1)
                        {
                            newEquipmentData.skill_count_min = int.Parse(targetSkillCountData[0]);
                            newEquipmentData.skill_count_max = int.Parse(targetSkillCountData[0]);
                        }
                        else if (targetSkillCountData.Length == 2)
                        {
                            newEquipmentData.skill_count_min = int.Parse(targetSkillCountData[0]);
                            newEquipmentData.skill_count_max = int.Parse(targetSkillCountData[1]);
                        }
                        else
                        {
                            // Too many parts, such as '1|2|3', give a 0 to 0 count and a console
                            // message.
                            newEquipmentData.skill_count_min = 0;
                            newEquipmentData.skill_count_max = 0;
                            Debug.Log("equipment_data" + newEquipmentData.id + "의 skill_count 항목에는 최대 두 개의 숫자만 입력 가능합니다.");
                        }
                    }
                }
                // Stored as raw text. An empty element gives an empty string, and the two value
                // columns below check this through its Length.
                if (xmlElement.Name == "associateSkill")
                {
                    newEquipmentData.associateSkill = xmlElement.InnerText;
                }
                // Empty text gives a zero-length array rather than null. Otherwise there is one
                // string per '|' part, so a cell with three parts becomes three entries in written
                // order.
                if (xmlElement.Name == "associateSkillType")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        newEquipmentData.associateSkillType = new string[0];
                    }
                    else
                    {
                        string associateSkillTypeText = xmlElement.InnerText;
                        string[] associateSkillTypeData = associateSkillTypeText.Split(delimiter);
                        // The array length equals the number of parts, empty parts included. A
                        // cell like 'x||y' gives three entries, with the middle one empty.
                        newEquipmentData.associateSkillType = new string[associateSkillTypeData.Length];

                        for (int i = 0; i < newEquipmentData.associateSkillType.Length; i++)
                        {
                            newEquipmentData.associateSkillType[i] = associateSkillTypeData[i];
                        }
                    }
                }
                // A non-empty cell is split and each part is parsed as an invariant-culture float,
                // so '10|2.5' becomes {10, 2.5}. Its length follows this cell, not
                // associateSkillType, so the arrays line up only when the table gives matching
                // counts.
                if (xmlElement.Name == "associateSkillValue")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        // An empty cell is filled with zeros only when associateSkill has text.
                        // The array then gets one slot per associateSkillType entry, so both of
                        // those columns must come earlier in the row. When associateSkill is
                        // empty, the field keeps the value a new EquipmentData starts with.
                        if (newEquipmentData.associateSkill.Length > 0)
                        {
                            newEquipmentData.associateSkillValue = new float[newEquipmentData.associateSkillType.Length];

                            for (int i = 0; i < newEquipmentData.associateSkillValue.Length; i++)
                            {
                                newEquipmentData.associateSkillValue[i] = 0;
                            }
                        }
                    }
                    else
                    {
                        string associateSkillValueText = xmlElement.InnerText;
                        string[] associateSkillValueData = associateSkillValueText.Split(delimiter);
                        newEquipmentData.associateSkillValue = new float[associateSkillValueData.Length];

                        for (int i = 0; i < newEquipmentData.associateSkillValue.Length; i++)
                        {
                            newEquipmentData.associateSkillValue[i] = float.Parse(associateSkillValueData[i], CultureInfo.InvariantCulture);
                        }
                    }
                }
                // Follows the same rules as associateSkillValue. With two skill types and an empty
                // cell it becomes {0, 0}, and '5|7.5' becomes {5, 7.5}.
                if (xmlElement.Name == "associateSkillValuePercent")
                {
                    if (xmlElement.InnerText == string.Empty)
                    {
                        if (newEquipmentData.associateSkill.Length > 0)
                        {
                            newEquipmentData.associateSkillValuePercent = new float[newEquipmentData.associateSkillType.Length];

                            for (int i = 0; i < newEquipmentData.associateSkillValuePercent.Length; i++)
                            {
                                newEquipmentData.associateSkillValuePercent[i] = 0;
                            }
                        }
                    }
                    else
                    {
                        string associateSkillValuePercentText = xmlElement.InnerText;
                        string[] associateSkillValuePercentData = associateSkillValuePercentText.Split(delimiter);
                        newEquipmentData.associateSkillValuePercent = new float[associateSkillValuePercentData.Length];

                        for (int i = 0; i < newEquipmentData.associateSkillValuePercent.Length; i++)
                        {
                            newEquipmentData.associateSkillValuePercent[i] = float.Parse(associateSkillValuePercentData[i], CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            // Uses indexer assignment rather than Add, so a repeated id replaces the earlier row
            // instead of throwing. The write happens only after every column of the row has been
            // read.
            dicEquipments[newEquipmentData.id] = newEquipmentData;
        }
    }
}
