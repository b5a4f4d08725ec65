using UnityEngine;

/// <summary>
/// Creates one copy of the assigned prefab when this object wakes.
/// </summary>
public class InitPrefab : MonoBehaviour {

    public GameObject Prefab;

	// Use this for initialization
    private void Awake()
    {
        GameObject.Instantiate(Prefab);

    }	
}
