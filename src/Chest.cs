/*
 * Runs the chest popup: Init calls EnemysPool.Instance.hideNum, passes the chest id to the chest
 * prop and shows the panel. BtnOpen hides the open button and starts the opening animation, and
 * BtnSkip shows the game-over screen and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Chest : MonoBehaviour {
    public GameObject btnSkip;
    public GameObject btnOpen;
    public GameObject chestProp;
    public Text openText;

	// Use this for initialization
	void Start () {
        openText.text = DataCtrl.Instance.localizationData.open;
    }

    public void Init(int chestId) {
        Debug.Log("chest-==========" + chestId);
        EnemysPool.Instance.hideNum();
        chestProp.GetComponent<ChestOpen>().Init(chestId);
        gameObject.SetActive(true);
    }

    public void BtnOpen() {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        btnOpen.SetActive(false);
        chestProp.GetComponent<Animator>().SetInteger("AnimState" , 1);
    }

    public void BtnSkip() {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        GameObject.Find("Canvas/StartObject/OverPanel").GetComponent<OverPanel>().ShowGameOver();
        gameObject.SetActive(false);
    }
}
