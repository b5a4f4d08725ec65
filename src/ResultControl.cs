/*
 * Fills the results panel each time it is enabled. Reset reads the round's distance, judge marks
 * and score from GameController, credits experience and coins to PlayerSetup and saves, then
 * writes the tournament outcome from the player's place, the round number and the pass limit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultControl : MonoBehaviour
{
    public Text Gear;
    public Text Distance;
    public Text Exp;
    public Text Score;
    public Text Reward;
    public Text WinorLose;


    /// <summary>
    /// Refreshes the next-round button first. A distance at or below zero replaces both the
    /// distance and the score text with "Failed". ExpGet and CoinGet are each called twice: one
    /// result is shown in the label and the other is added to the player's totals.
    /// </summary>
    public void Reset()
    {
        GameController.Instance.CheckNextStage();

        // The gear label is 100 times the armory level, so level 2 shows 200.
        Gear.text = (100f * PlayerSetup.Instance.ArmoryLvl).ToString();

        if (GameController.Instance.Distance <= 0)
        {
            Distance.text = "Failed";
        }
        else
        {
            Distance.text = GameController.Instance.Distance.ToString();    
        }

        Exp.text = PlayerSetup.Instance.ExpGet().ToString();        
        PlayerSetup.Instance.Exp_value += PlayerSetup.Instance.ExpGet();

        Reward.text = PlayerSetup.Instance.CoinGet().ToString();        
        PlayerSetup.Instance.Money_value += PlayerSetup.Instance.CoinGet();
   
        if (GameController.Instance.Distance <= 0)
        {
            Score.text = "Failed";
        }
        else
        {            
            // Lists each judge mark with one decimal, separated by two spaces. The total is
            // appended, and a trophy recorded under "Trace" plus the scene's build index, only
            // when Score is positive.
            Score.text = string.Empty;
            for (int i = 0; i < GameController.Instance.JudgeMark.Count; i++)
            {
                Score.text += "  " + GameController.Instance.JudgeMark[i].ToString("0.#");
            }

            if (GameController.Instance.Score > 0)
            {
                Score.text += "\n Total " + GameController.Instance.Score.ToString("00.#");


                TropyManager.Instance.SetTrophyGame("Trace" + Application.loadedLevel.ToString(), GameController.Instance.Distance.ToString("00.##"), GameController.Instance.Score.ToString("00.##"));               
            }
            else
            {
                Score.text += "\n Total 0";
            }
        }


        PlayerSetup.Instance.UpdateBar();
        // Saves before the outcome is written, since the outcome below changes no player data.
        PlayerSetup.Instance.Save();


            // Tournament modes only: after the last round a top-three place wins, earlier rounds
            // pass when the place is within PassNumber, and otherwise the player drops out.
            if (GameController.Instance.Mode > 0)
            {
                if (GameController.Instance.RoundNumber >= GameController.Instance.RoundMax)
                {
                    if (GameController.Instance.PlayerPlace <= 3)
                    {
                        WinorLose.text = "You Win!";
                        GameController.Instance.SndWin.Play();
                        GBNHZshow.Instance.Show("win");
                    }
                    else
                    {
                        WinorLose.text = "Drop out";
                        GBNHZshow.Instance.Show("lose");
                    }
                }
                else if (GameController.Instance.PlayerPlace <= GameController.Instance.PassNumber)
                {
                    WinorLose.text = "You Pass";
                    GameController.Instance.SndPass.Play();

                }
                else
                {
                    WinorLose.text = "Drop out";
                    GBNHZshow.Instance.Show("lose");
                }
            }
            else
            {
                // Practice mode shows no outcome text and always passes "win".
                WinorLose.text = string.Empty;
                GBNHZshow.Instance.Show("win");
            }            
    }

    /// <summary>
    /// Runs Reset each time the panel is shown, so the experience and coin credit happens once per
    /// showing.
    /// </summary>
    private void OnEnable()
    {
        Reset();
    }

    private void Update()
    {

    }
}
