/*
 * Runs a damage field that is hidden by shrinking it to a near-zero scale, not by deactivating it.
 * Init fixes the damage and hides the field, and ShowElec reveals it for parm7 seconds of the
 * selected car. While it is visible during GAMING or BOSSING, Enemy, Boss and Satellite colliders
 * are hurt once when they enter. They are then hurt again every parm8 seconds while they stay
 * inside.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElecEnemy : MonoBehaviour
{
	float hurt;
	float timeDuration;
	float collisionTime;
	/// <summary>
	/// Last hit time for each collider. ShowElec keeps these entries, and only Init clears them.
	/// </summary>
	Dictionary<Collider, float> collisionTimes = new Dictionary<Collider, float>();
	/// <summary>
	/// Both trigger handlers check this flag. The field stays active and keeps colliding while
	/// hidden, so hiding is just this flag plus the tiny scale.
	/// </summary>
	bool isHide = true;
	void Start()
	{

	}
	public void ShowElec()
	{
		transform.localScale = new Vector3(0.3f,0.3f,0.3f);
		timeDuration = Time.time;
		isHide = false;
	}
	void Update()
	{
		if (!isHide)
		{
			// Example: with parm7 = 2 and ShowElec at t = 10, the field hides on the first frame
			// after t = 12.
			if (Time.time - timeDuration > DataCtrl.Instance.carLists[DataCtrl.Instance.selectedTank].parm7)
			{
				transform.localScale = new Vector3(0.001f , 0.001f, 0.001f);
				isHide = true;
			}
		}
	}

	public void Init(float hp)
	{
		transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		isHide = true;

		collisionTime = Time.time;
		collisionTimes.Clear();

		// Damage is fixed here. For example, hp 100 with parm5 0.5 gives 50 per hit, and a later
		// change to parm5 applies only after the next Init.
		hurt = hp * DataCtrl.Instance.carLists[DataCtrl.Instance.selectedTank].parm5;
	}
	void OnTriggerEnter(Collider other)
	{
		if (isHide)
		{
			return;
		}
		if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() != GameStatus.GAMING &&
			GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() != GameStatus.BOSSING)
		{
			return;
		}

		if (other.tag == "Enemy")
		{
			other.gameObject.GetComponent<Enemy>().EnemyHurt(hurt, Vector3.zero);
		}
		else if (other.tag == "Boss")
		{
			other.gameObject.GetComponent<Boss>().EnemyBossHurt(hurt, Vector3.zero);
		}
		else if (other.tag == "Satellite")
		{
			other.gameObject.GetComponent<Satellite>().EnemyBossHurt(hurt, Vector3.zero);
		}
	}
	void OnTriggerStay(Collider other)
	{
		if (isHide)
		{
			return;
		}
		if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() != GameStatus.GAMING &&
			GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() != GameStatus.BOSSING)
		{
			return;
		}

		// While overlapping, damage repeats every parm8 seconds, timed for each target on its own
		// from the field's start.
		float lastTime;
		// A collider with no entry measures from the Init time. Example: Init at t = 0, parm8 = 1,
		// entry at t = 5. Enter hits, the first Stay step finds 5 - 0 >= 1 and hits again, and
		// then it hits once per second.
		if (!collisionTimes.TryGetValue(other, out lastTime)) lastTime = collisionTime;
		if (Time.time - lastTime >= DataCtrl.Instance.carLists[DataCtrl.Instance.selectedTank].parm8)
		{
			// The stamp is written before the damage, so the next hit on this collider comes parm8
			// seconds later.
			collisionTimes[other] = Time.time;

			if (other.tag == "Enemy")
			{
				other.gameObject.GetComponent<Enemy>().EnemyHurt(hurt, Vector3.zero);
			}
			else if (other.tag == "Boss")
			{
				other.gameObject.GetComponent<Boss>().EnemyBossHurt(hurt, Vector3.zero);
			}
			else if (other.tag == "Satellite")
			{
				other.gameObject.GetComponent<Satellite>().EnemyBossHurt(hurt, Vector3.zero);
			}
		}

	}
}
