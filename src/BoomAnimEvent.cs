/*
 * Deactivates this object's parent, hiding it together with every child beneath it.
 */
using UnityEngine;

public class BoomAnimEvent : MonoBehaviour {
    public void OnBoomOver() {
        transform.parent.gameObject.SetActive(false);
    }
}
