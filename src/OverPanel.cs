/*
 * Switches the end panel between hidden, the pause offer and game over, and sets the matching game
 * status on MyGame. Show picks the layout and status from the OverType, while ShowGameOver only
 * sets the game over layout.
 */
using UnityEngine;

public class OverPanel : MonoBehaviour {

    public GameObject pauseObj;
    public GameObject overObj;
    public GameObject chestObj;

    public void Show (OverType overType)
    {
        GameStatus bsts = GameStatus.IDEL;

        // NONE hides the panel and resumes play in the status that matches the boss phase.
        if (overType == OverType.NONE)
        {
            gameObject.SetActive(false);
            if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetBossMode() == BossModeStatue.READY)
            {
                bsts = GameStatus.BOSSREADY;
            }
            else if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetBossMode() == BossModeStatue.BOSSGAMGING)
            {
                bsts = GameStatus.BOSSING;
            }
            else {
                bsts = GameStatus.GAMING;
            }

        }
        else if (overType == OverType.PAUSE)
        {
            gameObject.SetActive(true);


            if (GameObject.Find("ScriptsMgr").GetComponent<MyGame>().GetBossMode() == BossModeStatue.BOSSGAMGING)
            {
                AudioCtrl.Instance.PauseBgm(AudioType.BGMBOSS);
            }
            else
            {
                AudioCtrl.Instance.PauseBgm(AudioType.BGMNORMAL);
            }
            bsts = GameStatus.GAMEPAUSE;

            // Without a ready reward ad, the pause offer is skipped in favour of game over.
            // Returning keeps the final setStatus from writing GAMEPAUSE over the GAMEOVER that
            // the nested call set.
            if (!SdkCtrl.Instance.IsRewardAdsReady()) 
            {
                Show(OverType.OVER);
                return;
            }
            pauseObj.SetActive(true);
            overObj.SetActive(false);
        }
        else if (overType == OverType.OVER)
        {
            AudioCtrl.Instance.StopBgm();
			bsts = GameStatus.GAMEOVER;

            int chestid = UtilsCtrl.Instance.GetChest();
            // A chest is offered only for an id of 0 or more with a reward ad ready. The pause and
            // over children are hidden and Chest.Init takes over.
            if (chestid >= 0 && SdkCtrl.Instance.IsRewardAdsReady()) {

                pauseObj.SetActive(false);
                overObj.SetActive(false);
                chestObj.GetComponent<Chest>().Init(chestid);

            }
            else
            {
                gameObject.SetActive(true);
                pauseObj.SetActive(false);
                overObj.SetActive(true);
                chestObj.SetActive(false);
                

            }
        }
        GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(bsts);
        
    }

    public void ShowGameOver ()
    {
        gameObject.SetActive(true);
        pauseObj.SetActive(false);
        overObj.SetActive(true);
        chestObj.SetActive(false);
    }
}
