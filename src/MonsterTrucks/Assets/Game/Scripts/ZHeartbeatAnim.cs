/*
 * Pulses the object's scale forever. Start sets the scale to defaultScale, then completion
 * callbacks chain the steps: grow to scaleUp, shrink back, wait timeHeartbeat seconds, and repeat.
 */
using UnityEngine;

public class ZHeartbeatAnim : MonoBehaviour {

	public float scaleUp = 1.3f;
	public float defaultScale = 1f;
	public float timeScale = 0.2f;
	public float timeHeartbeat = 2.0f;

	// Use this for initialization
	void Start () {
		transform.localScale = new Vector3(defaultScale, defaultScale, defaultScale);
		Heartbeat ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void Heartbeat()
	{
		LeanTween.scale(gameObject, new Vector3(scaleUp,scaleUp, scaleUp), timeScale).setOnComplete(HeartbeatDown);
	}

	private void HeartbeatDown()
	{
		LeanTween.scale(gameObject, new Vector3(defaultScale,defaultScale, defaultScale), timeScale).setOnComplete(Wait);
	}

	private void Wait()
	{
		// One full cycle lasts 2 × timeScale + timeHeartbeat, so the defaults give 0.2 + 0.2 + 2.0
		// = 2.4 seconds.
		LeanTween.delayedCall(timeHeartbeat, Heartbeat);
	}
}
