/*
 * Runs the car selection panel. BtnTransition plays the shared transition and then calls BtnCars
 * to open the panel or BtnBack to close it. Opening hides startObj, moves the preview model to a
 * fixed spot while saving where it was, and shows each car's lock progress, the selection marker
 * and the stats of the stored selection. OnBtnCar either commits an unlocked car to DataCtrl and
 * local storage or shows what is needed to unlock it; cars 10 to 12 also offer purchase buttons
 * whose callback shows the car drop and closes the panel. Update spins the model, following a drag
 * over the car panel or turning slowly on its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarList : MonoBehaviour {
    public GameObject startObj;
    public GameObject character;
    public GameObject locked;
    public Text unlockDesc; 
    public Text shapeText;
    public Text goldText;
    public Text shapeAttrText;
    public Text goldAttrText;
    public Image shapeProgress;
    public Image goldProgress;
    public GameObject buy1;
    public GameObject buy2;
    public GameObject buy3;
    public Text price1;
    public Text price2;
    public Text price3;

    /// <summary>
    /// Indexed by car number in step with DataCtrl carLists; each entry needs child 1 as a lock
    /// overlay Image with a Text under its own child 1, and child 2 as the selection marker.
    /// </summary>
    public GameObject[] cars;

    /// <summary>
    /// Model position saved by ShowCarModel and restored by BtnBack, so it only holds a real value
    /// once BtnCars has run.
    /// </summary>
    private Vector3 characterPos ;
    /// <summary>
    /// Car whose stats and marker are on screen; unlike DataCtrl.Instance.selectedTank it may be a
    /// locked car.
    /// </summary>
    private int currCar;
    /// <summary>
    /// True while the model is being dragged, which stops the automatic spin in Update.
    /// </summary>
    private bool touched;

    // Use this for initialization
    void Start () {
        shapeText.text = DataCtrl.Instance.localizationData.survivability;
        goldText.text = DataCtrl.Instance.localizationData.coinsability;
        // Prices for product ids 1, 4 and 2 are fetched once, the first time the panel becomes
        // active.
        price1.text = IapCtrl.Instance.GetLocalPrice(1);
        price2.text = IapCtrl.Instance.GetLocalPrice(4);
        price3.text = IapCtrl.Instance.GetLocalPrice(2);
    }

    void HideLocked() {
        locked.SetActive(false);
        unlockDesc.text = string.Empty;
    }

    void ShowCarModel() {
        // The position is saved before the model moves so BtnBack can put it back.
        characterPos = character.transform.position;
        character.transform.position = new Vector3(0,0.1f,0.5f);
    }

    /// <summary>
    /// false opens the panel through BtnCars and true closes it through BtnBack, each passed as the
    /// callback of the transition effect found under the Canvas object.
    /// </summary>
    public void BtnTransition(bool isClose) {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        if(!isClose) {
            GameObject.Find("Canvas").GetComponent<UICtrl>().GetTransitionEF().GetComponent<TransitionAnimEvent>().ShowTransition(0,BtnCars,1,false);
        }else {
            GameObject.Find("Canvas").GetComponent<UICtrl>().GetTransitionEF().GetComponent<TransitionAnimEvent>().ShowTransition(0,BtnBack,1,false);
        }
    }

    public void BtnCars() {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        startObj.SetActive(false);
        HideLocked();
        gameObject.SetActive(true);
        // currCar starts at the stored selection so the marker and stats match the car in use, and
        // touched is reset so the model spins until it is dragged.
        currCar = DataCtrl.Instance.selectedTank;
        touched = false;
        ShowCarState();
        ShowSelected();
        ShowCarModel();
        ShowCarInfo(DataCtrl.Instance.selectedTank);
    }

    public void OnBtnCar(int carNum) {
        // Negative numbers and the car already shown are ignored, so a repeat tap neither plays a
        // sound nor writes storage.
        if(carNum < 0||currCar == carNum) {
            return;
        }
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        HideLocked();
        currCar = carNum;
        ShowCarInfo(carNum);

        // A nonzero state means unlocked, and only then does the car become the selected tank and
        // get saved; a locked car is only previewed and the stored selection stays as it was.
        if(DataCtrl.Instance.GetCarState(carNum) != 0) {
            DataCtrl.Instance.selectedTank = carNum;
            DataCtrl.Instance.WriteUserLocalIntData(DataObject.SELECTEDTANK , DataCtrl.Instance.selectedTank);
        }else {
            locked.SetActive(true);
            // Cars 10 to 12 show only their own description, 8 and 9 show the unlock requirement
            // from the car's type and parm1 followed by an extra line, and every other car shows
            // just that requirement.
            if(carNum==10) {
                unlockDesc.text = DataCtrl.Instance.localizationData.carDesc10;
            }else if(carNum==11) {
                unlockDesc.text = DataCtrl.Instance.localizationData.carDesc11;
            } else if(carNum==12) {
                unlockDesc.text = DataCtrl.Instance.localizationData.carDesc12;
            }else if (carNum == 8) {
                unlockDesc.text = UtilsCtrl.Instance.GetLocalizeData(DataCtrl.Instance.GetCarUnlockedTypeString(DataCtrl.Instance.carLists[carNum].type) , DataCtrl.Instance.carLists[carNum].parm1) + "\n" + DataCtrl.Instance.localizationData.carDesc8;
            }else if (carNum == 9) {
                unlockDesc.text = UtilsCtrl.Instance.GetLocalizeData(DataCtrl.Instance.GetCarUnlockedTypeString(DataCtrl.Instance.carLists[carNum].type) , DataCtrl.Instance.carLists[carNum].parm1) + "\n" + DataCtrl.Instance.localizationData.carDesc9;
            }else {
                unlockDesc.text = UtilsCtrl.Instance.GetLocalizeData(DataCtrl.Instance.GetCarUnlockedTypeString(DataCtrl.Instance.carLists[carNum].type) , DataCtrl.Instance.carLists[carNum].parm1);
            }
        }
        ShowSelected();
    }

    void ShowSelected() {
        // The loop bound comes from carLists, so cars must have at least that many entries; only
        // the entry equal to currCar keeps its marker on.
        for(int i = 0; i < DataCtrl.Instance.carLists.Count; i++) {
            if(i == currCar) {
                cars[i].transform.GetChild(2).gameObject.SetActive(true);
            }else {
                cars[i].transform.GetChild(2).gameObject.SetActive(false);
            }
        }
    }

    public void ShowCarState() {
        // Starts at 1, so car 0's lock overlay is never changed here; a locked car shows its
        // progress fill and a current/total label such as 3/10.
        for(int i = 1;i < DataCtrl.Instance.carLists.Count; i++) {
            if(DataCtrl.Instance.GetCarState(i) == 0) {
                cars[i].transform.GetChild(1).gameObject.SetActive(true);
                ProgressData progressData = DataCtrl.Instance.GetCarUnLockProgress(i);
                cars[i].transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = progressData.progress;
                cars[i].transform.GetChild(1).transform.GetChild(1).GetComponent<Text>().text = progressData.current + "/" + progressData.total;
            }else {
                cars[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    void ShowCarInfo(int currSelect) {
        character.GetComponent<Emitter>().ShowTankModel(currSelect,true);
        shapeAttrText.text = DataCtrl.Instance.carLists[currSelect].shape_level + "/" + DataCtrl.Instance.commonData.carAttrTotal;
        goldAttrText.text = DataCtrl.Instance.carLists[currSelect].gold_level + "/" + DataCtrl.Instance.commonData.carAttrTotal;
        // Multiplying by 1.0f forces float division: level 3 of a total of 5 fills 0.6 rather than
        // the integer result 0.
        shapeProgress.fillAmount = DataCtrl.Instance.carLists[currSelect].shape_level * 1.0f/DataCtrl.Instance.commonData.carAttrTotal;
        goldProgress.fillAmount = DataCtrl.Instance.carLists[currSelect].gold_level * 1.0f / DataCtrl.Instance.commonData.carAttrTotal;
        // Each buy button is shown only while its own car is on screen and still locked, so at
        // most one of the three is visible.
        if(currSelect==10 && DataCtrl.Instance.GetCarState(10)==0) {
            buy1.SetActive(true);
        }else {
            buy1.SetActive(false);
        }
        if(currSelect==11 && DataCtrl.Instance.GetCarState(11)==0) {
            buy2.SetActive(true);
        }else {
            buy2.SetActive(false);
        }
        if(currSelect==12 && DataCtrl.Instance.GetCarState(12)==0) {
            buy3.SetActive(true);
        }else {
            buy3.SetActive(false);
        }
    }

    public void Buy(int id) {
        // iapType is reset before the purchase starts; IapCallBack receives an int that it uses as
        // the id of the car to grant.
        DataCtrl.Instance.iapType = IAPType.NONE;
        IapCtrl.Instance.BuyProductID(id,IapCallBack);
    }

    void IapCallBack(int pId) {
        // The reward is one car whose id is pId; after the drop is shown the panel closes through
        // BtnBack.
        List<DropData> dropDatas = new List<DropData>();
        DropData tmpDropData;
        tmpDropData.dropType = DropType.CAR;
        tmpDropData.id = pId;
        tmpDropData.num = 1;
        dropDatas.Add(tmpDropData);

        if(dropDatas.Count>0) {
            UtilsCtrl.Instance.ShowDrop(dropDatas,false);
        }
        BtnBack();
    }

    public void BtnBack() {
        // Returns early when the panel is already hidden, so closing twice neither replays the
        // sound nor moves the model again.
        if(!gameObject.activeInHierarchy) {
            return;
        }
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        // Clears the drag rotation, restores the saved position and shows the stored selection,
        // which may differ from a locked car that was last previewed.
        character.transform.eulerAngles = Vector3.zero;
        character.transform.position = characterPos;
        character.GetComponent<Emitter>().ShowTankModel(DataCtrl.Instance.selectedTank,false);
        startObj.SetActive(true);
        gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        // While held over the car panel, the model turns about Y by ten times the horizontal mouse
        // axis value.
        if(Input.GetMouseButton(0) && UtilsCtrl.Instance.IsPointerOverUIObject()==TouchedType.CARPANEL) {
            touched = true;
            float x = Input.GetAxis("Mouse X") ;
            character.transform.eulerAngles -= new Vector3(0,x * 10 , 0);
        }
        if(Input.GetMouseButtonUp(0)) {
            touched = false;
        }

        // When no drag is held the model turns 2 degrees per frame; touched is cleared when the
        // mouse button is released.
        if(!touched) {
            character.transform.eulerAngles -= new Vector3(0,2,0);
        }
	}
}
