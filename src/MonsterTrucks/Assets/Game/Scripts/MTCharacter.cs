/*
 * Drives a single flying character as a per-frame state machine on its Rigidbody2D. Public calls
 * such as Run, RunStraight, Swoop, SwoopUp, PoopRun, Success and Die set m_currentState along with
 * speed, direction and targets, and Update then steers velocity for that state every frame.
 * Collisions feed back into the machine: hitting an Enemy-tagged body starts a SwoopUp climb and
 * scores through GameScene, while a Die-tagged body reports to GameScene. A climb ends above
 * m_maxFlight and hands over to the m_nextState chosen when it began. SFXHandler plays one random
 * clip from its list through ZAudioMgr.
 */
using UnityEngine;

[System.Serializable]
public class SFXHandler
{
	public System.Collections.Generic.List<AudioClip> m_listAudio;
	
	public void PlaySFX()
	{
		// The int overload of Random.Range excludes its upper bound, so this yields an index from
		// 0 to Count-1; the list needs at least one clip.
		int nRandom = Random.Range(0, m_listAudio.Count);
		ZAudioMgr.Instance.PlaySFX( m_listAudio[nRandom] );
	}
}

public class MTCharacter : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so the last character to start is the one other code reaches here.
	/// </summary>
	public static MTCharacter instance;
	public GameObject m_spriteObject;
	public GameObject m_objectParticle;
	public GameObject m_objectParticleChar;
	public GameObject m_rootParticle;
	public AudioClip m_audioSwoosh;
	/// <summary>
	/// Compared against 0, 1, 2 and 3 below; 1 lowers max speed and spawns enemies at the screen
	/// edges, and 3 makes Reset use PoopRun.
	/// </summary>
	public int m_currentMode;
	public GameObject m_prefabPoop;
	public GameObject m_rootPoop;
	public SFXHandler m_sfxPoopSpawn;
	public SFXHandler m_sfxPoopDie;
	
	public MTCHAR_STATES m_currentState;
	/// <summary>
	/// Chosen in SwoopUp (or SwoopUpReset) and read by the SWOOPUP case once the climb passes
	/// m_maxFlight.
	/// </summary>
	private MTCHAR_STATES m_nextState;

	float m_minSpawnRange;
	/// <summary>
	/// Makes sure an edge turn in mode 1 spawns at most one enemy until an enemy hit or Reset
	/// clears it.
	/// </summary>
	bool m_hasSpawned;
	bool m_hasPooped;
	
	private float m_moveSpeed = 5;
	private float m_moveSpeedVertical = 3;
	private float m_moveDirection = 1;
	private float m_moveDirectionVertical = 1;
	public float m_defaultScale = 0.8f;
	float m_targetVertical;
	float m_targetVerticalMax;
	
	private float m_speedMultiplier = 1;
	
	/// <summary>
	/// Negative so SWOOP moves down at 22 units per second, while SWOOPUP negates it to climb at
	/// the same speed.
	/// </summary>
	private float m_swoopSpeed = -22;
	
	/// <summary>
	/// The height a SWOOPUP climb must pass before it switches to flight; SwoopUp re-rolls it and
	/// Reset sets it to 4.
	/// </summary>
	float m_maxFlight = 9f;
	float m_maxSpawnRange = 10f;
	
	float m_maxSpeed = 1.5f;
	
	// Use this for initialization
	void Start ()
	{
		m_moveDirection = 1;
		m_moveDirectionVertical = -1;
		instance = this;
		
		// Means a climb that starts before any SwoopUp ends in Run when the level is above 3.
		m_nextState = MTCHAR_STATES.RUN;
		
		m_hasSpawned = false;
		m_hasPooped = false;
		
		// Registers the poop prefab by name with a count of 20 under m_rootPoop, so Poop can later
		// call Spawn2D with the same name.
		ZObjectMgr.Instance.AddNewObject(m_prefabPoop.name, 20, m_rootPoop);
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(m_currentState)
		{
		case MTCHAR_STATES.IDLE:
			break;
			
		case MTCHAR_STATES.POOPRUN:
			// Once MoveUpPoop or MoveDownPoop sets the direction to 0, neither branch runs, and
			// the zero velocity they left stays in place.
			if(m_moveDirectionVertical == 1)
			{
				MoveUpPoop();
			}
			else if(m_moveDirectionVertical == -1)
			{
				MoveDownPoop();
			}
			break;
			
		case MTCHAR_STATES.RUN:
			// Only the horizontal calls set velocity; MoveUp and MoveDown merely flip
			// m_moveDirectionVertical at y 9 and -1, which the next MoveLeft or MoveRight turns
			// into a vertical speed.
			if(m_moveDirection == 1)
			{
				MoveLeft();
			}
			else
			{
				MoveRight();
			}
			
			if(m_moveDirectionVertical == 1)
			{
				MoveUp();
			}
			else
			{
				MoveDown();
			}
			break;
			
		case MTCHAR_STATES.RUNSTRAIGHT:
			// RunStraight sets the vertical direction to 0, so flight stays level, although
			// MoveDown still turns it to 1 if the body is below y -1.
			if(m_moveDirection == 1)
			{
				MoveLeft();
			}
			else
			{
				MoveRight();
			}
			
			if(m_moveDirectionVertical == 1)
			{
				MoveUp();
			}
			else
			{
				MoveDown();
			}
			break;
			
		case MTCHAR_STATES.DIE:
			break;
			
		case MTCHAR_STATES.SWOOP:
			// The Vector3 converts to the Vector2 velocity; the dive continues until a collision
			// or another call changes state.
			GetComponent<Rigidbody2D>().velocity = new Vector3(0, m_swoopSpeed , 0);
			break;
			
		case MTCHAR_STATES.SWOOPUP:
			
			GetComponent<Rigidbody2D>().velocity = new Vector3(0, -m_swoopSpeed , 0);
			if(transform.localPosition.y > m_maxFlight)
			{
				// Run and RunStraight return early when already in their state, so this check
				// repeats harmlessly only if the state was already switched.
				if(GameScene.instance.GetLevel() > 3 && m_nextState == MTCHAR_STATES.RUN)
				{
					Run(m_maxSpeed);
				}
				else
				{
					RunStraight(m_maxSpeed);
				}
			}
			break;
			
		case MTCHAR_STATES.SUCCESS:
			
			if(m_moveDirection == 1)
			{
				MoveLeft();
			}
			else
			{
				MoveRight();
			}
			
			if(m_moveDirectionVertical == 1)
			{
				MoveUp();
			}
			else
			{
				MoveDown();
			}
			break;
			
		}
	}
	
	public void Poop()
	{
		if(m_currentState == MTCHAR_STATES.DIE)
		{
			return;
		}
		
		// Before it is enabled, the spawned object gets its parent, rotation, collider, dynamic
		// physics, position and a 0.7 scale reset here.
		GameObject objPoop = ZObjectMgr.Instance.Spawn2D(m_prefabPoop.name, transform.position);
		objPoop.transform.parent = m_rootPoop.transform;
		objPoop.transform.localEulerAngles = Vector3.zero;
		objPoop.GetComponent<BoxCollider2D>().enabled = true;
		objPoop.GetComponent<Rigidbody2D>().isKinematic = false;
		objPoop.transform.position = transform.position;
		objPoop.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		
		m_sfxPoopSpawn.PlaySFX();
	}
	
	public void Success()
	{
		if(m_currentState == MTCHAR_STATES.SUCCESS)
		{
			return;
		}
		
		transform.localEulerAngles = new Vector3(0, 0, 0);
		transform.localScale = new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);
		
		// The float overload includes both ends, so the speed factor is anywhere from 1 to 2.
		m_speedMultiplier = Random.Range(1f, 2f);
		
		// Values run from 0 to 99, so i > 50 takes 51 to 99, which is 49 of 100, and the character
		// starts upward that often.
		int i = Random.Range(0, 100);
		
		if(i > 50)
		{
			m_moveDirectionVertical = 1;
		}
		else
		{
			m_moveDirectionVertical = -1;
		}
		
		m_currentState = MTCHAR_STATES.SUCCESS;
	}
	
	public void PoopDie()
	{
		m_sfxPoopDie.PlaySFX();
	}
	
	public void PoopRun(float forceVertical = -999)
	{
		// -999 acts as a "pick for me" value; for example, at level 12 the level > 10 branch draws
		// a target between -1 and 9.
		if(forceVertical == -999)
		{
			if(GameScene.instance.GetLevel() > 25)
			{
				m_targetVertical = Random.Range(-1f, 10f);	
			}
			else if(GameScene.instance.GetLevel() > 10)
			{
				m_targetVertical = Random.Range(-1f, 9f);	
			}
			else if(GameScene.instance.GetLevel() > 5)
			{
				m_targetVertical = Random.Range(-1f, 8f);	
			}
			else
			{
				m_targetVertical = Random.Range(-1f, 7f);	
			}
		}
		else
		{
			m_targetVertical = forceVertical;
		}
		
		// When the height already equals the target, the previous vertical direction is kept.
		if(transform.localPosition.y < m_targetVertical)
		{
			m_moveDirectionVertical = 1;
		}
		else if(transform.localPosition.y > m_targetVertical)
		{
			m_moveDirectionVertical = -1;
		}
		
		m_currentState = MTCHAR_STATES.POOPRUN;
	}
	
	public void SetMaxSpeed(float maxSpeed)
	{
		m_maxSpeed = maxSpeed;
		if(m_currentMode == 1)
		{
			// For example, a max speed of 2 becomes 1.6 in mode 1.
			m_maxSpeed *= 0.8f;
		}
	}
	
	public void SetDirection(int direction)
	{
		transform.localScale = new Vector3(m_defaultScale* direction, m_defaultScale, m_defaultScale);
	}
	
	public void Run(float maxSpeed = 1)
	{
		if(m_currentState == MTCHAR_STATES.RUN)
		{
			return;
		}
		
		transform.localEulerAngles = new Vector3(0, 0, 0);
		transform.localScale = new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);
		
		// With the default maxSpeed of 1 this is Random.Range(1f, 1f), so the multiplier is
		// exactly 1.
		m_speedMultiplier = Random.Range(1, maxSpeed);
		
		int i = Random.Range(0, 100);
		
		if(i > 50)
		{
			m_moveDirectionVertical = 1;
		}
		else
		{
			m_moveDirectionVertical = -1;
		}
		
		m_currentState = MTCHAR_STATES.RUN;
	}
	
	public void RunStraight(float maxSpeed = 1)
	{
		if(m_currentState == MTCHAR_STATES.RUNSTRAIGHT)
		{
			return;
		}
		
		transform.localEulerAngles = new Vector3(0, 0, 0);
		transform.localScale = new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);
		
		m_speedMultiplier = Random.Range(1, maxSpeed);
		m_moveDirectionVertical = 0;
		
		m_currentState = MTCHAR_STATES.RUNSTRAIGHT;
	}
	
	/// <summary>
	/// Undoes Die by restoring dynamic physics and the collider, and picks a restart path by mode:
	/// mode 3 heads for height 4 with PoopRun, a dead character climbs to 4 through SwoopUpReset,
	/// and any other state goes to level flight with a 4 ceiling.
	/// </summary>
	public void Reset()
	{
		GetComponent<Rigidbody2D>().isKinematic = false;
		
		if(m_currentMode != 3)
		{
			if(m_currentState == MTCHAR_STATES.DIE)
			{
				if(m_currentMode != 3)
				{
					SwoopUpReset();
				}
				else
				{
					m_currentState = MTCHAR_STATES.RUN;
				}
			}
			else
			{
				RunStraight(1);
				m_maxFlight = 4;
			}
		}
		else
		{
			PoopRun(4);
		}
		
		m_hasSpawned = false;
		GetComponent<CircleCollider2D>().enabled = true;
		
		m_spriteObject.GetComponent<Animator>().StopPlayback();
		m_objectParticle.SetActive(false);
	}
	
	public void Swoop()
	{
		if(m_currentState == MTCHAR_STATES.DIE)
		{
			return;
		}
		
		if(m_currentState == MTCHAR_STATES.SWOOP)
		{
			return;
		}
		
		ZAudioMgr.Instance.PlaySFX(m_audioSwoosh);
		
		// The -90 rotation points the sprite down for the dive that Update drives.
		transform.localEulerAngles = new Vector3(0, 0, -90);
		transform.localScale = new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);
		m_currentState = MTCHAR_STATES.SWOOP;
	}
	
	public void SetSpawnRange(float minRange, float maxRange)
	{
		m_minSpawnRange = minRange;
		m_maxSpawnRange = maxRange;
	}
	public void RandomSwoop()
	{
		Run(m_maxSpeed);
	}
	public void SwoopUp()
	{
		if(m_currentState == MTCHAR_STATES.SWOOPUP)
		{
			return;
		}
		
		// The i values 51–99 (49%) lead to Run after the climb, 31–50 (20%) to a level run near
		// m_maxSpawnRange, and 0–30 (31%) to a level run just above m_minSpawnRange.
		int i = Random.Range(0, 100);
		if(i > 50)
		{
			m_moveDirectionVertical = -1;
			m_nextState = MTCHAR_STATES.RUN;
		}
		else if(i > 30)
		{
			m_nextState = MTCHAR_STATES.RUNSTRAIGHT;
			m_maxFlight = Random.Range(m_maxSpawnRange - 2, m_maxSpawnRange);
		}
		else
		{
			m_nextState = MTCHAR_STATES.RUNSTRAIGHT;
			m_maxFlight = Random.Range(m_minSpawnRange, m_minSpawnRange + 3);
		}
		
		if(m_currentMode == 1)
		{
			// Overrides the roll in mode 1; for example, with a minimum of 2 the climb ends
			// between 2 and 6, always followed by level flight.
			m_maxFlight = Random.Range(m_minSpawnRange, 6);
			
			m_nextState = MTCHAR_STATES.RUNSTRAIGHT;
		}
		
		
		// Turns gravity off so the climb velocity set by Update is not pulled down.
		GetComponent<Rigidbody2D>().gravityScale = 0;
		
		ZAudioMgr.Instance.PlaySFX(m_audioSwoosh);
		
		transform.localEulerAngles = new Vector3(0, 0, 90);
		transform.localScale = new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);
		m_currentState = MTCHAR_STATES.SWOOPUP;
	}
	
	public void SwoopUpReset()
	{
		if(m_currentState == MTCHAR_STATES.SWOOPUP)
		{
			return;
		}
		
		// Since the next state is RUNSTRAIGHT, the climb to height 4 always ends in RunStraight.
		m_nextState = MTCHAR_STATES.RUNSTRAIGHT;
		m_maxFlight = 4;
		transform.localEulerAngles = new Vector3(0, 0, 90);
		transform.localScale = new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);
		m_currentState = MTCHAR_STATES.SWOOPUP;
	}
	
	public void Die()
	{
		if(m_currentState == MTCHAR_STATES.DIE)
		{
			return;
		}
		
		// Freezes physics and stops collisions until Reset turns them back on.
		GetComponent<Rigidbody2D>().isKinematic = true;
		GetComponent<CircleCollider2D>().enabled = false;
		
		m_currentState = MTCHAR_STATES.DIE;
		
		if(m_currentMode == 0 || m_currentMode == 2)
		{
		m_spriteObject.GetComponent<Animator>().StartPlayback();
		}
		
		m_objectParticleChar.GetComponent<ParticleSystem>().Clear();
		m_objectParticleChar.transform.position = m_rootParticle.transform.position;
		m_objectParticleChar.SetActive(true);
		if(m_currentMode == 0 || m_currentMode == 2)
		{
			m_objectParticleChar.GetComponent<ParticleSystem>().Play();
		}
	}
	
	void MoveLeft()
	{
		GetComponent<Rigidbody2D>().velocity = new Vector3(-m_moveSpeed * m_speedMultiplier, m_moveSpeedVertical * m_moveDirectionVertical * m_speedMultiplier , 0);
		transform.localScale = new Vector3(-m_defaultScale, m_defaultScale, m_defaultScale);
		
		if(transform.localPosition.x < -5.6f)
		{
			m_moveDirection = -1;
			ZAudioMgr.Instance.PlaySFX(m_audioSwoosh);
			
			// Runs once per edge turn in mode 1 and never during the RESULTS or LOAD game states;
			// the argument is 1 at the left edge and -1 at the right.
			if(!m_hasSpawned && m_currentMode == 1)
			{
				if(GameScene.instance.m_eState != GAME_STATE.RESULTS && GameScene.instance.m_eState != GAME_STATE.LOAD)
				{
					GameScene.instance.SpawnEnemy(1);	
					m_hasSpawned = true;
				}
			}
			if(m_currentMode == 1)
			{
				// Mode 1 drops back to level flight after each turn.
				RunStraight(m_maxSpeed);	
			}
		}
	}
	void MoveRight()
	{
		GetComponent<Rigidbody2D>().velocity = new Vector3(m_moveSpeed * m_speedMultiplier, m_moveSpeedVertical * m_moveDirectionVertical * m_speedMultiplier, 0);
		transform.localScale = new Vector3(m_defaultScale, m_defaultScale, m_defaultScale);
		
		if(transform.localPosition.x > 5.6f)
		{
			m_moveDirection = 1;
			ZAudioMgr.Instance.PlaySFX(m_audioSwoosh);
			
			if(!m_hasSpawned && m_currentMode == 1)
			{
				if(GameScene.instance.m_eState != GAME_STATE.RESULTS && GameScene.instance.m_eState != GAME_STATE.LOAD)
				{
					GameScene.instance.SpawnEnemy(-1);	
					m_hasSpawned = true;
				}
			}
			if(m_currentMode == 1)
			{
				RunStraight(m_maxSpeed);	
			}
		}
	}
	
	void MoveDown()
	{
		if(transform.localPosition.y < -1)
		{
			m_moveDirectionVertical = 1;
			ZAudioMgr.Instance.PlaySFX(m_audioSwoosh);
		}
	}
	
	void MoveUp()
	{
		if(transform.localPosition.y > 9)
		{
			m_moveDirectionVertical = -1;
			ZAudioMgr.Instance.PlaySFX(m_audioSwoosh);
		}
	}
	
	void MoveDownPoop()
	{
		if(transform.localPosition.y < m_targetVertical)
		{
			m_moveDirectionVertical = 0;
			ZAudioMgr.Instance.PlaySFX(m_audioSwoosh);
			GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
		}
		else
		{
			GetComponent<Rigidbody2D>().velocity = new Vector3(0, -10, 0);
		}
	}
	
	void MoveUpPoop()
	{
		if(transform.localPosition.y > m_targetVertical)
		{
			m_moveDirectionVertical = 0;
			ZAudioMgr.Instance.PlaySFX(m_audioSwoosh);
			GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
		}
		else
		{
			GetComponent<Rigidbody2D>().velocity = new Vector3(0, 10, 0);
		}
	}
	
	public void AnimateDeathParticle(GameObject enemyObject)
	{
		m_objectParticle.GetComponent<ParticleSystem>().Clear();
		m_objectParticle.transform.position = enemyObject.transform.position;
		m_objectParticle.SetActive(true);
		m_objectParticle.GetComponent<ParticleSystem>().Play();
	}
	
	void OnCollisionEnter2D(Collision2D coll)
	{
		if(m_currentState == MTCHAR_STATES.DIE)
		{
			return;
		}
		
		if(GameScene.instance.m_eState == GAME_STATE.RESULTS)
		{
			return;
		}
	
		if(coll.gameObject.tag == "Die")
		{
				GameScene.instance.Die();
		}
		else if(coll.gameObject.tag == "Enemy")
		{
			SwoopUp();
			// This is the headshot window. For an enemy at x 2 moving right, the character's x
			// must lie between 1.9 and 2.5; for one moving left, it must lie between 1.5 and 2.1.
			// Inside the window the hit scores 2 and plays the headshot effect; otherwise it
			// scores 1.
			if(
				(
					coll.gameObject.GetComponent<MTEnemy>().m_moveDirection > 0 &&
					(
						(transform.position.x < coll.gameObject.transform.position.x + 0.5f) && 
						(transform.position.x > coll.gameObject.transform.position.x - 0.1f)
					)
				)
				||
				(
					coll.gameObject.GetComponent<MTEnemy>().m_moveDirection < 0 &&
					(
						(transform.position.x > coll.gameObject.transform.position.x - 0.5f) && 
						(transform.position.x < coll.gameObject.transform.position.x + 0.1f)
					)
				)
			)
			{
				GameScene.instance.Score(2);
				GameScene.instance.HitHeadshot(transform.position);
			}
			else
			{
				GameScene.instance.Score(1);
			}
			
			// Replays the hit particles at m_rootParticle, clearing any earlier burst first.
			m_objectParticle.GetComponent<ParticleSystem>().Clear();
			m_objectParticle.transform.position = m_rootParticle.transform.position;
			m_objectParticle.SetActive(true);
			m_objectParticle.GetComponent<ParticleSystem>().Play();
			
			m_hasSpawned = false;
		}
	}
}
