/*
 * Loads the effect table in Awake, turning each row into an FxData that already holds its loaded
 * prefab, and spawns those prefabs on request. Character effects are placed at a named child under
 * the character's 'anchor' object, shifted by the row's X and Y offsets and mirrored by the sign
 * of the character's x scale. ShowFxFromCharacter either parents the effect to that anchor or
 * leaves it unparented, depending on isBind. ShowFxFromNoneCharacter places effects under
 * dialogCanvas. Each Show method plays the row's sound through SoundManager, and CreateProjectile
 * does not.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class LoadFxData : MonoBehaviour
{

    public static LoadFxData instance = null;
    public TextAsset fxDataXml;
    /// <summary>
    /// Parent for effects shown by ShowFxFromNoneCharacter. This component never assigns it, so it
    /// has to be set before that call.
    /// </summary>
    public Transform dialogCanvas;

    public struct FxData
    {
        public string id;           //fx ID
        /// <summary>
        /// Loaded once during parsing from Prefabs/Fx/ plus the cell text. It is null when no such
        /// GameObject exists there.
        /// </summary>
        public GameObject fxResource;
        public string spawnAnchor;
        public float spawnPosX;
        public float spawnPosY;
        /// <summary>
        /// Set from the bindingType column. Any non-empty text makes it true whatever it says, so
        /// '0' also binds.
        /// </summary>
        public bool isBind;
        public string soundResource;
    }


    public Dictionary<string, FxData> dicFxs = new Dictionary<string, FxData>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        fxDataXml = Resources.Load("DataTables/fx_data") as TextAsset;
        MakeFxDataXML();
    }

    public void MakeFxDataXML()
    {
        XmlDocument xmlData = new XmlDocument();
        // The asset must exist at Resources/DataTables/fx_data. Otherwise fxDataXml is null and
        // this read throws.
        xmlData.LoadXml(fxDataXml.text);

        XmlNodeList xmlRows = xmlData.GetElementsByTagName("row");
        foreach (XmlNode xmlRow in xmlRows)
        {
            FxData newFxData;
            newFxData = new FxData();

            foreach (XmlNode xmlElement in xmlRow.ChildNodes)
            {
                if (xmlElement.Name == "id")
                {
                    newFxData.id = xmlElement.InnerText;
                }
                if (xmlElement.Name == "fxResource")
                {
                    newFxData.fxResource = Resources.Load("Prefabs/Fx/" + xmlElement.InnerText) as GameObject;
                }
                if (xmlElement.Name == "spawnAnchor")
                {
                    newFxData.spawnAnchor = xmlElement.InnerText;
                }
                if (xmlElement.Name == "spawnPosX")
                {
                    if (xmlElement.InnerText == string.Empty)
                        newFxData.spawnPosX = 0;
                    else
                        newFxData.spawnPosX = float.Parse(xmlElement.InnerText, CultureInfo.InvariantCulture);
                }
                if (xmlElement.Name == "spawnPosY")
                {
                    if (xmlElement.InnerText == string.Empty)
                        newFxData.spawnPosY = 0;
                    else
                        newFxData.spawnPosY = float.Parse(xmlElement.InnerText, CultureInfo.InvariantCulture);
                }
                if (xmlElement.Name == "bindingType")
                {
                    if (xmlElement.InnerText == string.Empty)
                        newFxData.isBind = false;
                    else
                        newFxData.isBind = true;
                }
                if (xmlElement.Name == "soundResource")
                {
                    newFxData.soundResource = (xmlElement.InnerText);
                }
            }
            // A repeated id overwrites the earlier row.
            dicFxs[newFxData.id] = newFxData;
        }
    }

    public GameObject CreateProjectile(string id, GameObject character)
    {
        // There are no guards here. An unknown id throws KeyNotFoundException, and a missing
        // 'anchor' child or anchor name makes Find return null.
        Transform transAnchor = character.transform.Find("anchor").Find(dicFxs[id].spawnAnchor).transform;
        GameObject fx = Instantiate(dicFxs[id].fxResource,transAnchor);
        // The offset is added in world space, without the facing sign. Assigning a Vector2 also
        // sets world z to 0.
        fx.transform.position = new Vector2(fx.transform.position.x + dicFxs[id].spawnPosX, fx.transform.position.y + dicFxs[id].spawnPosY);

        return fx;
    }

    public GameObject ShowDurationFx(string id, GameObject character)
    {
        // Returns null instead of spawning for a blank or unknown id, so callers must check the
        // result.
        if (id == string.Empty)
        {
            return null;
        }

        if (!dicFxs.ContainsKey(id))
        {
            Debug.Log(id + ": 해당 FX의 ID가 테이블에 없습니다.");
            return null;
        }

        //왼쪽(= -1), 오른쪽(= 1)
        float direction = Mathf.Sign(character.transform.localScale.x);

        // direction is -1 for a negative x scale and 1 otherwise, zero included, since Mathf.Sign
        // returns 1 for 0. For example, x scale -2 gives -1, which turns a prefab x scale of 1
        // into -1.
        Transform transAnchor = character.transform.Find("anchor").Find(dicFxs[id].spawnAnchor).transform;
        GameObject fx = Instantiate(dicFxs[id].fxResource, transAnchor);
        // The effect is a child of the anchor, so the local offset below is mirrored along with
        // the character's negative scale without multiplying by direction.
        fx.transform.localPosition = new Vector3(0, 0, 0);
        //fx가 캐릭터의 왼쪽을 보고 있을 때, 객체가 왼쪽일 때는 정방향, 오른쪽일 때는 역방향이 되도록 지정
        fx.transform.localScale = new Vector3(fx.transform.localScale.x * direction, fx.transform.localScale.y, fx.transform.localScale.z);
        fx.transform.localPosition = new Vector2(fx.transform.localPosition.x + dicFxs[id].spawnPosX, fx.transform.localPosition.y + dicFxs[id].spawnPosY);
        // The instance is returned to the caller, which owns its lifetime. Nothing here destroys
        // it.
        SoundManager.instance.PlaySFX(dicFxs[id].soundResource, false, 1);

        return fx;
    }

    public void ShowFxFromCharacter(string id, GameObject character)
    {
        // 'none' is also a silent no-op id here, unlike the other methods.
        if (id == string.Empty || id == "none")
        {
            return;
        }

        if (!dicFxs.ContainsKey(id))
        {
            Debug.Log(id + ": 해당 FX의 ID가 테이블에 없습니다.");
            return;
        }

        //왼쪽(= -1), 오른쪽(= 1)
        float direction = Mathf.Sign(character.transform.localScale.x);

        if (dicFxs[id].isBind == true)
        {
            // A bound effect is parented to the anchor, so it follows the character as it moves.
            Transform transAnchor = character.transform.Find("anchor").Find(dicFxs[id].spawnAnchor).transform;
            GameObject fx = Instantiate(dicFxs[id].fxResource,transAnchor);
            fx.transform.localPosition = new Vector3(0, 0, 0);
            //fx가 캐릭터의 왼쪽을 보고 있을 때, 객체가 왼쪽일 때는 정방향, 오른쪽일 때는 역방향이 되도록 지정
            fx.transform.localScale = new Vector3(fx.transform.localScale.x * direction, fx.transform.localScale.y, fx.transform.localScale.z);
            fx.transform.localPosition = new Vector2(fx.transform.localPosition.x + dicFxs[id].spawnPosX, fx.transform.localPosition.y + dicFxs[id].spawnPosY);
        }
        else
        {
            // An unbound effect starts at the anchor's world position with no parent, so it stays
            // where it spawned when the character moves.
            Vector2 pos = character.transform.Find("anchor").Find(dicFxs[id].spawnAnchor).transform.position;    //절대좌표로 불러옴
            GameObject fx = Instantiate(dicFxs[id].fxResource, pos, Quaternion.identity);

            fx.transform.localScale = new Vector3(fx.transform.localScale.x * direction, fx.transform.localScale.y, fx.transform.localScale.z);
            // Without a parent no mirroring is inherited, so the X offset is multiplied by
            // direction. spawnPosX 0.5 with direction -1 moves the effect 0.5 to the left.
            fx.transform.position = new Vector2(fx.transform.position.x + dicFxs[id].spawnPosX * direction, fx.transform.position.y + dicFxs[id].spawnPosY);
        }
        SoundManager.instance.PlaySFX(dicFxs[id].soundResource, false, 1);
    }

    public void ShowFxFromNoneCharacter(string id, Vector2 pos)//맵 이펙트
    {
        // Unlike ShowFxFromCharacter, a blank id is logged here, and 'none' is treated as a normal
        // table key.
        if (id == string.Empty)
        {
            Debug.Log("해당 FX의 ID가 빈 칸으로 입력되어 있습니다.");
            return;
        }

        if (!dicFxs.ContainsKey(id))
        {
            Debug.Log(id + ": 해당 FX의 ID가 테이블에 없습니다.");
            return;
        }

        // Instantiated under dialogCanvas and then moved to the given world point. The Vector2
        // sets z to 0.
        GameObject fx = Instantiate(dicFxs[id].fxResource, dialogCanvas);
        fx.transform.position = pos;
        SoundManager.instance.PlaySFX(dicFxs[id].soundResource, false, 1);
    }
}
