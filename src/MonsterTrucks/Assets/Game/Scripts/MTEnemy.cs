/*
 * Slides the enemy along x at the direction and speed that Reset gave it. It deactivates itself
 * once it is more than one unit past the screen edge it is heading toward.
 */
using UnityEngine;

public class MTEnemy : MonoBehaviour
{
	public SpriteRenderer m_rendererImage;
	public int m_currentMode;
	public int m_moveDirection;
	
	private float m_moveSpeed;
	private int m_currentChant;
	
	// Update is called once per frame
	void Update ()
	{
		transform.position -= new Vector3(m_moveDirection * m_moveSpeed * Time.deltaTime, 0, 0);
		
		float edge = Camera.main.ViewportToWorldPoint(new Vector3(m_moveDirection > 0 ? 0 : 1, 0, 10)).x;
		// Direction 1 moves toward smaller x, so it measures against the left viewport edge and
		// hides once x drops below that edge minus 1.
		if((transform.position.x - edge) * m_moveDirection < -1)
		{
			gameObject.SetActive(false);
		}
	}
	
	public void Reset(int direction, float delta)
	{
		gameObject.SetActive(true);
		m_moveDirection = direction;
		m_moveSpeed = delta;
	}
	
	public void SetChant(int chant)
	{
		m_currentChant = chant;
	}
	
	public void SetMinMaxScale(float minScale, float maxScale)
	{
		float scale = Random.Range(minScale, maxScale);
		transform.localScale = new Vector3(scale, scale, scale);
	}
}
