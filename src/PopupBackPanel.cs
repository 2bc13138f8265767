/*
 * Destroys this back panel when its controller fires DestroyPopupBackPanel, unsubscribing first so
 * the controller keeps no reference to the destroyed panel.
 */
using UnityEngine;

public class PopupBackPanel : MonoBehaviour {

    private PopupBackPanelController controller;

    public void SetController(PopupBackPanelController controller)
    {
        this.controller = controller;
        controller.DestroyPopupBackPanel += DestroyThisObj;
    }

    private void DestroyThisObj()
    {
        controller.DestroyPopupBackPanel -= DestroyThisObj;

        Destroy(this.gameObject);
    }


}
