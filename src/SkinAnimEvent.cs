/*
 * Scene picker: it lets the player preview backgrounds, save an unlocked one as the current scene,
 * and see unlock progress for locked ones. The arrays sprite, fronts, effectsBg and skins are
 * indexed by scene id. currScene holds the previewed scene, DataCtrl.currentScene the saved one,
 * and currLevelSceneId the scene whose effect is showing. BtnBack restores the saved scene if a
 * preview was left on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinAnimEvent : MonoBehaviour {

    public GameObject startObj;
    public GameObject background;
    public GameObject front;
    public GameObject locked;
    public Text unlockDesc;
    public GameObject[] effectsBg;//背景动画特效
    public GameObject[] skins;
    public Sprite[] sprite;//背景图片
    public Sprite[] fronts;//遮罩图片

    /// <summary>
    /// The scene shown in the picker; it may be a locked scene that is previewed but not saved.
    /// </summary>
    private int currScene;

    // Use this for initialization
    void Start () {
		
	}

    private void HideLocked()
    {
        locked.SetActive(false);
        unlockDesc.text = string.Empty;
    }
	
    //皮肤点击
    public void BtnSkins()
    {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        startObj.SetActive(false);
        HideLocked();
        gameObject.SetActive(true);
        currScene = DataCtrl.Instance.currentScene;
        ShowSkinState();
        ShowSelected();
    }

    //背景选择
    public void OnBtnSkin(int skinNum)
    {
        // Negative ids and the scene already shown are ignored.
        if (skinNum < 0 || currScene == skinNum) 
        {
            return;
        }
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        HideLocked();
        // Null entries leave the current sprite or effect as it is.
        if (sprite[skinNum])
        {
            background.GetComponent<SpriteRenderer>().sprite = sprite[skinNum];
        }
        if (fronts[skinNum])
        {
            front.GetComponent<SpriteRenderer>().sprite = fronts[skinNum];
        }
        if (effectsBg[currScene])
        {
            effectsBg[currScene].SetActive(false);
        }
        currScene = skinNum;
        if (effectsBg[currScene])
        {
            effectsBg[currScene].SetActive(true);
        }
        // A state of 0 means locked: the preview stays, but nothing is saved and the unlock
        // condition is shown instead.
        if (DataCtrl.Instance.GetSceneState(skinNum) != 0)
        {
            DataCtrl.Instance.currentScene = skinNum;
            DataCtrl.Instance.WriteUserLocalIntData(DataObject.CURRENTSCENE, DataCtrl.Instance.currentScene);
            DataCtrl.Instance.currLevelSceneId = DataCtrl.Instance.currentScene;
        }
        else {
            locked.SetActive(true);
            unlockDesc.text = UtilsCtrl.Instance.GetLocalizeData(DataCtrl.Instance.GetSceneUnlockedTypeString(DataCtrl.Instance.sceneLists[skinNum].type), DataCtrl.Instance.sceneLists[skinNum].parm1);
        }
        ShowSelected();
    }

    //显示背景
    public void ShowSkin(int sceneId,bool isInitGame = false )
    {
        if (sprite[sceneId])
        {
            background.GetComponent<SpriteRenderer>().sprite = sprite[sceneId];
        }
        if (fronts[sceneId])
        {
            front.GetComponent<SpriteRenderer>().sprite = fronts[sceneId];
        }
        // From the picker, the previewed scene's effect is turned off; otherwise the effect of
        // currLevelSceneId is turned off.
        if (isInitGame)
        {
            if (sceneId != currScene && effectsBg[currScene])
            {
                effectsBg[currScene].SetActive(false);
            }
            if (effectsBg[sceneId])
            {
                effectsBg[sceneId].SetActive(true);
            }
        }
        else
        {
            if (effectsBg[DataCtrl.Instance.currLevelSceneId])
            {
                effectsBg[DataCtrl.Instance.currLevelSceneId].SetActive(false);
            }
            if (effectsBg[sceneId])
            {
                effectsBg[sceneId].SetActive(true);
            }
        }
        DataCtrl.Instance.currLevelSceneId = sceneId;
    }

    private void ShowSkinState()
    {
        // Scene 0 is skipped, so its progress overlay is never toggled here.
        for (int i = 1; i < DataCtrl.Instance.sceneLists.Count; i++)
        {
            if (DataCtrl.Instance.GetSceneState(i) == 0)
            {
                // Child 1 of each item is the lock overlay, filled to the unlock progress; its own
                // child 1 shows current/total, such as 3/10.
                skins[i].transform.GetChild(1).gameObject.SetActive(true);
                ProgressData p = DataCtrl.Instance.GetSceneUnLockProgress(i);
                skins[i].transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = p.progress;
                skins[i].transform.GetChild(1).transform.GetChild(1).GetComponent<Text>().text = p.current + "/" + p.total;
            }
            else 
            {
                skins[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    private void ShowSelected()
    {
        for (int i = 0; i < DataCtrl.Instance.sceneLists.Count; i++)
        {
            if (i == currScene)
            {
                // Child 2 marks the scene currently previewed.
                skins[i].transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                skins[i].transform.GetChild(2).gameObject.SetActive(false);
            }
        }
    }

    public void BtnBack ()
    {
        // Only a preview that differs from the saved scene needs undoing.
        if (currScene != DataCtrl.Instance.currentScene)
        {
            ShowSkin(DataCtrl.Instance.currentScene,true);
        }
        startObj.SetActive(true);
        gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
