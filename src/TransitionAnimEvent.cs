/*
 * Plays a transition animation and runs a stored callback when AnimOut is called with the state
 * that just ended.
 */
using UnityEngine;

public class TransitionAnimEvent : MonoBehaviour {

    /// <summary>
    /// At 0, AnimOut runs the callback and closes. At 1, it runs the callback, plays the other
    /// state and becomes 2. At 2 or any other value, it closes without a callback.
    /// </summary>
    private int isContinue;
    private bool isHold;
    private System.Action callback;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ShowTransition (int animState, System.Action callback = null, int isContinue = 0, bool isHold = false)
    {
        gameObject.SetActive(true);
        this.isContinue = isContinue;
        this.isHold = isHold;
        this.callback = callback;
        GetComponent<Animator>().SetInteger("AnimState", animState);
    }

    public void AnimOut(int state)
    {
        // Trace for isContinue 1 and state 1: the callback runs and AnimState goes to 0. The next
        // AnimOut, now with isContinue 2, hides the object unless isHold is set.
        if (isContinue == 1)
        {
            isContinue = isContinue + 1;
            if (callback != null)
            {
                callback();
            }
            if (state == 1)
            {
                GetComponent<Animator>().SetInteger("AnimState", 0);
            }
            else if (state == 0)
            {
                GetComponent<Animator>().SetInteger("AnimState", 1);
            }
        }
        else
        {
            if (isContinue == 0 && callback != null)
            {
                callback();
            }
            if (!isHold)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
