/*
 * Shakes the camera, background or platform with a DOTween position shake. Each shake starts from
 * the position recorded in Start and snaps back there on completion, so repeated shakes do not
 * drift. The last instance to wake is the one returned by Instance.
 */
using UnityEngine;
using DG.Tweening;

public class ShakeCtrl : MonoBehaviour {
    private static ShakeCtrl shakeInstance;

    public Transform MainCamera;
    public Transform Bg;
    public Transform Platform;

    private Vector3 cameraPos;
    private Vector3 bgPos;
    private Vector3 frontPos;

    public static ShakeCtrl Instance 
    {
        get 
        {
            return shakeInstance;
        }
    }

    void Awake() {
        shakeInstance = this;
    }

    // Use this for initialization
    void Start () {
        cameraPos = MainCamera.position;
        bgPos = Bg.position;
        frontPos = Platform.position;
    }

    /// <summary>
    /// Lasts 0.3 s with randomness 90, no snapping and fade-out on. An unknown shake type does
    /// nothing.
    /// </summary>
    public void Shake(ShakeType shakeType, Vector3 shakeStrength, int vibrato = 10) {
        Transform tf = null;
        Vector3 pos = Vector3.zero;
        if (shakeType == ShakeType.CAMERA) {
            pos = cameraPos;
            tf = MainCamera;
        } else if (shakeType == ShakeType.BG) {
            pos = bgPos;
            tf = Bg;
        } else if (shakeType == ShakeType.FRONTPLAT) {
            pos = frontPos;
            tf = Platform;
        }

        if (tf != null) {
            // The object is reset to its rest position first, so a shake that starts during
            // another one does not begin from an offset spot.
            tf.position = pos;
            Tweener twe = tf.DOShakePosition(0.3f, shakeStrength, vibrato, 90, false, true)
                .OnComplete(()=> {
                tf.position = pos;
            });
        }
    } 
	
    /// <summary>
    /// Clears every DOTween tween, not only shakes. A shake cut off this way skips its completion
    /// callback and stays where it stopped.
    /// </summary>
    public void clear() {
        DOTween.Clear();
    }
}
