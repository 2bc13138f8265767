/*
 * Shows each HP change on this unit as a floating number, using a fixed set of Text objects.
 * ShowDamageCount is subscribed to Stat.HpChange and takes the first hidden Text.
 * DamageCountDirection colours it, raises it 100 local units and fades it along the curve, then
 * hides it again for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DamageCountController : MonoBehaviour
{
    public Text[] damageCountText;

    Stat stat;
    public AnimationCurve curve;
    Coroutine[] countDirections;

    void Start()
    {
        //텍스트를 5개 만들어놓고 활성화된게 없으면 첫번째 텍스트 활성화
        //숫자 텍스트 5개를 다 쓸 경우엔 첫번째부터 다시 활성화
        for (int i = 0; i < damageCountText.Length; i++)
        {
            damageCountText[i].enabled = false;
        }
        countDirections = new Coroutine[damageCountText.Length];
        stat = GetComponent<Stat>();
        stat.HpChange += ShowDamageCount;
    }

    public void ShowDamageCount(float value, bool isCrit)
    {
        int i= 0;
        int j = 0;

        // When every Text is already enabled, i reaches the array length on the last pass, and the
        // first Text is restarted because j starts at 0 on each call.
        for(int n = 0; n<damageCountText.Length; n++)
        {
            if (!damageCountText[n].enabled)
            {
                countDirections[n] = StartCoroutine(DamageCountDirection(damageCountText[n], value, isCrit));
                break;
            }
            i++;
            if (i >= damageCountText.Length)
            {
                StopCoroutine(countDirections[j]);
                countDirections[j] = StartCoroutine(DamageCountDirection(damageCountText[j], value, isCrit));
                j += 1;
                if (j >= damageCountText.Length)
                {
                    j = 0;
                }
                i = 0;
            }
        }
    }

    IEnumerator DamageCountDirection(Text _text, float value, bool isCrit)
    {
        _text.gameObject.transform.localPosition = new Vector2(0, 0);
        _text.enabled = true;

        //음수면 초록 양수면 빨강 리젠 0이면 흰 색으로
        //크리티컬일때 크리티컬 띄우게 하고 텍스트는 Crit 스킬 데미지로
        if (value < 0)
        {
            _text.color = Color.green;
        }
        else if (value > 0)
        {
            _text.color = Color.red;
        }
        else if (value == 0)
        {
            _text.color = Color.white;
        }

        if(isCrit)
        {
            _text.text = "Crit " + FloatToString.GetN0(value);
        }else
        {
            _text.text = FloatToString.GetN0(value);
        }

        // A negative x scale on the mirrored unit is cancelled with -1 on the text so the digits
        // do not read backwards.
        if (transform.localScale.x < 0)
        {
            _text.gameObject.transform.localScale = new Vector2(-1, 1);
        }
        else
        {
            _text.gameObject.transform.localScale = new Vector2(1, 1);
        }

        // Example: with battleSpeed 2, moveTime is 0.5, t rises at twice real time and reaches 2
        // after about one second.
        float moveTime = 1 / AdventureStageManager.instance.battleSpeed;
        float t = 0;
        Vector3 start = _text.gameObject.transform.localPosition;
        Vector2 end = new Vector2(_text.gameObject.transform.localPosition.x, _text.gameObject.transform.localPosition.y + 100);

        while (t < 2)
        {
            t += Time.deltaTime / moveTime;
            // LerpUnclamped allows curve values outside 0 to 1 to push the text past the 100-unit
            // end or to alpha values outside 0 to 1.
            _text.gameObject.transform.localPosition = Vector2.LerpUnclamped(start, end, curve.Evaluate(t));
            _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, Mathf.LerpUnclamped(1f, 0f, curve.Evaluate(t)));
            yield return null;
        }
        _text.enabled = false;
        _text.gameObject.transform.localPosition = new Vector3(0, 0, 0);
    }

    private void OnDestroy()
    {
        stat.HpChange -= ShowDamageCount;
    }
}
