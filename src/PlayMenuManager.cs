/*
 * Lets the player pick a game mode. Enabling the menu hides the Cup button above level 1 and the
 * Champ button above level 4, and SetMode stores the choice in PlayerPrefs for GameController to
 * read.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayMenuManager : MonoBehaviour
{
    public GameObject Cup;
    public GameObject Champ;
	
    private void OnEnable()
    {
        if (PlayerSetup.Instance.Lvl_value > 1)
        {
            Cup.SetActive(false);
        }
        if (PlayerSetup.Instance.Lvl_value > 4)
        {
            Champ.SetActive(false);
        }
    }

    /// <summary>
    /// The mode buttons: 0 practice, 1 Cup, 2 Championship, read by GameController.LoadMode.
    /// </summary>
    public void SetMode(int mode)
    {
        PlayerPrefs.SetInt("Mode", mode);
    }

    private void Update()
    {

    }
}
