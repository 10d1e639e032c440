using UnityEngine;

/// <summary>
/// Hidden by shrinking to 0.001 scale rather than by deactivating, so the object stays alive.
/// isHide alone decides whether it deals damage.
/// </summary>
public class ElecEnemy : MonoBehaviour
{
	float hurt;
	float timeDuration;
	float collisionTime;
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
			// It stays visible for parm7 seconds after ShowElec.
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

		// Damage per tick is the given hp scaled by tank parm5.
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

		// While overlapping, damage repeats every parm8 seconds. collisionTime is shared, so the
		// first overlapping target to tick resets the timer for the others.
		if (Time.time - collisionTime >= DataCtrl.Instance.carLists[DataCtrl.Instance.selectedTank].parm8)
		{
			collisionTime = Time.time;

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
