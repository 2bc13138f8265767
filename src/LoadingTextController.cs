/*
 * Cycles a label through "Loading.", "Loading.." and "Loading..." every half second, starting a
 * new cycle each time the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingTextController : MonoBehaviour {

    public Text loadingText;

    void OnEnable()
    {
        StartCoroutine(LoadingTextAni());
    }

    IEnumerator LoadingTextAni()
    {

        // The loop never ends by itself; Unity stops it when the GameObject is deactivated, and
        // OnEnable starts a fresh one.
        while (true)
        {

            loadingText.text = "Loading.";

            yield return new WaitForSeconds(0.5f);

            loadingText.text = "Loading..";

            yield return new WaitForSeconds(0.5f);

            loadingText.text = "Loading...";

            yield return new WaitForSeconds(0.5f);
        }



    }



}
