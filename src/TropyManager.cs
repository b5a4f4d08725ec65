using UnityEngine;

/// <summary>
/// Keeps each hill's record in PlayerPrefs under the trace's name.
/// </summary>
public class TropyManager : MonoBehaviour
{
    public static TropyManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TropyManager>();
            }
            return _instance;
        }
    }
    private static TropyManager _instance;

    /// <summary>
    /// Only a higher score replaces the record.
    /// </summary>
    public void SetTrophyGame(string trace, string distance, string score)
    {
        if (float.Parse(score) > PlayerPrefs.GetFloat(trace + "Score"))
        {
            PlayerPrefs.SetFloat(trace + "Score", float.Parse(score));
            PlayerPrefs.SetString(trace + "Distance", distance);
        }
    }
}
