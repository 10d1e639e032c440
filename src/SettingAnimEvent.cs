/*
 * Sound toggle button where sountOff 0 means sound on. The button sprite and the normal music
 * follow the stored value at start and after each tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingAnimEvent : MonoBehaviour {
    public Sprite soundSprite;
    public Sprite soundOffSprite;

    void Start () {
        SetButtonImage();
    }
    void SetButtonImage()
    {
        if (DataCtrl.Instance.sountOff == 0)
        {
            gameObject.GetComponent<Image>().sprite = soundSprite;
            AudioCtrl.Instance.PlayBgm(AudioType.BGMNORMAL);
        }
        else
        {
            gameObject.GetComponent<Image>().sprite = soundOffSprite;
            AudioCtrl.Instance.StopSfx(AudioType.BGMNORMAL);
        }
    }
    public void BtnSound()
    {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        if (DataCtrl.Instance.sountOff == 0) {
            DataCtrl.Instance.sountOff = 1;
        } else
        {
            DataCtrl.Instance.sountOff = 0;
        }
        // The new value is saved before the button is refreshed.
        DataCtrl.Instance.WriteUserLocalIntData(DataObject.SOUNDOFF, DataCtrl.Instance.sountOff);
        SetButtonImage();

    }
}
