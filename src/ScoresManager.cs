using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The leaderboard: a row for the player and one for each rival, ordered by total after each round.
/// </summary>
public class ScoresManager : MonoBehaviour
{
    public static ScoresManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ScoresManager>();
            }
            return _instance;
        }
    }
    private static ScoresManager _instance;

    // The name lists of SecondNames.cs, one a nationality, in the order of Flags.
    static readonly System.Type[] Nations = { typeof(SecondNameKor), typeof(SecondNameNoR), typeof(SecondNamePol), typeof(SecondNameRus), typeof(SecondNameSwe), typeof(SecondNameUK) };

    public int MinScore;
    public int MaxScore;
    public ScoresList Row;
    public Sprite[] Flags;

    List<ScoresList> rows = new List<ScoresList>();
    ScoresList player;

    /// <summary>
    /// Scores one round: the player's from GameController, each rival's at random from MinScore to
    /// MaxScore; then places the rows by total and tells GameController the player's place.
    /// </summary>
    public void AddPlayerStats()
    {
        if (rows.Count == 0)
        {
            player = AddRow("You", null);
            player.Fon.color = Color.yellow;

            int count = GameController.Instance.EnemyCount + Random.Range(0, GameController.Instance.EnemyCountRandom + 1);
            for (int i = 0; i < count; i++)
            {
                int nation = Random.Range(0, Nations.Length);
                string[] names = System.Enum.GetNames(Nations[nation]);
                AddRow(names[Random.Range(0, names.Length)], Flags[nation]);
            }
        }

        foreach (ScoresList row in rows)
        {
            row.CurrentValue = row == player ? GameController.Instance.Score : Random.Range(MinScore, MaxScore);
            row.TotalValue += row.CurrentValue;
            row.ScoreNov.text = row.CurrentValue.ToString("0.#");
            row.TotalScore.text = row.TotalValue.ToString("0.#");
        }

        rows.Sort((a, b) => b.TotalValue.CompareTo(a.TotalValue));
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].Position.text = (i + 1).ToString();
            rows[i].transform.SetAsLastSibling();
        }

        GameController.Instance.PlayerPlace = rows.IndexOf(player) + 1;
        GameController.Instance.DropOut = GameController.Instance.PlayerPlace > GameController.Instance.PassNumber;
    }

    ScoresList AddRow(string name, Sprite flag)
    {
        ScoresList row = Instantiate(Row, transform);
        row.Name.text = name;
        row.Flag.sprite = flag;
        rows.Add(row);
        return row;
    }
}
