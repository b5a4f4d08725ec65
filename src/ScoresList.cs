/*
 * Exposes public UI references and two float values for other code to set; it runs no logic
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoresList : MonoBehaviour {

	public Text Position;
	public Text Name;
	public Image Flag;
	public Text ScoreNov;
	public Text TotalScore;
	public GridLayoutGroup Grid;
	public float CurrentValue; 
	public float TotalValue;


	public Image Fon;
}
