// Stand-in for the ad network's manager: ad services are not rebuilt, so it shows no ad and only
// writes the placement that the game asked for.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
    public static GBNHZshow Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GBNHZshow>();
            }
            return _instance;
        }
    }
    private static GBNHZshow _instance;

    public void Show(string placement)
    {
        Debug.Log("Ad placement: " + placement);
    }
}
