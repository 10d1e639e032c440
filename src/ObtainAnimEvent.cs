/*
 * Hides the GameObject it is attached to whenever AminFunc is called.
 */
using UnityEngine;

public class ObtainAnimEvent : MonoBehaviour {

    public void AminFunc() {
        gameObject.SetActive(false);
    }
}
