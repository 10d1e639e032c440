using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only a countdown label reference and has no behaviour.
/// </summary>
public class Gift : MonoBehaviour {

    public Text countDownTime;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
        
	}
}
