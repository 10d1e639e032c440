using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match panel: starts an endless run against robots (ioMode 1) and shows the live ranking by
/// damage dealt of the car among them, keeping the player's rank for the end of the run.
/// </summary>
public class IOGame : MonoBehaviour
{
    public GameObject startPanel;
    public GameObject rankingPanel;
    public Text[] rankRows;
    public Text matchTitle;
    public int robots = 4;

    private List<PlayerData> players = new List<PlayerData>();
    private float matchStartTime;

    void Start()
    {
        matchTitle.text = DataCtrl.Instance.localizationData.modeMatch;
    }

    public void OnBtnStart()
    {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        DataCtrl.Instance.ioMode = 1;
        DataCtrl.Instance.currentMode = (int)GameMode.ENDLESS;
        GameObject.Find("Canvas").GetComponent<UICtrl>().ChangeMode();
        startPanel.SetActive(false);
        GameObject.Find("ScriptsMgr").GetComponent<MyGame>().StartGame();
    }

    public void OnBtnClose()
    {
        AudioCtrl.Instance.PlaySfx(AudioType.UISELECT);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each robot's damage rate is fixed at the start around what a car like the player's lands in
    /// ordinary play, about half its Dps, so any of them may lead and the player's play sets the place.
    /// </summary>
    public void ShowMatchUI()
    {
        gameObject.SetActive(true);
        startPanel.SetActive(false);
        rankingPanel.SetActive(true);
        if (players.Count > 0)
        {
            return;
        }
        matchStartTime = Time.time;
        PlayerData me = new PlayerData();
        me.playerName = DataCtrl.Instance.localizationData.yourRank;
        me.isMe = true;
        players.Add(me);
        List<RobotName> names = new List<RobotName>(DataCtrl.Instance.robotNames);
        for (int i = 0; i < robots; i++)
        {
            RobotName robot = names[Random.Range(0, names.Count)];
            names.Remove(robot);
            PlayerData data = new PlayerData();
            data.playerId = robot.id;
            data.playerName = robot.name;
            data.dps = DataCtrl.Instance.GetDps() / 2 * Random.Range(0.5f, 1.5f);
            players.Add(data);
        }
    }

    void Update()
    {
        if (players.Count == 0 || DataCtrl.Instance.ioMode != 1)
        {
            return;
        }
        MyGame game = GameObject.Find("ScriptsMgr").GetComponent<MyGame>();
        if (game.GetStatus() != GameStatus.GAMING)
        {
            return;
        }
        float time = Time.time - matchStartTime;
        for (int i = 0; i < players.Count; i++)
        {
            PlayerData data = players[i];
            data.lifeTime = Mathf.FloorToInt(time);
            if (data.isMe)
            {
                data.dps = game.GetEnemyNumKilled() / Mathf.Max(time, 1);
                data.score = Mathf.FloorToInt(game.GetEnemyNumKilled());
            }
            else
            {
                data.score = Mathf.FloorToInt(data.dps * time);
            }
            players[i] = data;
        }
        // Highest score first; the player keeps the better place on a tie.
        players.Sort((a, b) => a.score != b.score ? b.score.CompareTo(a.score) : b.isMe.CompareTo(a.isMe));
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].isMe)
            {
                DataCtrl.Instance.playerRank = i + 1;
            }
            if (i < rankRows.Length)
            {
                rankRows[i].text = (i + 1) + ". " + players[i].playerName + " " + players[i].score
                    + (players[i].isMe ? " (" + game.GetEnemyKilled() + ")" : string.Empty);
            }
        }
    }
}
