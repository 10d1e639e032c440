/*
 * A falling numbered ball whose number is its remaining health. Init sets the physics and the
 * number, and Update keeps the label attached and turns gravity on after a horizontal run of
 * moveDis. EnemyHurt subtracts damage, adds score and plays effects. At zero it splits a larger
 * ball through MyGame, or for size 0 spawns coins, a replacement or a boss reward, and then the
 * parent EnemyObject removes it. Ground hits make bouncing balls grow, and Ice and ReleaseIce
 * freeze and relaunch the ball.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using DG.Tweening;
#pragma warning disable 0618
public class Enemy : MonoBehaviour
{
	public GameObject numObj;
	EnemyData eData;
	float currNum;
	/// <summary>
	/// Eight colours ordered from the lowest number band to the highest.
	/// </summary>
	Color[] enemyColors = { new Color(0, 1f, 0), new Color(0, 1f, 0.78431374f), new Color(0, 0.5882353f, 1), new Color(1, 0.5882353f, 0), 
	new Color(0, 0, 1),new Color(0.5882353f, 0, 1),new Color(1, 0, 0.78431374f),new Color(1, 0, 0)};
	Vector3 scale;
	Vector3 icedPos;
	bool isIced;
	public void Init(EnemyData enemyData)
	{
		// The scale captured here is restored before each hit pulse.
		scale = this.transform.localScale;

		isIced = false;

		eData = enemyData;
		numObj.transform.position = this.transform.position;

		// A ball with moveDis <= 0 falls at once.
		if(eData.moveDis <= 0)
        {
			GetComponent<Rigidbody>().useGravity = true;
		}
		GetComponent<Rigidbody>().angularVelocity = eData.rSpeed;
		GetComponent<Rigidbody>().velocity = eData.hSpeed;

		SetNumber(eData.num);
	}
	void SetNumber(float num)
	{
		currNum = num;

		// The label shows the number rounded up, so 12.3 shows as 13.
		int cNum = Mathf.CeilToInt(currNum);
		string nNum = UtilsCtrl.Instance.FormatNum(cNum);
		numObj.GetComponent<TextMesh>().text = nNum;

		if (!eData.isBossEnemy && !eData.isPropEnemy && !eData.isElecEnemy)
		{
			// Band width is dps × normalDpsRate / 8. Example: dps 100 and rate 1.6 give 20, so 45
			// maps to index 2, and 160 or more is clamped to the last colour.
			float segLength = DataCtrl.Instance.GetDps() * float.Parse(DataCtrl.Instance.commonData.normalDpsRate) / enemyColors.Length;
			int index = Mathf.FloorToInt(cNum / segLength);
			if (index >= enemyColors.Length)
			{
				index = enemyColors.Length - 1;
			}
			this.GetComponent<MeshRenderer>().material.color = enemyColors[index];
		}
	}

	public EnemyData GetEnemyData()
	{
		return eData;
	}
	void Update()
	{
		if(isIced)
        {
			// Pins the ball in place every frame while it is iced.
			transform.position = icedPos;
		}
		numObj.transform.position = this.transform.position;

		if (!GetComponent<Rigidbody>().useGravity)
		{
			// Turns gravity on once the ball has moved moveDis along x from initPos.
			if (Mathf.Abs(this.transform.position.x - eData.initPos.x) >= eData.moveDis)
			{
				GetComponent<Rigidbody>().useGravity = true;
			}
		}
	}
	public void EnemyHurt(float hurt, Vector3 otherPos)
	{
		// A shielded parent ignores the hit completely: no sound, score or effect.
		if (transform.parent.GetComponent<EnemyObject>().IsShield())
		{
			return;
		}
		AudioCtrl.Instance.PlaySfx(AudioType.IMPACKSTONE);

		if (this.gameObject.tag == "ElecEnemy")
        {
			transform.parent.GetComponent<EnemyObject>().ShowElec();
		}

		// The boss mad multiplier wins over the endless mad prop, so only one of them applies.
		if (eData.isBossEnemy && GameObject.Find("BossObject").GetComponent<BossCtrl>().IsMad())
        {
			hurt = hurt * DataCtrl.Instance.bonusBalls[2].param1;
		}
		else if (DataCtrl.Instance.currentMode == 1 && GameObject.Find("PropPool").GetComponent<PropObject>().IsMad())
		{
			hurt = hurt * DataCtrl.Instance.endlessProps[2].parm2;
		}

		currNum -= hurt;

		// The full hurt is reported and scored, even when it is more than the number left.
		GameObject.Find("ScriptsMgr").GetComponent<MyGame>().SetEnemyNumKilled(hurt);

		if (currNum < 0)
		{
			currNum = 0;
		}

		SetNumber(currNum);

		float reward = 1;
		if (eData.isBounce)
		{
			reward = DataCtrl.Instance.bounceBalls[eData.size].reward;
		}

        // Example: hurt 30 with bounce reward 1.5 gives 45, doubled to 90 for a boss ball under
        // boss double.
        float addScore = hurt * reward;
        if (eData.isBossEnemy && GameObject.Find("BossObject").GetComponent<BossCtrl>().IsDouble())
        {
			addScore *= 2;
		}

		GameObject.Find("Canvas").GetComponent<UICtrl>().AddScore(addScore);

		// The pulse is skipped while a tween is already running, so rapid hits do not stack the
		// scale.
		if (!DOTween.IsTweening(transform, false))
		{
			transform.localScale = scale;
			Sequence s = DOTween.Sequence();
			s.Append(transform.DOScale(scale * 1.2f, 0.02f));
			s.Append(transform.DOScale(scale, 0.02f));
			s.Play();
		}

		GameObject expEffect = ParticlePool.Instance.GetPooledObject(otherPos, 1, eData.size);
		Vector3 anglett = expEffect.transform.eulerAngles;
		anglett.z = UtilsCtrl.Instance.GetAngle(this.transform.position, otherPos);
		expEffect.transform.eulerAngles = anglett;

		expEffect.SetActive(true);

		if (currNum <= 0)
		{
			if (eData.size == 0)
			{
				AudioCtrl.Instance.PlaySfx(AudioType.BOOMS);
				ShakeCtrl.Instance.Shake(ShakeType.BG, new Vector3(-0.1f, 0.1f, 0), 10);
			}
			else if (eData.size == 1)
			{
				AudioCtrl.Instance.PlaySfx(AudioType.BOOMM);
				ShakeCtrl.Instance.Shake(ShakeType.BG, new Vector3(-0.12f, 0.12f, 0), 10);
			}
			else if (eData.size == 2)
			{
				AudioCtrl.Instance.PlaySfx(AudioType.BOOML);
				ShakeCtrl.Instance.Shake(ShakeType.BG, new Vector3(-0.14f, 0.14f, 0), 10);
			}

			if (!eData.isBossEnemy)
			{
				GameObject.Find("ScriptsMgr").GetComponent<MyGame>().SetEnemyKilled(false, eData.size);
			}

			DataCtrl.Instance.brokenBalls++;

			// Only size-0 balls give coins, energy or boss rewards. Larger balls split instead.
			if (eData.size > 0)
			{
				GameObject.Find("ScriptsMgr").GetComponent<MyGame>().splitEnemy(this.transform.position, eData.num, eData.size, eData.isBossEnemy, eData.isBounce);
			}
			else
			{
				UtilsCtrl.Instance.Vibrate();

				if (!eData.isBossEnemy)
				{
					GameObject.Find("Canvas").GetComponent<UICtrl>().AddEnemyKilledAmount(false);
					GameObject.Find("ScriptsMgr").GetComponent<MyGame>().createEnemy(0, new Vector3());
				}
				else
				{
					// enemyId picks which boss reward fires.
					switch (eData.enemyId)
					{
						case 0:
							ShakeCtrl.Instance.Shake(ShakeType.BG, new Vector3(-0.2f, 0.2f, 0), 10);
							ParticlePool.Instance.Boom();
							EnemysPool.Instance.boomClear();
							break;
						case 1:
							GameObject.Find("BossObject").GetComponent<BossCtrl>().Ice();
							ParticlePool.Instance.Ice();
							EnemysPool.Instance.ice();
							break;
						case 2:
							GameObject.Find("BossObject").GetComponent<BossCtrl>().Mad();
							ParticlePool.Instance.Mad();
							break;
						case 3:
							GameObject.Find("BossObject").GetComponent<BossCtrl>().Double();
							ParticlePool.Instance.Double();
							break;
					}
				}


				float num = eData.num;
				if(eData.isBossEnemy && GameObject.Find("BossObject").GetComponent<BossCtrl>().IsDouble())
                {
					// Coins double only when num lies between lowRate and highRate times dps.
					if (eData.num >= DataCtrl.Instance.bonusBalls[3].lowRate * DataCtrl.Instance.GetDps())
					{
						if (eData.num <= DataCtrl.Instance.bonusBalls[3].highRate * DataCtrl.Instance.GetDps())
						{
							num *= 2;
						}
					}
				}
				// The random value 0 to 100 is divided by 100 and compared as a fraction, so a
				// rate of 0.1 gives a 10% chance of extra coins.
				bool extra = (UnityEngine.Random.Range(0f, 100f) / 100f < float.Parse(DataCtrl.Instance.commonData.coinsBaojiRate, CultureInfo.InvariantCulture));
				GameObject.Find("ScriptsMgr").GetComponent<MyGame>().createCoins(num, this.transform.position , extra, eData.isPropEnemy);

				ParticlePool.Instance.SetCoinsExtra(extra);
				GameObject expCoins = ParticlePool.Instance.GetPooledObject(this.transform.position, 2, eData.size);
				expCoins.SetActive(true);

				// For tank 12, each size-0 ball destroyed adds energy.
				if (!GameObject.Find("Character").GetComponent<Emitter>().IsMadStatus() && DataCtrl.Instance.selectedTank == 12)
				{
					GameObject.Find("Character").GetComponent<Emitter>().AddEnergy();
				}

			}

			// Effects and rewards come first, and then the parent EnemyObject does the removal.
			Remove();
		}
	}
	void OnTriggerEnter(Collider other)
	{

	}
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Ground")
		{
			if (eData.size == 0)
			{
				AudioCtrl.Instance.PlaySfx(AudioType.HITS);
				ShakeCtrl.Instance.Shake(ShakeType.FRONTPLAT, new Vector3(0.05f, -0.05f, 0), 10);
			}
			else if (eData.size == 1)
			{
				AudioCtrl.Instance.PlaySfx(AudioType.HITM);
				ShakeCtrl.Instance.Shake(ShakeType.FRONTPLAT, new Vector3(0.06f, -0.06f, 0), 10);
			}
			else if (eData.size == 2)
			{
				AudioCtrl.Instance.PlaySfx(AudioType.HITL);
				ShakeCtrl.Instance.Shake(ShakeType.FRONTPLAT, new Vector3(0.07f, -0.07f, 0), 10);
			}

			GameObject expEffect = ParticlePool.Instance.GetPooledObject(this.transform.position, 3, eData.size);
			// Only the z of the effect's position is reset here.
			Vector3 anglett = expEffect.transform.position;
			anglett.z = 0;
			expEffect.transform.position = anglett;

			expEffect.SetActive(true);
			if (eData.isBounce && eData.bounceTimes > 0)
			{
				// Each ground bounce grows the number by the rate, for example 20 with rate 0.5
				// becomes 30. The new value is stored in eData.num, so later splits and coins use
				// it.
				SetNumber(currNum * (1 + DataCtrl.Instance.bounceBalls[eData.size].rate));
				eData.num = currNum;

				eData.bounceTimes--;
			}
		}
	}
	void Remove()
	{
		GameObject exp = null;
		if (eData.isBossEnemy)
		{
			exp = ParticlePool.Instance.GetPooledObject(this.transform.position, 4, eData.size);
		}
		else
		{
			exp = ParticlePool.Instance.GetPooledObject(this.transform.position, 0, eData.size);
		}
		exp.SetActive(true);

		this.gameObject.transform.parent.gameObject.GetComponent<EnemyObject>().Remove();
	}

	public void CheckBoomRemove()
	{
		Remove();
	}

	public void Ice()
    {
		icedPos = this.transform.position;
		isIced = true;
		// Sleep stops the rigidbody, and Update holds icedPos until release.
		this.gameObject.GetComponent<Rigidbody>().Sleep();
	}
	public void ReleaseIce()
    {
        if (isIced)
        {
			this.gameObject.GetComponent<Rigidbody>().WakeUp();
			isIced = false;
			float yy = 0;
			// Balls at or above y = 0 get 0.5 upward. Lower balls get -y + 0.7, for example 1.0 at
			// y = -0.3. The horizontal speed is kept from hSpeed.
			if (this.transform.position.y >= 0)
			{
				yy = 0.5f;
			}
			else
			{
				yy = -this.transform.position.y + 0.7f;
			}

			Vector3 v = new Vector3(eData.hSpeed.x, yy, 0);
			this.GetComponent<Rigidbody>().velocity = v;
		}
	}
}
