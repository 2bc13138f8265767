/*
 * Keeps the open popups in the order they were opened, each with the dimming panel that
 * PopupManager made for it. UseBackKey, called by the back key and by every close, confirm and
 * cancel button, destroys the newest popup and its panel; AllPopupClose destroys them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackKeyManager : MonoBehaviour
{
    public static BackKeyManager instance = null;

    List<GameObject> backPanels = new List<GameObject>();
    List<GameObject> responseObjs = new List<GameObject>();

    private void Awake()
    {
        if (BackKeyManager.instance == null)
        {
            BackKeyManager.instance = this;
        }
    }

    public void AddBackPanel(GameObject obj)
    {
        backPanels.Add(obj);
    }

    public void AddResponseObj(GameObject obj)
    {
        responseObjs.Add(obj);
    }

    /// <summary>
    /// With no popup open the key does nothing.
    /// </summary>
    public void UseBackKey()
    {
        if (responseObjs.Count > 0)
        {
            Destroy(responseObjs[responseObjs.Count - 1]);
            responseObjs.RemoveAt(responseObjs.Count - 1);
        }
        if (backPanels.Count > 0)
        {
            Destroy(backPanels[backPanels.Count - 1]);
            backPanels.RemoveAt(backPanels.Count - 1);
        }
    }

    public void AllPopupClose()
    {
        while (responseObjs.Count > 0 || backPanels.Count > 0)
        {
            UseBackKey();
        }
    }
}
