/*
 * Shows one hero's name and portrait, both looked up by heroId in LoadCharacterData, and can show
 * a ribbon marking participation.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroIcon : MonoBehaviour
{
    public int heroId;
    public Image iconImage;
    public GameObject participationRibbon;
    public Button heroIconButton;
    public Text heroName;

    void Start()
    {
        // Bound once in Start; a click only writes a debug log line.
        heroIconButton.onClick.AddListener(() => LoadHeroDetailPopUp());
    }

    public void SetHero(int id)
    {
        // Set first because both setters below read heroId.
        heroId = id;
        SetHeroName();
        SetHeroIconImage();
    }

    public void SetHeroName()
    {
        heroName.text = LoadStringData.instance.LoadStringDataFromXML(LoadCharacterData.instance.dicCharacters[heroId].str_name);
    }

    public void SetHeroIconImage()
    {
        iconImage.sprite = Resources.Load<Sprite>("Sprites/HeroIcon/" + LoadCharacterData.instance.dicCharacters[heroId].model);
    }

    public void SetParticipationRibbon(bool isParticipation)
    {
        // The ribbon's visibility follows the flag directly, so calling this again with false
        // hides a ribbon shown earlier.
        if (isParticipation)
        {
            participationRibbon.SetActive(true);
        }
        else
        {
            participationRibbon.SetActive(false);
        }
    }

    public void LoadHeroDetailPopUp()
    {
        Debug.Log("상세 팝업!");
    }
}
