using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's progress: level, experience, coins and gear, kept in PlayerPrefs between runs.
/// </summary>
public class PlayerSetup : MonoBehaviour
{
    public static PlayerSetup Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerSetup>();
            }
            return _instance;
        }
    }
    private static PlayerSetup _instance;

    public int Lvl_value;
    public int Exp_value;
    public int Money_value;
    public float ArmoryLvl;

    public Text LvlText;
    public Image ExpBar;
    public Text MoneyText;

    private void Awake()
    {
        Lvl_value = PlayerPrefs.GetInt("Lvl", 1);
        Exp_value = PlayerPrefs.GetInt("Exp");
        Money_value = PlayerPrefs.GetInt("Money");
        ArmoryLvl = PlayerPrefs.GetFloat("Armory");
        UpdateBar();
    }

    public void Save()
    {
        PlayerPrefs.SetInt("Lvl", Lvl_value);
        PlayerPrefs.SetInt("Exp", Exp_value);
        PlayerPrefs.SetInt("Money", Money_value);
        PlayerPrefs.SetFloat("Armory", ArmoryLvl);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The experience of the round just scored: its whole points.
    /// </summary>
    public int ExpGet()
    {
        return (int)GameController.Instance.Score;
    }

    /// <summary>
    /// The coins of the round just scored: the mode's reward.
    /// </summary>
    public int CoinGet()
    {
        return GameController.Instance.Reward;
    }

    /// <summary>
    /// Each level needs 100 times its number in experience, which is taken off when it is reached.
    /// </summary>
    public void UpdateBar()
    {
        while (Exp_value >= 100 * Lvl_value)
        {
            Exp_value -= 100 * Lvl_value;
            Lvl_value++;
        }

        LvlText.text = Lvl_value.ToString();
        ExpBar.fillAmount = Exp_value / (100f * Lvl_value);
        MoneyText.text = Money_value.ToString();
    }
}
