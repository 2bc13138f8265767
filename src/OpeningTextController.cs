/*
 * Plays an opening sequence. Localized lines fade in one after another, then all of them fade out
 * together. Then this object's own Image fades out, Google Play sign-in is started and the object
 * destroys itself. The skip button cuts straight to that final fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OpeningTextController : MonoBehaviour {

    
    public Text[] openingText;
    public string[] openingTextStr;
    /// <summary>
    /// Delay before each shown line, indexed by position among the non-empty lines rather than by
    /// openingTextStr index.
    /// </summary>
    public float[] openingTextTime;
    public Button skipButton;

    private List<Text> openingTextList = new List<Text>();

    private void Start()
    {
        for (int i = 0; i < openingTextStr.Length; i++)
        {
            // An empty key hides its Text slot and leaves it out of the sequence; openingText must
            // be at least as long as openingTextStr.
            if(openingTextStr[i] != string.Empty)
            {
                openingText[i].text = LoadStringData.instance.LoadStringDataFromXML(openingTextStr[i]);
                openingTextList.Add(openingText[i]);
            }
            else
            {
                openingText[i].gameObject.SetActive(false);
            }
                
        }

        StartCoroutine(RunOpening());

        skipButton.onClick.AddListener(() =>
        {
            SkipOpening();
        });
    }

    IEnumerator RunOpening()
    {
        for (int i = 0; i < openingTextList.Count; i++)
        {
            openingTextList[i].color = new Color(openingTextList[i].color.r, openingTextList[i].color.g, openingTextList[i].color.b, 0);
        }

        for (int i = 0; i < openingTextList.Count; i++)
        {
            yield return new WaitForSeconds(openingTextTime[i]);
            // Waiting on the nested coroutine makes each line finish fading in before the next
            // delay starts.
            yield return StartCoroutine(OpeningTextDirection(openingTextList[i]));
        }
        
        yield return new WaitForSeconds(3);

        for (int i = 0; i < openingTextList.Count; i++)
        {
            // The fade-outs run in parallel and are not awaited; the two-second wait only paces
            // them.
            StartCoroutine(OpeningTextFadeOut(openingTextList[i]));
        }

        yield return new WaitForSeconds(2);

        
        StartCoroutine(OpeningObjDirection());
    }

    IEnumerator OpeningTextDirection(Text txt)
    {
        txt.gameObject.SetActive(true);

        float alpha = 0;

        // Alpha rises by 0.01 per frame, so a fade takes about 100 frames and its length in
        // seconds depends on frame rate.
        while (alpha < 1)
        {
            txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, alpha);
            alpha += 0.01f;
            yield return null;
        }
    }

    IEnumerator OpeningTextFadeOut(Text txt) // 텍스트 사라지기
    {
        float alpha = 1;

        while (alpha > 0)
        {
            txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, alpha);
            alpha -= 0.01f;
            yield return null;
        }
    }

    IEnumerator OpeningObjDirection()
    {
        Image image = this.GetComponent<Image>();

        float alpha = 1;
        
        while (alpha > 0)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
            alpha -= 0.01f;
            yield return null;
        }

        GooglePlayServiceManager.Instance.SignIn();
        Destroy(this.gameObject);
    }

    private void SkipOpening()
    {
        // Stops the text fades wherever they are, so lines may stay partly visible while the
        // background fades.
        StopAllCoroutines();
        StartCoroutine(OpeningObjDirection());
        skipButton.gameObject.SetActive(false);
    }
}
