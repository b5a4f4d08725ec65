/*
 * Jitters the object's x and y by up to Amount in each frame for Duration seconds of deltaTime,
 * then puts back the position it started from. Shaking stays true for the whole run. Instance
 * looks for the first CameraShake in the scene on first use and caches it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes its object's position for a short while, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CameraShake>();
            }
            return _instance;
        }
    }
    private static CameraShake _instance;

    public bool Shaking;
    public float Duration = 0.3f;
    public float Amount = 0.05f;

    public void DoShake()
    {
        StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        Shaking = true;
        Vector3 origin = transform.position;
        for (float time = 0; time < Duration; time += Time.deltaTime)
        {
            transform.position = origin + new Vector3(Random.Range(-Amount, Amount), Random.Range(-Amount, Amount), 0);
            yield return null;
        }
        transform.position = origin;
        Shaking = false;
    }
}
