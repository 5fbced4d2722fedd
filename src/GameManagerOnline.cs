using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameManagerOnline : MonoBehaviour {
    /// <summary>
    /// Seat whose turn it is, 1 or 2; 0 until the first turn is given.
    /// </summary>
    private int currentPlayer;
    public static GameManagerOnline instance;
    /// <summary>
    /// This device plays mySeat; the opponent's device plays opponentSeat.
    /// </summary>
    private int mySeat, opponentSeat;
    private int maxMove = 57;
    public GameObject[] playOn;
    public GameObject nplayer_root;
    public Camera diceCam;
    /// <summary>
    /// Set false only while a roll waits for a click on one of several movable tokens.
    /// </summary>
    private bool appliedMove = true;
    public Text p1Percent, p2Percent;
    private List<PlayerController> p1, p2;
    public Image[] playerTimerFilled;
    private Coroutine timerPlayerRoutine;
    public GameObject[] playerTimer_Obj;
    public Text messageBoxText;
    private bool isCompleted;
    public GameObject loadingObj;
    /// <summary>
    /// Count of the messages this device has sent, and of the opponent's last message taken.
    /// </summary>
    private int sentCount, seenCount;
    /// <summary>
    /// listNo of the opponent's tokens captured since this device's last message, e.g. "1,3,".
    /// </summary>
    private string cutList = string.Empty;

    private void Awake() {
        instance = this;
    }

    private void Start() {
        mySeat = PlayerManager.instance.playerNo == 2 ? 2 : 1;
        opponentSeat = 3 - mySeat;
        nplayer_root.SetActive(true);
        playOn[GameData.GetPlayOnType()].SetActive(true);
        playerTimer_Obj[1].SetActive(true);
        playerTimer_Obj[2].SetActive(true);
        Invoke("GetAllPlayer", 1);
    }

    /// <summary>
    /// Seats 1 and 2 play; tokens of seats 3 and 4 are switched off. This device's tokens and die
    /// send their positions, the opponent's tokens take theirs from the server.
    /// </summary>
    private void GetAllPlayer() {
        p1 = new List<PlayerController>();
        p2 = new List<PlayerController>();
        foreach (PlayerController p in FindObjectsOfType<PlayerController>()) {
            if (p.nPlayer == 1) {
                p1.Add(p);
            } else if (p.nPlayer == 2) {
                p2.Add(p);
            } else {
                p.gameObject.SetActive(false);
                continue;
            }
            if (p.nPlayer == mySeat) {
                p.StartUpdatingPosition(false);
            } else {
                p.isOpponentMultiplayer = true;
                p.GetComponent<Image>().raycastTarget = false;
                p.StartUpdatingPosition(true);
            }
        }
        DiceHandler.instance.UpdatePieceCallBackSelf();
        StartCoroutine(GetMsgCallBack());
        SetTurn(1);
    }

    private List<PlayerController> GetPlayers(int nP) {
        return nP == 1 ? p1 : p2;
    }

    private bool CanMoveByMultipleController(List<PlayerController> plist, int moveValue) {
        int count = 0;
        foreach (PlayerController p in plist) {
            if (p.CanMoveable(moveValue)) {
                count++;
            }
        }
        if (count > 1) {
            appliedMove = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The die's report. Only a throw in this device's turn counts (the die also reports once when
    /// it is first made unclickable). One movable token moves, several wait for a click, none
    /// ends the throw.
    /// </summary>
    public void ApplyMoveToPlayer(int diceVal) {
        if (isCompleted || currentPlayer != mySeat) {
            return;
        }
        List<PlayerController> plist = GetPlayers(mySeat);
        if (CanMoveByMultipleController(plist, diceVal)) {
            EnablePlayerControllerClick();
            SetMessage("Click to move");
            return;
        }
        foreach (PlayerController p in plist) {
            if (p.CanMoveable(diceVal)) {
                p.MoveByValue(diceVal, mySeat);
                StopPlayerDiceTimer();
                return;
            }
        }
        SetMessage("No Move available");
        Invoke("ChangeTurnByPlayerController", 0.25f);
        StopPlayerDiceTimer();
    }

    private void EnablePlayerControllerClick() {
        foreach (PlayerController p in GetPlayers(mySeat)) {
            p.GetComponent<Image>().raycastTarget = true;
        }
    }

    public void ApplyMoveByPlayer(PlayerController p) {
        if (appliedMove) {
            return;
        }
        if (p.nPlayer == mySeat && p.CanMoveable(DiceHandler.dicePoint)) {
            p.MoveByValue(DiceHandler.dicePoint, mySeat);
            appliedMove = true;
            StopPlayerDiceTimer();
        } else {
            SetMessage("No Move available");
        }
    }

    /// <summary>
    /// Ends this device's throw: a 6 throws again, otherwise the opponent plays.
    /// </summary>
    public void ChangeTurnByPlayerController() {
        PassTurnTo(DiceHandler.dicePoint == 6 ? mySeat : opponentSeat);
    }

    /// <summary>
    /// Tells the opponent whose turn it is now, with the captures of this throw.
    /// </summary>
    private void PassTurnTo(int seat) {
        if (isCompleted || currentPlayer != mySeat) {
            return;
        }
        appliedMove = true;
        sentCount++;
        PlayerManager.instance.UpdateMsgCallBackSelf("Turn|" + seat + "|Count|" + sentCount + "|Cut|" + cutList);
        cutList = string.Empty;
        SetTurn(seat);
    }

    private void SetTurn(int seat) {
        if (isCompleted) {
            return;
        }
        string who = seat == mySeat ? "You" : GameData.GetOpponentName();
        if (seat == currentPlayer) {
            SetMessage(who + " get another turn");
        } else {
            SetMessage("It's " + (seat == mySeat ? "your" : who) + " turn");
        }
        currentPlayer = seat;
        SetTimerForPlayer();
        DiceHandler.instance.ChangeColorTo(currentPlayer);
        DiceHandler.instance.CanClickable = currentPlayer == mySeat;
        UpdatePlayerPercentage();
    }

    /// <summary>
    /// The opponent's tokens only carry currentRootVal, so their square is read from their seat's
    /// waypoints. A capture off a "SavePoint" sends the token home and gives another throw.
    /// </summary>
    public void CheckOverLapPlayer(int currentP, string currentStep) {
        bool overlapped = false;
        PlayerRoot root = nplayer_root.GetComponent<PlayerRoot>();
        GameObject[] path = opponentSeat == 1 ? root.p1root : root.p2root;
        foreach (PlayerController p in GetPlayers(opponentSeat)) {
            if (currentStep != "SavePoint" && path[p.currentRootVal].name == currentStep) {
                p.SetToDefaultPostion();
                cutList += p.listNo + ",";
                overlapped = true;
            }
        }
        if (overlapped) {
            PassTurnTo(mySeat);
        } else {
            ChangeTurnByPlayerController();
        }
    }

    /// <summary>
    /// Polls the opponent's messages. A message is taken once: its count must differ from the
    /// last one taken.
    /// </summary>
    private IEnumerator GetMsgCallBack() {
        while (!isCompleted) {
            WWWForm form = new WWWForm();
            form.AddField("opponentUserPost", GameData.GetOpponentEmail());
            WWW www = new WWW(PlayerManager.instance._msgcallbackLink, form);
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                ApplyMsg(www.data);
            }
            CheckForWinner(opponentSeat);
        }
    }

    private void ApplyMsg(string msg) {
        int count, seat;
        if (!(msg.StartsWith("Turn|") || msg.StartsWith("Win|")) || !msg.Contains("|Count|")) {
            return;
        }
        if (!int.TryParse(GameData.GetDataValue(msg, "|Count|"), out count) || count == seenCount) {
            return;
        }
        seenCount = count;
        // Seat 2 sends nothing before seat 1's first message, so what seat 1 reads before then is
        // left from an earlier match.
        if (mySeat == 1 && sentCount == 0) {
            return;
        }
        if (!int.TryParse(GameData.GetDataValue(msg, "|"), out seat) || seat < 1 || seat > 2) {
            return;
        }
        if (msg.StartsWith("Win|")) {
            EndMatch(seat);
            return;
        }
        foreach (string listNo in GameData.GetDataValue(msg, "|Cut|").Split(',')) {
            foreach (PlayerController p in GetPlayers(mySeat)) {
                if (p.listNo + string.Empty == listNo) {
                    p.SetToDefaultPostion();
                }
            }
        }
        if (currentPlayer == opponentSeat) {
            SetTurn(seat);
        }
    }

    private void SetTimerForPlayer() {
        if (isCompleted) {
            return;
        }
        if (timerPlayerRoutine != null) {
            StopCoroutine(timerPlayerRoutine);
        }
        timerPlayerRoutine = StartCoroutine(SetTimerToPlayer());
    }
    private void StopPlayerDiceTimer() {
        if (timerPlayerRoutine != null) {
            StopCoroutine(timerPlayerRoutine);
        }
    }
    /// <summary>
    /// The offline turn timer. When it runs out this device passes its turn, or takes the turn from
    /// an opponent that sent nothing.
    /// </summary>
    private IEnumerator SetTimerToPlayer() {
        yield return new WaitForSeconds(0f);
        playerTimerFilled[1].fillAmount = 0f;
        playerTimerFilled[2].fillAmount = 0f;
        for (int i = 0; i < 500; i++) {
            playerTimerFilled[currentPlayer].fillAmount = i / 500f;
            yield return new WaitForSeconds(0.03f);
        }
        yield return new WaitForSeconds(0.1f);
        SetMessage((currentPlayer == mySeat ? "You" : GameData.GetOpponentName()) + " run out of time");
        yield return new WaitForSeconds(1f);
        if (currentPlayer == mySeat) {
            PassTurnTo(opponentSeat);
        } else {
            SetTurn(mySeat);
        }
    }

    private void UpdatePlayerPercentage() {
        p1Percent.text = GetPercentage(p1) + "%";
        p2Percent.text = GetPercentage(p2) + "%";
    }
    private int GetPercentage(List<PlayerController> plist) {
        float movedSteps = 0;
        foreach (PlayerController p in plist) {
            movedSteps += p.currentRootVal;
        }
        return (int)(movedSteps / (maxMove * GameData.GetPlayOnType()) * 100f);
    }

    public void SetMessage(string msg) {
        messageBoxText.text = msg;
    }

    /// <summary>
    /// A seat wins when every one of its tokens is home.
    /// </summary>
    public void CheckForWinner(int nP) {
        foreach (PlayerController p in GetPlayers(nP)) {
            if (p.currentRootVal != maxMove) {
                return;
            }
        }
        EndMatch(nP);
    }

    private void EndMatch(int nP) {
        if (isCompleted) {
            return;
        }
        isCompleted = true;
        StopPlayerDiceTimer();
        DiceHandler.instance.CanClickable = false;
        GameData.SetWinner(nP == mySeat ? 1 : 2);
        sentCount++;
        PlayerManager.instance.UpdateMsgCallBackSelf("Win|" + nP + "|Count|" + sentCount);
        SetMessage(nP == mySeat ? "You Win" : GameData.GetOpponentName() + " Win");
        StartCoroutine(LoadRoomExit());
    }

    private IEnumerator LoadRoomExit() {
        diceCam.depth = 1;
        loadingObj.SetActive(true);
        // Leaves the opponent time to read the last message before ResetFields clears it.
        yield return new WaitForSeconds(3f);
        PlayerManager.instance.ResetFields();
        SceneManager.LoadScene("RoomExit");
    }

}
