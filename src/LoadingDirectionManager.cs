/*
 * Covers a change of view with the loading screen. The screen's LoadingTextController animates
 * its text while it is shown; the music changes to the new view's bgm at once.
 */
using System.Collections;
using UnityEngine;

public class LoadingDirectionManager : MonoBehaviour
{
    public static LoadingDirectionManager instance = null;

    public GameObject loadingObj;

    private void Awake()
    {
        if (LoadingDirectionManager.instance == null)
        {
            LoadingDirectionManager.instance = this;
        }
    }

    /// <summary>
    /// Run by the caller's StartCoroutine; the screen stays for one second of game time.
    /// </summary>
    public IEnumerator LoadingDirection(string bgm)
    {
        loadingObj.SetActive(true);
        SoundManager.instance.ChangeBGM(bgm);

        yield return new WaitForSeconds(1.0f);

        loadingObj.SetActive(false);
    }
}
