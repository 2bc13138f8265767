/*
 * Raises DestroyPopupBackPanel as it is destroyed, so every subscribed back panel goes with it.
 */
using System;
using UnityEngine;

public class PopupBackPanelController : MonoBehaviour {

    public event Action DestroyPopupBackPanel;

    private void OnDestroy()
    {
        if (DestroyPopupBackPanel != null)
            DestroyPopupBackPanel();
    }


}
