/*
 * Sets up a purchase confirmation that shows two costs. It uses the caller's title and
 * description, and loads each property icon from Sprites/Icons/Property by the enum's name.
 * Confirm runs the caller's callback, and cancel pops the back key.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPurchaseByProperty2 : MonoBehaviour {
	public Text popupName;
	public Text popupDesc;
	public Image property1IconImg;
	public Text property1ValueText;
	public Image property2IconImg;
	public Text property2ValueText;
	public Button confirmBtn;
	public Button cancelBtn;

	public void SetPopup(string popupName, string desc, PopupManager.Property property1, int property1Value, PopupManager.Property property2, int property2Value, PopupManager.PopupConfirm popupConfirm)
	{
		this.popupName.text = popupName;
		popupDesc.text = desc;

		property1IconImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Property/" + property1.ToString());
		property1ValueText.text = property1Value.ToString();

		property2IconImg.sprite = Resources.Load<Sprite> ("Sprites/Icons/Property/" + property2.ToString());
		property2ValueText.text = property2Value.ToString();

		// Clearing first makes a reused popup run only the latest callback.
		confirmBtn.onClick.RemoveAllListeners ();
		confirmBtn.onClick.AddListener (() => {
			popupConfirm.Invoke();
		});

		cancelBtn.onClick.RemoveAllListeners ();
		cancelBtn.onClick.AddListener (() => {
			ClickCancelButton();
		});
	}

	void ClickCancelButton()
	{
		BackKeyManager.instance.UseBackKey ();
	}
}
