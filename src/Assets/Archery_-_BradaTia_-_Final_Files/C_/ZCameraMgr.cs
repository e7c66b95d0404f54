/*
 * Shakes the camera by tweening its local position to a random offset within m_shakeDistance and
 * back, always around the position saved in Start.
 */
using UnityEngine;

public class ZCameraMgr : MonoBehaviour
{
    public static ZCameraMgr instance;

    public float m_shakeDistance = 0.1f;
    public float m_shakeTime = 0.05f;

    private Vector3 m_startPosition;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        m_startPosition = transform.localPosition;
    }

    public void DoShake()
    {
        // Cancelling and resetting first stops overlapping shakes from drifting away from that
        // position.
        LeanTween.cancel(gameObject);
        transform.localPosition = m_startPosition;
        Vector3 shake = new Vector3(Random.Range(-m_shakeDistance, m_shakeDistance), Random.Range(-m_shakeDistance, m_shakeDistance), 0);
        LeanTween.moveLocal(gameObject, m_startPosition + shake, m_shakeTime).setLoopCount(2).setLoopPingPong();
    }
}
