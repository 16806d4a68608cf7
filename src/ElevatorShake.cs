/*
 * Shakes this object for a short while: on each frame of the shake its transform moves by a small
 * random offset, and at the end it goes back to where it was.
 */
using System.Collections;
using UnityEngine;

public class ElevatorShake : MonoBehaviour
{
    public float shakeDuration = 0.5f;
    public float shakeAmount = 0.1f;

    public void DoShake()
    {
        StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        Vector3 startPosition = transform.localPosition;
        float endTime = Time.time + shakeDuration;
        while (Time.time < endTime)
        {
            transform.localPosition = startPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
            yield return null;
        }
        transform.localPosition = startPosition;
    }
}
