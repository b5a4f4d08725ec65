/*
 * Counts Life down each frame and destroys this GameObject once Life falls below zero.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
	public float Life = 1;
	public bool IsUnscaledTimer;

	void Update ()
	{
		if (IsUnscaledTimer)
		{
			Life -= Time.unscaledDeltaTime;
		}
		else
		{
			Life -= Time.deltaTime;
		}

		if (Life < 0) Destroy(this.gameObject);

	}
}
