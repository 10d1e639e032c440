/*
 * Maps each BuffType to its own UI buff slot. CreateBuff refills and shows the slot and writes a
 * localized tip into it, UpdateBuff drives that slot's bar from outside, and HideBossBuff switches
 * off everything under buff_obj. Both lookups share the same type-to-slot mapping, so a new
 * BuffType needs a case in each switch to be shown and updated. A type with no case leaves the
 * slot null and the call does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffObject : MonoBehaviour {
    /// <summary>
    /// Container whose direct children HideBossBuff deactivates in one pass, whatever their type.
    /// </summary>
    public GameObject buff_obj;
    /// <summary>
    /// Each slot needs a Buff component and at least two children: child 0 holds the fill Image
    /// that Buff updates, and child 1 holds the Text that receives the tip.
    /// </summary>
    public GameObject buff_ice;
    public GameObject buff_mad;
    public GameObject buff_carmad;
    public GameObject buff_double;
    public GameObject buff_playerProtect;
    public GameObject buff_protect;
    public GameObject buff_move;
    public GameObject buff_gravity;
    public GameObject buff_limit;
    public GameObject buff_big;
    public GameObject buff_separate;
    public GameObject buff_slow;

    /// <summary>
    /// Init runs before the tip is written, so the slot is already active and full when its text
    /// changes; calling this again for a buff that is still showing just restarts its bar at full.
    /// </summary>
    public void CreateBuff(BuffType buffType) {
        GameObject buff = null;
        string tips = string.Empty;
        switch(buffType) {
            case BuffType.ICE:
            buff = buff_ice;
            tips = DataCtrl.Instance.localizationData.buff_ice;
            break;
            case BuffType.MAD:
            buff = buff_mad;
            tips = DataCtrl.Instance.localizationData.buff_mad;
            break;
            case BuffType.CARMAD:
            buff = buff_carmad;
            // CARMAD uses the same tip text as MAD, though it has its own slot.
            tips = DataCtrl.Instance.localizationData.buff_mad;
            break;
            case BuffType.DOUBLE:
            buff = buff_double;
            tips = DataCtrl.Instance.localizationData.buff_double;
            break;
            case BuffType.PLAYERSHIELD:
            buff = buff_playerProtect;
            tips = DataCtrl.Instance.localizationData.buff_playerProtect;
            break;
            case BuffType.PROTECT:
            buff = buff_protect;
            tips = DataCtrl.Instance.localizationData.buff_protect;
            break;
            case BuffType.MOVE:
            buff = buff_move;
            tips = DataCtrl.Instance.localizationData.buff_move;
            break;
            case BuffType.GRAVITY:
            buff = buff_gravity;
            tips = DataCtrl.Instance.localizationData.buff_gravity;
            break;
            case BuffType.LIMIT:
            buff = buff_limit;
            tips = DataCtrl.Instance.localizationData.buff_limit;
            break;
            case BuffType.BIG:
            buff = buff_big;
            tips = DataCtrl.Instance.localizationData.buff_big;
            break;
            case BuffType.SEPARATE:
            buff = buff_separate;
            tips = DataCtrl.Instance.localizationData.buff_separate;
            break;
            case BuffType.SLOW:
            buff = buff_slow;
            tips = DataCtrl.Instance.localizationData.buff_slow;
            break;
        }
        
        // An enum value with no case leaves buff null, so that type is silently ignored.
        if(buff!=null) {
            buff.GetComponent<Buff>().Init();
            buff.transform.GetChild(1).GetComponent<Text>().text = tips;
        }
    }

    /// <summary>
    /// The given value is inverted before it reaches Buff: 0.25 shows a bar at 0.75, and 1 or more
    /// gives 0 or less, which makes Buff hide the slot.
    /// </summary>
    public void UpdateBuff(BuffType buffType , float fillAmount) {
        GameObject buff = null;
        switch(buffType) {
            case BuffType.ICE:
            buff = buff_ice;
            break;
            case BuffType.MAD:
            buff = buff_mad;
            break;
            case BuffType.CARMAD:
            buff = buff_carmad;
            break;
            case BuffType.DOUBLE:
            buff = buff_double;
            break;
            case BuffType.PLAYERSHIELD:
            buff = buff_playerProtect;
            break;
            case BuffType.PROTECT:
            buff = buff_protect;
            break;
            case BuffType.MOVE:
            buff = buff_move;
            break;
            case BuffType.GRAVITY:
            buff = buff_gravity;
            break;
            case BuffType.LIMIT:
            buff = buff_limit;
            break;
            case BuffType.BIG:
            buff = buff_big;
            break;
            case BuffType.SEPARATE:
            buff = buff_separate;
            break;
            case BuffType.SLOW:
            buff = buff_slow;
            break;
        }
        
        if(buff!=null) {
            buff.GetComponent<Buff>().UpdateBuff(1-fillAmount);
        }   
    }

    /// <summary>
    /// Only direct children of buff_obj are deactivated; the per-type slots are hidden by this only
    /// if they sit directly under it.
    /// </summary>
    public void HideBossBuff() {
        for(int i = 0; i < buff_obj.transform.childCount; i++) {
            buff_obj.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
