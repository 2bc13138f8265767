/*
 * Keeps this unit's health slider in step with Stat.HpChange: the slider is shown and subscribed
 * on enable, and hidden and unsubscribed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpBarController : MonoBehaviour
{
    public Slider hpBarSlider;
    private Stat stat;

    private void OnEnable()
    {
        hpBarSlider.gameObject.SetActive(true);
        stat = GetComponent<Stat>();
        stat.HpChange += ChangeHpBarValue;
    }

    public void ChangeHpBarValue(float value, bool isCrit)
    {
        // The ratio ignores the event's arguments; for example, 30 of 120 hp gives 0.25.
        hpBarSlider.value = stat.currentHp / stat.maxHp;
    }

    public void DeactivateHpBar()
    {
        hpBarSlider.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        stat.HpChange -= ChangeHpBarValue;
    }

    private void OnDisable()
    {
        hpBarSlider.gameObject.SetActive(false);
        stat.HpChange -= ChangeHpBarValue;
    }
}
