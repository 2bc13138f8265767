/*
 * Switches the lobby between its menus: the bottom-menu tabs and the two battle views. lobbyMenu
 * holds the menu names and lobbyMenuObjs the menu objects at the same indexes; lobbyMenu[0] is the
 * home menu, which a battle returns to.
 */
using UnityEngine;

public class LobbyManager : MonoBehaviour
{
    public static LobbyManager Instance = null;

    public string[] lobbyMenu = { "Home", "Skill", "Equipment", "Adventure", "Dungeon", "Battle Adventure", "Battle Dungeon" };
    public GameObject[] lobbyMenuObjs;

    private void Awake()
    {
        if (LobbyManager.Instance == null)
        {
            LobbyManager.Instance = this;
        }
    }

    /// <summary>
    /// Shows the menu named menuName and hides every other one.
    /// </summary>
    public void SelectMenuOn(string menuName)
    {
        for (int i = 0; i < lobbyMenu.Length; i++)
        {
            lobbyMenuObjs[i].SetActive(lobbyMenu[i] == menuName);
        }
    }
}
