/*
 * Handles the player vehicle's trigger contacts. An unshielded hit from an Enemy, ElecEnemy or
 * Satellite object costs life in mode 1, or ends the run in mode 0. A BossBullet ends the run even
 * through a shield. Gold coins fly to the top-right corner before being counted, and Prop objects
 * trigger on every step they overlap. Die uses up a revive by showing the pause panel, or else
 * shows the game-over panel.
 */
using UnityEngine;
using DG.Tweening;
public class EmitterCollision : MonoBehaviour
{
	Transform parentEmitter;
	void Start ()
	{
		// The Emitter component is looked up on the grandparent of this collider.
		parentEmitter = this.transform.parent.transform.parent;
	}
	void Die()
	{
		if(UtilsCtrl.Instance.reviveTimes > 0)
		{
			UtilsCtrl.Instance.reviveTimes--;
			GameObject.Find("Canvas/StartObject/OverPanel").GetComponent<OverPanel>().Show(OverType.PAUSE);
		}
		else
		{
			GameObject.Find("Canvas/StartObject/OverPanel").GetComponent<OverPanel>().Show(OverType.OVER);
		}

	}
	void OnTriggerEnter(Collider other)
	{
		// Contacts count only in these four states. Prop handling in OnTriggerStay does not check
		// the state.
		if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() == GameStatus.GAMING ||
			GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() == GameStatus.BOSSREADY ||
			GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() == GameStatus.BOSSCOMMING ||
			GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetStatus() == GameStatus.BOSSING)
		{
			if (other.gameObject.tag == "Enemy" || other.gameObject.tag == "ElecEnemy" ||  other.gameObject.tag == "Satellite")
			{
				if (!parentEmitter.GetComponent<Emitter>().GetSafeStatus())
				{
					UtilsCtrl.Instance.Vibrate();

					AudioCtrl.Instance.PlaySfx(AudioType.IMPACKAIR);

					int leftLife = 0;
					// Reads Enemy from whatever was hit, so in mode 1 all three tags need that
					// component. The life lost is size + 1.
					if (DataCtrl.Instance.currentMode == 1)
					{
						int hurt = other.gameObject.GetComponent<Enemy>().GetEnemyData().size + 1;
						leftLife = GameObject.Find("Canvas").GetComponent<UICtrl>().RefreshEndlessLife(-hurt);
					}

					// In mode 1 a hit that leaves life gives a 3-second shield as grace. In mode 0
					// any unshielded hit dies, and other modes do nothing.
					if (DataCtrl.Instance.currentMode == 1 && leftLife > 0)
					{
						parentEmitter.GetComponent<Emitter>().SetSafeStatus(true);
					}
					else if (DataCtrl.Instance.currentMode == 0 || (DataCtrl.Instance.currentMode == 1 && leftLife <= 0))
					{
						Die();
					}
				}
			}
			if (other.gameObject.tag == "Gold")
			{
				// The collected flag stops a second tween if the trigger fires again while the
				// coin is flying.
				if (!other.gameObject.GetComponent<Coin>().GetCollected())
				{
					AudioCtrl.Instance.PlaySfx(AudioType.COINPICK);

					other.gameObject.GetComponent<Coin>().SetCollected(true);
					Sequence s = DOTween.Sequence();
					s.Append(other.transform.DOMoveX(UtilsCtrl.Instance.screenEdge.rightBorder + 0.05f, 0.5f, false)).Append(other.transform.DOMoveY(UtilsCtrl.Instance.screenEdge.topBorder - 0.08f, 0.5f, false)).AppendCallback(() =>
					{
						GameObject.Find("Canvas").GetComponent<UICtrl>().AddCoins(other.gameObject.GetComponent<Coin>().GetCoins(), true);
						other.gameObject.SetActive(false);
					});
					s.Play();
				}
			}
			if (other.gameObject.tag == "BossBullet")
			{
				// There is no shield check here.
				Die();
			}
		}
	}
	void OnTriggerStay(Collider other)
	{
		// DoProp is called on every physics step of the overlap.
		if (other.gameObject.tag == "Prop")
		{
			other.gameObject.GetComponent<Prop>().DoProp();
		}
	}
}
