/*
 * Shows a draining buff timer: Init refills and shows it, UpdateBuff stores the fraction and hides
 * the object at zero or below, and Update copies that fraction into the first child's Image every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Buff : MonoBehaviour {
    private float fillAmount = 1f;

    public void Init() {
        fillAmount = 1;
        transform.GetChild(0).GetComponent<Image>().fillAmount = 1;
        gameObject.SetActive(true);
    }

	// Use this for initialization
	void Start () {
		
	}

    public void UpdateBuff(float percent) {
        fillAmount = percent;
        if (fillAmount<=0) {
            gameObject.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
        transform.GetChild(0).GetComponent<Image>().fillAmount = fillAmount;
	}
}
