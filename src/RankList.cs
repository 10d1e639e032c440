using UnityEngine;
using UnityEngine.SocialPlatforms;

public class RankList : MonoBehaviour {
    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Ignored while MyGame says the UI cannot be clicked, so no click sound plays either.
    /// </summary>
    public void onBntRank ()
    {

        if (!GameObject.Find("ScriptsMgr").GetComponent<MyGame>().IsCanbeClickUI())
        {
            return;
        }
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        ELVOFENGameManager.Instance.ShowLeaderboardUI();
    }
}
