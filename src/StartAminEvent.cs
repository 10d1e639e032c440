/*
 * Drives the start animation and begins a run. AnimFunc with state 0 sets status READY and moves
 * the Animator to AnimState 1. State 1 logs the mode start, prepares endless mode, records the
 * local start time and sets status GAMING. AnimOut moves the Animator to AnimState 2.
 */
using UnityEngine;

public class StartAminEvent : MonoBehaviour {
    
    private void AnimFunc(int state)
    {
        switch (state)
        {
            case 0:// 中间
                GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(GameStatus.READY);
                GetComponent<Animator>().SetInteger("AnimState", 1);
                break;
            case 1:
                    
                    if (DataCtrl.Instance.currentMode == 0)
                    {
                        GACtrl.Instance.LogModeProgressionEventStart("levelMode");
                        GACtrl.Instance.LogCarUsedProgressionEventStart(DataCtrl.Instance.selectedTank);
                        GACtrl.Instance.LogSceneUsedProgressionEventStart(DataCtrl.Instance.currentScene);
                    }
                    else if (DataCtrl.Instance.currentMode == 1) {
                        // In mode 1, ioMode 1 is logged as match mode; otherwise endless mode also
                        // rolls its special level and stores its start time.
                        if (DataCtrl.Instance.ioMode == 1)
                        {
                            GACtrl.Instance.LogModeProgressionEventStart("matchMode");
                        }
                        else {
                            DynamicCtrl.Instance.EndlessRandSpecialLevel();
                            DataCtrl.Instance.endlessStartTime = Time.time;
                            GACtrl.Instance.LogModeProgressionEventStart("endlessMode");
                        }
                        
                    }
                    DataCtrl.Instance.startGameTimeLocal = System.DateTime.Now;
                    GameObject.Find("ScriptsMgr").GetComponent<MyGame>().setStatus(GameStatus.GAMING);
                    GameObject.Find("Canvas").GetComponent<UICtrl>().SetLevelInfo();
                break;

        }
    }

    public void AnimOut () {
        GetComponent<Animator>().SetInteger("AnimState", 2);
    }
}
