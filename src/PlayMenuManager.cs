using UnityEngine;
using UnityEngine.UI;

public class PlayMenuManager : MonoBehaviour
{
    public GameObject Cup;
    public GameObject Champ;
	
    /// <summary>
    /// Each time the menu opens, player level above 1 hides Cup and above 4 hides Champ.
    /// </summary>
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

    private void Update()
    {

    }
}
