/*
 * Drives the player vehicle: it shows the selected tank model and moves it each frame toward a
 * target x. It also fires bullet volleys from a pattern built once, and runs a timed shield. Tank
 * 11 adds a sweeping pair of light beams, and tank 12 adds an energy charge that starts a timed
 * mad mode. Move sets canMove and the target, and Update does the stepping and firing. SetBullets
 * must run before Update fires, because emits and bulletOffsetX are built there.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
#pragma warning disable 0618
public class Emitter : MonoBehaviour
{
	public GameObject[] tank;
	public GameObject lightObj;
	public GameObject lightObj1;
	public GameObject[] lightBullet;
	public GameObject[] wheel1;
	public GameObject[] wheel2;
	public GameObject[] energys;
	float speed;
	bool canMove;
	float fsTime;
	int[] emits;
	float nextEmit;
	float nextLight;
	float lightTimeCount;
	float targetPosX;
	int bulletIndex;
	bool bulletInit;
	int fireSpeed;
	bool safeStatus;
	float safeTime;
	float energy;
	/// <summary>
	/// Number of energy icons needed for mad mode. The energys array must hold at least this many
	/// entries.
	/// </summary>
	const int energyTotal = 5;
	int energyCount;
	float enemyTime;
	bool madStatus;
	int lightBulletRate0 = 1;
	int lightBulletRate1 = 1;
	float bulletDis = 0.02f;
	/// <summary>
	/// One array per slot of emits, holding x offsets spread evenly around the barrel.
	/// </summary>
	List<float[]> bulletOffsetX = new List<float[]>();
	void Start()
	{
		ShowTankModel(DataCtrl.Instance.selectedTank, false);

		// Parsed with the invariant culture so the decimal point reads the same on every device
		// locale. The value is added once per frame, with no deltaTime scaling.
		speed = float.Parse(DataCtrl.Instance.commonData.emitterMoveSpeed, CultureInfo.InvariantCulture);
	}
	public GameObject GetSelectedTank()
	{
		return tank[DataCtrl.Instance.selectedTank];
	}
	public void AddEnergy()
	{
		if (madStatus)
		{
			return;
		}
		// Only tank 12 charges. Each call adds parm2, and at most one icon lights per call.
		// Example with parm2 = 0.4: 0.4, 0.8, 1.2 lights one icon and leaves 0.2, then 0.6, 1.0
		// lights the next.
		if (DataCtrl.Instance.selectedTank == 12)
		{
			energy += DataCtrl.Instance.carLists[DataCtrl.Instance.selectedTank].parm2;
			if (energy >= 1)
			{
				energys[energyCount].SetActive(true);
				energy -= 1;
				energyCount++;
				// The fifth icon starts mad mode, and Update ends it after parm4 seconds.
				if (energyCount == energyTotal)
				{
					madStatus = true;
					enemyTime = Time.time;
					ParticlePool.Instance.Mad();
					GameObject.Find("Canvas/StartObject/BuffObject").GetComponent<BuffObject>().CreateBuff(BuffType.CARMAD);
				}
			}
		}
	}
	public bool IsMadStatus()
	{
		return madStatus;
	}
	public void ShowTankModel(int id, bool isShow = true)
	{
		for (int i = 0; i < tank.Length; i++)
		{
			if (i == id)
			{
				tank[i].SetActive(true);
				// With isShow false the model is still activated but its animation stays off.
				// Start uses this form.
				tank[i].GetComponent<Animation>().enabled = isShow;

				if (i == 11)
				{
					lightObj1.SetActive(isShow);
				}
				else
				{
					lightObj1.SetActive(false);
				}
			}
			else
			{
				tank[i].SetActive(false);
				tank[i].GetComponent<Animation>().enabled = false;
			}
		}
	}
	public void SetBullets()
	{
		// The bulletInit guard means the pattern is built once per component. Fire-speed changes
		// after that are not picked up.
		if (bulletInit)
		{
			return;
		}
		bulletInit = true;
		int fs = DataCtrl.Instance.GetCurrFireSpeed();
		fireSpeed = DataCtrl.Instance.GetCurrFireSpeed();
		// There are at most fsMax slots, and fsTime is one over the slot count. So fsTime times
		// emits.Length is one second in both branches, and every fs bullet fires once per second.
		if (fs <= DataCtrl.Instance.commonData.fsMax)
		{
			fsTime = 1f / DataCtrl.Instance.GetCurrFireSpeed();
			emits = new int[fs];
		}
		else
		{
			fsTime = 1f / DataCtrl.Instance.commonData.fsMax;
			emits = new int[DataCtrl.Instance.commonData.fsMax];
		}
		for (int i = 0; i < emits.Length; i++)
		{
			emits[i] = 0;
		}
		int cnt = 0;
		int cnt1 = 0;
		int index = 0;
		// Fills one bullet per slot first, then puts the extras on even slots and then odd ones.
		// Example with fsMax = 4 and fs = 7: [1,1,1,1], then slot 0, slot 2, then cnt1 hits 4 and
		// wraps to 1 for slot 1, giving [2,2,2,1].
		for (; fs > 0; fs--)
		{
			if (cnt < DataCtrl.Instance.commonData.fsMax)
			{
				index = cnt;
				cnt++;
			}
			else if (cnt1 < DataCtrl.Instance.commonData.fsMax)
			{
				index = cnt1;
				cnt1 += 2;
				if (cnt1 >= DataCtrl.Instance.commonData.fsMax)
				{
					if (cnt1 % 2 == 0)
					{
						cnt1 = 1;
					}
					else
					{
						cnt1 = 0;
					}
				}
			}
			emits[index]++;
		}
		for (int i = 0; i < emits.Length; i++)
		{
			int num = emits[i];
			// Centres the bullets of a slot. With num = 3 and bulletDis = 0.02, dis = 0.04 and lX
			// = 0.02, so the offsets are 0.02, 0 and -0.02.
			float dis = (num - 1) * bulletDis;
			float lX = dis / 2;
			float[] offsetXs = new float[num];
			for (int j = 0; j < num; j++)
			{
				offsetXs[j] = lX - j * bulletDis;
			}
			bulletOffsetX.Add(offsetXs);
		}
	}
	public void Move(bool isCanMove, float tPosX)
	{
		canMove = isCanMove;

		// When canMove is false, the previous target is kept.
		if (canMove)
		{
			// The clamp keeps the target within [rightBorder + 0.02, leftBorder - 0.02], so here
			// leftBorder is the larger x.
			if (tPosX > UtilsCtrl.Instance.screenEdge.leftBorder - 0.02f)
			{
				tPosX = UtilsCtrl.Instance.screenEdge.leftBorder - 0.02f;
			}
			else if (tPosX < UtilsCtrl.Instance.screenEdge.rightBorder + 0.02f)
			{
				tPosX = UtilsCtrl.Instance.screenEdge.rightBorder + 0.02f;
			}
			targetPosX = tPosX;
		}
	}

	public void SetSpeedScale(float scale)
	{
		// Calls multiply together. Two calls with 0.5 give a quarter of the speed until
		// ResetSpeedScale reads the config again.
		speed *= scale;
	}
	public void ResetSpeedScale()
	{
		speed = float.Parse(DataCtrl.Instance.commonData.emitterMoveSpeed, CultureInfo.InvariantCulture);
	}

	public void SetSafeStatus(bool safe, bool isPropEnemy = false)
	{
		// A repeated true call neither extends safeTime nor replays the shield, while false always
		// clears it.
		if (safeStatus && safe)
		{
			return;
		}
		safeStatus = safe;

		if (safeStatus)
		{
			ParticlePool.Instance.Shield(GetSelectedTank().transform.position + new Vector3(0, 0.1f, 0));
			if (isPropEnemy)
			{
				safeTime = Time.time + DataCtrl.Instance.endlessProps[5].parm1;
			}
			else
			{
				// A normal shield lasts 3 seconds. A prop-enemy shield lasts endlessProps[5].parm1
				// seconds.
				safeTime = Time.time + 3;
			}
		}
		else
		{
			ParticlePool.Instance.ReleaseShield();
		}
	}
	public bool GetSafeStatus()
	{
		return safeStatus;
	}
	void Update()
	{
		if (canMove)
		{
			Vector3 v3 = this.transform.position;
			Vector3 wRot2 = Vector3.zero;
			Vector3 wRot1 = Vector3.zero;

			// The wheel arrays are indexed by the selected tank, and a missing entry just skips
			// the wheel spin.
			if(wheel1[DataCtrl.Instance.selectedTank])
            {
				wRot1 = wheel1[DataCtrl.Instance.selectedTank].transform.eulerAngles;
			}
			if(wheel2[DataCtrl.Instance.selectedTank] != null)
            {
				wRot2 = wheel2[DataCtrl.Instance.selectedTank].transform.eulerAngles;
			}

				if (this.transform.position.x < targetPosX)
			{
				// Steps speed per frame and clamps so the tank never passes the target.
				v3.x += speed;
				if (v3.x > targetPosX)
				{
					v3.x = targetPosX;
				}
				this.transform.position = v3;
				if (wheel1[DataCtrl.Instance.selectedTank])
                {
					// Wheels turn 5 degrees per moving frame, with opposite signs for the two
					// directions.
					wRot1.z -= 5;
					wheel1[DataCtrl.Instance.selectedTank].transform.eulerAngles = wRot1;
				}
				if (wheel2[DataCtrl.Instance.selectedTank] != null)
				{
					wRot2.z -= 5;
					wheel2[DataCtrl.Instance.selectedTank].transform.eulerAngles = wRot2;
				}
			}
			else if (this.transform.position.x > targetPosX)
			{
				v3.x -= speed;
				if (v3.x < targetPosX)
				{
					v3.x = targetPosX;
				}
				this.transform.position = v3;
				if (wheel1[DataCtrl.Instance.selectedTank])
				{
					wRot1.z += 5;
					wheel1[DataCtrl.Instance.selectedTank].transform.eulerAngles = wRot1;
				}
				if (wheel2[DataCtrl.Instance.selectedTank] != null)
				{
					wRot2.z += 5;
					wheel2[DataCtrl.Instance.selectedTank].transform.eulerAngles = wRot2;
				}
			}
			if (Time.time > nextEmit)
			{
				// The double prop halves the time between volleys while it lasts.
				nextEmit = Time.time + (GameObject.Find("PropPool").GetComponent<PropObject>().IsDouble() ? fsTime / 2 : fsTime);

				// Each volley fires one slot, and bulletIndex rotates through the slots.
				for (int i = bulletIndex % emits.Length, j = 0; j < emits[i]; j++)
				{
					GameObject obj = null;
					if (DataCtrl.Instance.selectedTank == 12 && madStatus)
					{
						obj = BulletsPool.Instance.GetPooledObject(1);
					}
					else
					{
						obj = BulletsPool.Instance.GetPooledObject(0);
					}
					if (obj != null)
					{
						float size = 1f;
						if (fireSpeed <= DataCtrl.Instance.commonData.fsMax)
						{
							// Slower fire gives bigger bullets. Example with fsMax = 10,
							// initFireSpeed = 2 and fireSpeed = 6: 1 + 4/8 = 1.5, and at fsMax the
							// size is 1.
							size = 1 + (DataCtrl.Instance.commonData.fsMax - fireSpeed) * 1.0f / (DataCtrl.Instance.commonData.fsMax - DataCtrl.Instance.commonData.initFireSpeed);
						}

						obj.GetComponent<Bullet>().Init(tank[DataCtrl.Instance.selectedTank].transform.GetChild(0).position.x + bulletOffsetX[i][j], tank[DataCtrl.Instance.selectedTank].transform.GetChild(0).position, size);
						obj.SetActive(true);
					}
				}
				bulletIndex += 1;
			}

			if (DataCtrl.Instance.selectedTank == 11)
			{

				// Once parm3 seconds have passed since the last cycle, the two beams swing parm5
				// degrees per frame in opposite directions. They reset after parm4 seconds of
				// sweeping, counted with deltaTime.
				if (Time.time - nextLight >= DataCtrl.Instance.carLists[DataCtrl.Instance.selectedTank].parm3)
				{
					lightObj.SetActive(true);
					Vector3 lv3 = lightBullet[0].transform.eulerAngles;
					lv3.z += (DataCtrl.Instance.carLists[DataCtrl.Instance.selectedTank].parm5 * lightBulletRate0);
					Debug.Log("angle:" + lv3);
					// eulerAngles come back in the range 0 to 360, so the direction reverses once
					// z reaches the 45–90 or 270–315 band.
					if ((lv3.z < 90 && lv3.z >= 45) || (lv3.z > 270 && lv3.z <= 315))
					{
						lightBulletRate0 *= -1;
					}
					lightBullet[0].transform.eulerAngles = lv3;

					Vector3 lv3_1 = lightBullet[1].transform.eulerAngles;
					lv3_1.z -= (DataCtrl.Instance.carLists[DataCtrl.Instance.selectedTank].parm5 * lightBulletRate1);
					if ((lv3_1.z < 90 && lv3_1.z >= 45) || (lv3_1.z > 270 && lv3_1.z <= 315))
					{
						lightBulletRate1 *= -1;
					}
					lightBullet[1].transform.eulerAngles = lv3_1;

					lightTimeCount += Time.deltaTime;
					if (lightTimeCount >= DataCtrl.Instance.carLists[DataCtrl.Instance.selectedTank].parm4)
					{
						lightTimeCount = 0;
						nextLight = Time.time;
						lightObj.SetActive(false);
						lightBullet[0].transform.eulerAngles = new Vector3(0, 0, 0);
						lightBullet[1].transform.eulerAngles = new Vector3(0, 0, 0);
					}
				}
			}
		}
		else
		{
			// The light is hidden whenever movement is off. lightTimeCount keeps its value.
			lightObj.SetActive(false);
		}

		if (safeStatus)
		{
			ParticlePool.Instance.Shield(GetSelectedTank().transform.position + new Vector3(0, 0.1f, 0));
			if ((safeTime - Time.time) <= 0)
			{
				SetSafeStatus(false);
			}
		}

		if (madStatus)
		{
			// Reports progress from 0 to 1 over parm4 seconds of mad mode.
			GameObject.Find("Canvas/StartObject/BuffObject").GetComponent<BuffObject>().UpdateBuff(BuffType.CARMAD, (Time.time - enemyTime) / DataCtrl.Instance.carLists[DataCtrl.Instance.selectedTank].parm4);
			if (Time.time - enemyTime >= DataCtrl.Instance.carLists[DataCtrl.Instance.selectedTank].parm4)
			{
				madStatus = false;
				energyCount = 0;
				for (int i = 0; i < energyTotal; i++)
				{
					energys[i].SetActive(false);
				}
				// The mad particle effect is shared with the mad prop, so it is released only when
				// that prop is not active.
				if (!GameObject.Find("PropPool").GetComponent<PropObject>().IsMad())
				{
					ParticlePool.Instance.ReleaseMad();
				}
				GameObject.Find("Canvas/StartObject/BuffObject").GetComponent<BuffObject>().UpdateBuff(BuffType.CARMAD, 1);
			}
		}
	}
}
