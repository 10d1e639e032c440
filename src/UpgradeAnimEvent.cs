/*
 * Runs the upgrade panel's four rows: speed, power, coin bonus and offline reward, indexed 0 to 3
 * throughout. ShowUpgradeStatus looks up each current level's row in its DataCtrl table and fills
 * the texts, buttons and hint animations. It runs on Start and again after every upgrade.
 * OnBtnFunc switches the visible tab. Upgrade raises one level, saves and logs it, charges the
 * cost through the Canvas UICtrl, then refreshes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UpgradeAnimEvent : MonoBehaviour
{

    public GameObject bg;
    public GameObject firePowerAnim;
    public GameObject coinOfflineAnim;

    public GameObject fingerAnim0;
    public GameObject fingerAnim1;

    /// <summary>
    /// These are parallel per-row arrays, and each needs at least four entries because
    /// ShowUpgradeStatus writes indices 0 to 3 directly.
    /// </summary>
    public Text[] upgradeDesc;
    public Text[] upgradeValue;
    public Text[] upgradeCost;
    public Button[] upgradeBtns;
    public GameObject[] upgradeAnims;
    /// <summary>
    /// ShowSelected loops over upgradeList's length, so selects needs at least as many entries.
    /// </summary>
    public GameObject[] selects;
    public GameObject[] upgradeList;
    

    void Start()
    {
        ShowUpgradeStatus();
    }

    //顯示升级數值
    public void ShowUpgradeStatus()
    {
        upgradeDesc[0].text = DataCtrl.Instance.localizationData.speed + " [" + DataCtrl.Instance.fireSpeedLv + "]";
        upgradeDesc[1].text = DataCtrl.Instance.localizationData.power + " [" + DataCtrl.Instance.firePowerLv + "]";
        upgradeDesc[2].text = DataCtrl.Instance.localizationData.coins + " [" + DataCtrl.Instance.coinsUpgradeLv + "]";
        upgradeDesc[3].text = DataCtrl.Instance.localizationData.offline + " [" + DataCtrl.Instance.offlineCoinsLv + "]";

        // Each value is the current row scaled to a percent with one decimal, so a power of 0.25
        // prints as "25.0%". Speed is an int, so a speed of 5 prints as "500.0%".
        upgradeValue[0].text = DataCtrl.Instance.localizationData.up + (DataCtrl.Instance.fireSpeeds[DataCtrl.Instance.fireSpeedLv].speed * 100).ToString("0.0") + "%";
        upgradeValue[1].text = DataCtrl.Instance.localizationData.up + (DataCtrl.Instance.firePowers[DataCtrl.Instance.firePowerLv].power * 100).ToString("0.0") + "%";
        upgradeValue[2].text = DataCtrl.Instance.localizationData.up + (DataCtrl.Instance.coinsUpgrades[DataCtrl.Instance.coinsUpgradeLv].bonus * 100).ToString("0.0") + "%";
        upgradeValue[3].text = DataCtrl.Instance.localizationData.up + (DataCtrl.Instance.offlineCoins[DataCtrl.Instance.offlineCoinsLv].bonus * 100).ToString("0.0") + "%";

        // The cost shown is the current row's cost, which is what Upgrade charges to reach the
        // next level.
        upgradeCost[0].text = DataCtrl.Instance.fireSpeeds[DataCtrl.Instance.fireSpeedLv].cost.ToString();
        upgradeCost[1].text = DataCtrl.Instance.firePowers[DataCtrl.Instance.firePowerLv].cost.ToString();
        upgradeCost[2].text = DataCtrl.Instance.coinsUpgrades[DataCtrl.Instance.coinsUpgradeLv].cost.ToString();
        upgradeCost[3].text = DataCtrl.Instance.offlineCoins[DataCtrl.Instance.offlineCoinsLv].cost.ToString();

        // A row is buyable when its cost is at most the coin balance, so an equal amount counts as
        // affordable. firePowerAnim lights up if either of the first two rows is buyable, and
        // coinOfflineAnim does the same for the last two.
        bool enableFireSpeed = DataCtrl.Instance.fireSpeeds[DataCtrl.Instance.fireSpeedLv].cost <= DataCtrl.Instance.coinsAmount;
        upgradeBtns[0].interactable = enableFireSpeed;
        upgradeAnims[0].SetActive(enableFireSpeed);
        bool enableFirePower = DataCtrl.Instance.firePowers[DataCtrl.Instance.firePowerLv].cost <= DataCtrl.Instance.coinsAmount;
        upgradeBtns[1].interactable = enableFirePower;
        upgradeAnims[1].SetActive(enableFirePower);
        firePowerAnim.SetActive(enableFireSpeed || enableFirePower);

        //是否顯示升級手指
        if (DataCtrl.Instance.fireSpeedLv < 5 || DataCtrl.Instance.firePowerLv < 5)
        {
            // The hint finger stays while either level is below 5, whether or not that upgrade is
            // affordable.
            fingerAnim0.SetActive(true);
        }
        else
        {
            fingerAnim0.SetActive(false);
        }

        bool enableCoinUpgrades = DataCtrl.Instance.coinsUpgrades[DataCtrl.Instance.coinsUpgradeLv].cost <= DataCtrl.Instance.coinsAmount;
        upgradeBtns[2].interactable = enableCoinUpgrades;
        upgradeAnims[2].SetActive(enableCoinUpgrades);
        bool enableOfflineCoins = DataCtrl.Instance.offlineCoins[DataCtrl.Instance.offlineCoinsLv].cost <= DataCtrl.Instance.coinsAmount;
        upgradeBtns[3].interactable = enableOfflineCoins;
        upgradeAnims[3].SetActive(enableOfflineCoins);
        coinOfflineAnim.SetActive(enableCoinUpgrades || enableOfflineCoins);
        //是否顯示升級手指
        if (DataCtrl.Instance.coinsUpgradeLv < 5 || DataCtrl.Instance.offlineCoinsLv < 5)
        {
            fingerAnim1.SetActive(true);
        }
        else
        {
            fingerAnim1.SetActive(false);
        }

    }

    private void ShowSelected(int idx)
    {
        if (!bg.activeInHierarchy)
        {
            bg.SetActive(true);
        }
        // The Animator must be on this same object; each selection fires AnimTrigger and sets
        // AnimState to 0.
        GetComponent<Animator>().SetTrigger("AnimTrigger");
        GetComponent<Animator>().SetInteger("AnimState", 0);

        // Every tab and highlight is hidden first so that only idx stays visible; an idx outside
        // the arrays throws after all of them are already hidden.
        for (int i = 0; i < upgradeList.Length; i++)
        {
            selects[i].SetActive(false);
            upgradeList[i].SetActive(false);
        }
        selects[idx].SetActive(true);
        upgradeList[idx].SetActive(true);
    }

    //道具按鈕事件 type -> 0:射速 1:攻擊力 2:金幣比例 3:離線獎勵
    public void OnBtnFunc(int type)
    {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        ShowSelected(type);
    }

    //升級功能 type -> 0:射速 1:攻擊力 2:金幣比例 3:離線獎勵
    public void Upgrade(int type)
    {
        // The sound plays before the cap check, so a press at the top level still sounds.
        AudioCtrl.Instance.PlaySfx(AudioType.UIUPGRADE);

        int level = 0;
        int cost = 0;
        // Coins are not checked here; ShowUpgradeStatus disables the buttons whose cost exceeds
        // the balance. A type outside 0 to 3 matches no case, so cost stays 0 and the code below
        // charges nothing but still saves and refreshes.
        switch (type)
        {
            case 0:
                level = DataCtrl.Instance.fireSpeedLv;
                // At the table's last index the method returns before charging or saving. For
                // example, with 10 rows, level 9 stops here, while level 2 charges
                // fireSpeeds[2].cost and becomes level 3.
                if (level >= (int)DataCtrl.Instance.fireSpeeds.Count - 1) return;
                cost = DataCtrl.Instance.fireSpeeds[level].cost;
                level++;
                DataCtrl.Instance.fireSpeedLv = level;
                DataCtrl.Instance.WriteUserLocalIntData(DataObject.FIRESPEEDLV, DataCtrl.Instance.fireSpeedLv);
                GACtrl.Instance.LogUpgradeDesignEventStart("Speed", level);
                // The text pulses to 1.2 and back over 0.04 seconds. Its scale is reset first, and
                // a pulse that is already running is not restarted.
                if (!DOTween.IsTweening(upgradeValue[0].transform))
                {
                    upgradeValue[0].transform.localScale = Vector3.one;
                    Sequence seq = DOTween.Sequence();
                    seq.Append(upgradeValue[0].transform.DOScale(1.2f, 0.02f));
                    seq.Append(upgradeValue[0].transform.DOScale(1.0f, 0.02f));
                    seq.Play();
                }
                break;
            case 1:
                level = DataCtrl.Instance.firePowerLv;
                // This case and the two after it repeat the speed case, each with its own level,
                // table, save key and analytics label.
                if (level >= (int)DataCtrl.Instance.firePowers.Count - 1) return;
                cost = DataCtrl.Instance.firePowers[level].cost;
                level++;
                DataCtrl.Instance.firePowerLv = level;
                DataCtrl.Instance.WriteUserLocalIntData(DataObject.FIREPOWERLV, DataCtrl.Instance.firePowerLv);
                GACtrl.Instance.LogUpgradeDesignEventStart("Fire", level);
                if (!DOTween.IsTweening(upgradeValue[1].transform))
                {
                    upgradeValue[1].transform.localScale = Vector3.one;
                    Sequence seq = DOTween.Sequence();
                    seq.Append(upgradeValue[1].transform.DOScale(1.2f, 0.02f));
                    seq.Append(upgradeValue[1].transform.DOScale(1.0f, 0.02f));
                    seq.Play();
                }
                break;
            case 2:
                level = DataCtrl.Instance.coinsUpgradeLv;
                if (level >= (int)DataCtrl.Instance.coinsUpgrades.Count - 1) return;
                cost = DataCtrl.Instance.coinsUpgrades[level].cost;
                level++;
                DataCtrl.Instance.coinsUpgradeLv = level;
                DataCtrl.Instance.WriteUserLocalIntData(DataObject.COINSUPGRADELV, DataCtrl.Instance.coinsUpgradeLv);
                GACtrl.Instance.LogUpgradeDesignEventStart("Coins", level);
                if (!DOTween.IsTweening(upgradeValue[2].transform))
                {
                    upgradeValue[2].transform.localScale = Vector3.one;
                    Sequence seq = DOTween.Sequence();
                    seq.Append(upgradeValue[2].transform.DOScale(1.2f, 0.02f));
                    seq.Append(upgradeValue[2].transform.DOScale(1.0f, 0.02f));
                    seq.Play();
                }
                break;
            case 3:
                level = DataCtrl.Instance.offlineCoinsLv;
                if (level >= (int)DataCtrl.Instance.offlineCoins.Count - 1) return;
                cost = DataCtrl.Instance.offlineCoins[level].cost;
                level++;
                DataCtrl.Instance.offlineCoinsLv = level;
                DataCtrl.Instance.WriteUserLocalIntData(DataObject.OFFLINECOINSLV, DataCtrl.Instance.offlineCoinsLv);
                GACtrl.Instance.LogUpgradeDesignEventStart("Offline", level);
                if (!DOTween.IsTweening(upgradeValue[3].transform))
                {
                    upgradeValue[3].transform.localScale = Vector3.one;
                    Sequence seq = DOTween.Sequence();
                    seq.Append(upgradeValue[3].transform.DOScale(1.2f, 0.02f));
                    seq.Append(upgradeValue[3].transform.DOScale(1.0f, 0.02f));
                    seq.Play();
                }
                break;
        }

        // The cost is deducted by passing it negated to the UICtrl on the object named Canvas, and
        // the data is then saved; both calls need that object to exist.
        GameObject.Find("Canvas").GetComponent<UICtrl>().AddCoins(-cost, false);
        GameObject.Find("Canvas").GetComponent<UICtrl>().SaveData();
        // The panel is refreshed last so that the labels, costs and buyable states show the new
        // level and balance.
        ShowUpgradeStatus();
    }

}
