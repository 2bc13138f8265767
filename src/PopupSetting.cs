/*
 * Drives the settings popup: localized labels, BGM and SFX toggles, Google Play buttons, store
 * rating and the language chooser. SetPopup syncs the toggles from the volumes saved in
 * PlayerPrefs. The toggle handlers then set the volume to exactly 0 or 1 through SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSetting : MonoBehaviour {
	public Text popupTitle;
	public Text soundTitle;
	public Toggle bgmOnOffTgl;
	public Text bgmOnOffText;
	public Toggle sfxOnOffTgl;
	public Text sfxOnOffText;
	public Text googlePlayText;
	public Button googlePlaySignInBtn;
	public Button googlePlayArchievementBtn;
	public Button googlePlayLeaderBoardBtn;
	public Button appraisalBtn;
	public Button languageBtn;

	public void SetPopup()
	{
		popupTitle.text = LoadStringData.instance.LoadStringDataFromXML ("setting");
		soundTitle.text = LoadStringData.instance.LoadStringDataFromXML ("sound");
		bgmOnOffText.text = LoadStringData.instance.LoadStringDataFromXML ("bgm");
		sfxOnOffText.text = LoadStringData.instance.LoadStringDataFromXML ("sfx");
		googlePlayText.text = LoadStringData.instance.LoadStringDataFromXML ("google_play");


		// A missing key defaults to 1.0 and shows as on. Any stored volume below 1.0, not just 0,
		// shows as off.
		if (PlayerPrefs.GetFloat ("volumeBGM", 1.0f) < 1.0f) {
			bgmOnOffTgl.isOn = false;
		} else {
			bgmOnOffTgl.isOn = true;
		}

		if (PlayerPrefs.GetFloat ("volumeSFX", 1.0f) < 1.0f) {
			sfxOnOffTgl.isOn = false;
		} else {
			sfxOnOffTgl.isOn = true;
		}
	}


	/// <summary>
	/// Bgms the on off.
	/// </summary>
	public void BgmOnOff()
	{
		// The handler reads the toggle's new state, so off maps to volume 0 and on maps to volume
		// 1.
		if (!bgmOnOffTgl.isOn) {
			SoundManager.instance.changeBGMVolume (0f);
		} else {
			SoundManager.instance.changeBGMVolume (1f);
		}
	}

	/// <summary>
	/// Sfxs the on off.
	/// </summary>
	public void SfxOnOff()
	{
		if (!sfxOnOffTgl.isOn) {
			SoundManager.instance.changeSFXVolume (0f);
		} else {
			SoundManager.instance.changeSFXVolume (1f);
		}
	}

	/// <summary>
	/// Runs the google play sign in.
	/// </summary>
	public void RunGooglePlaySignIn()
	{
		// Signing out first makes the button run a fresh sign-in even when a session already
		// exists.
		GooglePlayServiceManager.Instance.SignOutFromGooglePlay ();
		GooglePlayServiceManager.Instance.SignIn ();
	}

	/// <summary>
	/// Runs the google play archievement.
	/// </summary>
	public void RunGooglePlayArchievement()
	{
		GooglePlayServiceManager.Instance.ShowAchievementUI ();
	}

	/// <summary>
	/// Runs the google play leader board.
	/// </summary>
	public void RunGooglePlayLeaderBoard()
	{
		GooglePlayServiceManager.Instance.ShowLeaderboardUI ();
	}

	/// <summary>
	/// Runs the appraisal.
	/// </summary>
	public void RunAppraisal()
	{
		// The market URI opens this app's store page, using the running app's identifier.
		Application.OpenURL ("market://details?id=" + Application.identifier);
	}

	public void OpenLanguagePopup()
	{
		PopupManager.instance.OpenPopupChooseLanguage ();
	}
}
