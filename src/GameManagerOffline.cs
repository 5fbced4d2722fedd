/*
 * Runs a turn-based board game on one device for up to four seats, or one seat against the
 * computer when GameData.GetNPlayer() returns 1. Start activates the chosen board, and one second
 * later GetAllPlayer sorts every PlayerController into per-seat lists and starts the turn timer. A
 * dice value enters ApplyMoveToPlayer, which moves the only movable token itself or opens a click
 * choice that ApplyMoveByPlayer completes. CheckOverLapPlayer either grants an extra roll after a
 * capture or passes control to CallbackDice to hand the turn on. The shared fields currentPlayer,
 * appliedMove, the three winner strings and isCompleted link these steps, and LevelCompleted stops
 * the timer and all turn changes.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameManagerOffline : MonoBehaviour {
    /// <summary>
    /// One-based seat whose turn it is. It selects p1 to p4 and indexes playerTimerFilled.
    /// CallbackDice can set it to 0 for an instant before incrementing it.
    /// </summary>
    private int currentPlayer = 1;
    public static GameManagerOffline instance;
    /// <summary>
    /// A token counts as finished only when its currentRootVal equals this value (see
    /// CheckForWinner). UpdatePlayerPercentage also uses it as the full distance of one token.
    /// </summary>
    private int maxMove = 57;
    /// <summary>
    /// Indexed by GameData.GetPlayOnType(), and Start activates only that entry.
    /// </summary>
    public GameObject[] playOn;
    public GameObject nplayer_root;
    public Camera diceCam;
    /// <summary>
    /// False only while a click choice is open. ApplyMoveByPlayer ignores clicks while it is true.
    /// It returns to true after a clicked move, a computer choice or a timeout.
    /// </summary>
    public bool appliedMove = true;
    public Text p1Percent, p2Percent, p3Percent, p4Percent;
    /// <summary>
    /// Filled by GetAllPlayer, which Start invokes one second late. Any method that reads these
    /// lists must run after that call, or it finds them null.
    /// </summary>
    private List<PlayerController> p1, p2, p3, p4;
    /// <summary>
    /// Every token in the scene. It is used to switch off all click targets and to look for
    /// captures.
    /// </summary>
    private PlayerController[] allPoints;
    public Image[] playerTimerFilled;
    /// <summary>
    /// Kept so that each new countdown first stops the previous one. Without this, two timers could
    /// both fire CallbackDice.
    /// </summary>
    private Coroutine timerPlayerRoutine;
    /// <summary>
    /// In a computer game, seat 2 plays itself: it rolls in CallbackDice and CheckOverLapPlayer and
    /// chooses in ChooseRandomMoveByComputer.
    /// </summary>
    private bool isComputer;
    public GameObject[] playerTimer_Obj;
    public Text messageBoxText;
    /// <summary>
    /// Seat numbers kept as text, such as "3", and compared through nP + string.Empty. Each stays
    /// null until that place is taken.
    /// </summary>
    private string firstWinner, secondWinner, thirdWinner;
    /// <summary>
    /// maddle and maddleTxt are indexed by seat number, so seat 3's medal is element 3.
    /// </summary>
    public GameObject[] maddle;
    public Text[] maddleTxt;
    public Text[] winner_LC_4, winner_LC_3, winner_LC_2;
    public GameObject levelcompleted_Page, NplayBoard_4, NplayBoard3, NplayBoard_2;
    private bool isCompleted;
    public GameObject loadingObj;
    public GameObject pause_Page;
    private JGoogleAnalytics jGoogleAnalytics;

    /// <summary>
    /// Awake runs before any Start in the scene, so the static instance is set before other objects
    /// start.
    /// </summary>
    private void Awake() {
        HideGPlus();
        instance = this;
    }
    /// <summary>
    /// Counts the tokens that can use the roll. If at least two can, it returns true and sets
    /// appliedMove to false, which opens a choice. With zero or one movable token it returns false
    /// and leaves appliedMove as it was. Example: a roll of 6 with two tokens able to move gives
    /// count 2, so the player must pick.
    /// </summary>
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
    /// Handles one roll for the current seat. With several movable tokens it waits for a click, or
    /// lets the computer pick for seat 2. Otherwise it moves the first movable token in list order,
    /// or shows a message and schedules CallbackDice. An empty seat list only stops the timer.
    /// </summary>
    public void ApplyMoveToPlayer(int diceVal) {
        switch (currentPlayer) {
            case 1:
                if (p1.Count > 0) {
                    // The early return skips StopPlayerDiceTimer, so the countdown keeps running
                    // while the player decides.
                    if (CanMoveByMultipleController(p1, diceVal)) {
                        EnablePlayerControllerClick();
                        SetMessage("Click to move");
                        return;
                    }
                    // Reaching this point means at most one token can move, so the first match in
                    // index order is the only candidate.
                    if (p1[0].CanMoveable(diceVal)) {
                        p1[0].MoveByValue(diceVal, currentPlayer);
                    } else if (p1.Count > 1 && p1[1].CanMoveable(diceVal)) {
                        p1[1].MoveByValue(diceVal, currentPlayer);
                    } else if (p1.Count > 2 && p1[2].CanMoveable(diceVal)) {
                        p1[2].MoveByValue(diceVal, currentPlayer);
                    } else if (p1.Count > 3 && p1[3].CanMoveable(diceVal)) {
                        p1[3].MoveByValue(diceVal, currentPlayer);
                    } else  {
                        SetMessage("No Move available");
                        // CallbackDice is called by name after 0.25 s, so the message is visible
                        // before the turn passes. No move happened that would trigger the handoff.
                        Invoke("CallbackDice", 0.25f);
                    }
                }
                break;
            case 2:
                if (p2.Count > 0) {
                    if (CanMoveByMultipleController(p2, diceVal)) {
                        // The computer's choice also sets appliedMove back to true, so a stray
                        // click cannot move a second token for this roll.
                        if (isComputer) {
                            ChooseRandomMoveByComputer(p2, diceVal);
                        }else {
                            EnablePlayerControllerClick();
                            SetMessage("Click to move");
                        }
                        return;
                    }
                    if (p2[0].CanMoveable(diceVal)) {
                        p2[0].MoveByValue(diceVal, currentPlayer);
                    } else if (p2.Count > 1 && p2[1].CanMoveable(diceVal)) {
                        p2[1].MoveByValue(diceVal, currentPlayer);
                    } else if (p2.Count > 2 && p2[2].CanMoveable(diceVal)) {
                        p2[2].MoveByValue(diceVal, currentPlayer);
                    } else if (p2.Count > 3 && p2[3].CanMoveable(diceVal)) {
                        p2[3].MoveByValue(diceVal, currentPlayer);
                    } else  {
                        SetMessage("No Move available");
                        Invoke("CallbackDice", 0.25f);
                    }
                }
                break;
            case 3:
                if (p3.Count > 0) {
                    if (CanMoveByMultipleController(p3, diceVal)) {
                        EnablePlayerControllerClick();
                        SetMessage("Click to move");
                        return;
                    }
                    if (p3[0].CanMoveable(diceVal)) {
                        p3[0].MoveByValue(diceVal, currentPlayer);
                    } else if (p3.Count > 1 && p3[1].CanMoveable(diceVal)) {
                        p3[1].MoveByValue(diceVal, currentPlayer);
                    } else if (p3.Count > 2 && p3[2].CanMoveable(diceVal)) {
                        p3[2].MoveByValue(diceVal, currentPlayer);
                    } else if (p3.Count > 3 && p3[3].CanMoveable(diceVal)) {
                        p3[3].MoveByValue(diceVal, currentPlayer);
                    } else {
                        SetMessage("No Move available");
                        Invoke("CallbackDice", 0.25f);
                    }
                }
                break;
            case 4:
                if (p4.Count > 0) {
                    if (CanMoveByMultipleController(p4, diceVal)) {
                        EnablePlayerControllerClick();
                        SetMessage("Click to move");
                        return;
                    }
                    if (p4[0].CanMoveable(diceVal)) {
                        p4[0].MoveByValue(diceVal, currentPlayer);
                    } else if (p4.Count > 1 && p4[1].CanMoveable(diceVal)) {
                        p4[1].MoveByValue(diceVal, currentPlayer);
                    } else if (p4.Count > 2 && p4[2].CanMoveable(diceVal)) {
                        p4[2].MoveByValue(diceVal, currentPlayer);
                    } else if (p4.Count > 3 && p4[3].CanMoveable(diceVal)) {
                        p4[3].MoveByValue(diceVal, currentPlayer);
                    } else {
                        SetMessage("No Move available");
                        Invoke("CallbackDice",0.25f);
                    }
                }
                break;
        }
        // Runs after an automatic move or a blocked roll. The next SetTimerForPlayer call starts a
        // fresh countdown.
        StopPlayerDiceTimer();
    }

    /// <summary>
    /// Turns off raycastTarget on every token's Image, then turns it on for the current seat's
    /// tokens, so only those tokens receive UI clicks. Every PlayerController needs an Image
    /// component for this to work.
    /// </summary>
    private void EnablePlayerControllerClick() {
        foreach (PlayerController p in allPoints) {
            p.GetComponent<Image>().raycastTarget = false;
        }
        switch (currentPlayer) {
            case 1:
                foreach (PlayerController p in p1) {
                    p.GetComponent<Image>().raycastTarget = true;
                }
                break;
            case 2:
                foreach (PlayerController p in p2) {
                    p.GetComponent<Image>().raycastTarget = true;
                }
                break;
            case 3:
                foreach (PlayerController p in p3) {
                    p.GetComponent<Image>().raycastTarget = true;
                }
                break;
            case 4:
                foreach (PlayerController p in p4) {
                    p.GetComponent<Image>().raycastTarget = true;
                }
                break;
        }
    }
    /// <summary>
    /// Advances the turn after a move, a blocked roll or a timeout. A roll of 6 keeps the same
    /// player, unless that roll placed them. Otherwise the number wraps from the last seat back to
    /// 1. Example with 3 players: 3 becomes 0, then the increment makes it 1.
    /// </summary>
    public void CallbackDice() {
        // Once the level is completed no turn follows, only the last move's percentage; with
        // every seat placed, the skipping below would never end.
        if (isCompleted) {
            UpdatePlayerPercentage();
            return;
        }
        // Decided before the wrap below, which can set currentPlayer to 0.
        bool passTurn = DiceHandler.dicePoint != 6 || CheckNpIsAlreadyWinner(currentPlayer);
        // In a computer game GetNPlayer() is 1, so this test passes for seat 1 as well. The inner
        // check resets only from seat 2. Example: seat 1 rolls 3, there is no reset, and the
        // increment makes it 2. Seat 2 rolls 4, it is reset to 0, and the increment makes it 1.
        if (currentPlayer >= GameData.GetNPlayer()) {
            if (passTurn) {
                if (isComputer && currentPlayer>=2) {
                    currentPlayer = 0;
                } else if(!isComputer){
                    currentPlayer = 0;
                }
            }
        }
        if(passTurn) {
            currentPlayer++;
            // Runs before the placed-seat check, and SetTimerForPlayer stops any earlier
            // countdown. A skipped seat's timer is replaced by the next recursive call's timer.
            SetTimerForPlayer();
            // Seats that have already taken a place are skipped by recursing. Each recursion
            // increments again until it reaches a seat still in play.
            if (firstWinner == currentPlayer + string.Empty || secondWinner == currentPlayer + string.Empty ||
                thirdWinner == currentPlayer + string.Empty) {
                CallbackDice();
                return;
            }
            SetMessage("it's  Player " + currentPlayer + " turn");
        } else if(DiceHandler.dicePoint == 6) {
            SetTimerForPlayer();
            SetMessage("Player " + currentPlayer + " get another turn");
        }

        // The dice colour and clickability follow the seat chosen above.
        DiceHandler.instance.ChangeColorTo(currentPlayer);
        DiceHandler.instance.CanClickable=true;
        if (isComputer && currentPlayer == 2) {
            SetMessage("It's "+GameData.GetOpponentName()+" turn");
            // The computer rolls straight away, with no click.
            DiceHandler.instance.OnClickByComputer();
        }
        if (isComputer && currentPlayer == 1) {
            SetMessage("It's your turn");
        }
        UpdatePlayerPercentage();
    }

    /// <summary>
    /// Sums currentRootVal over a seat's tokens and divides by maxMove times GetPlayOnType(). The
    /// result is truncated by the int cast. Example: with a play type of 4 the total is 228, and
    /// tokens at 57, 20, 0 and 0 give 77/228 = 33.7, which shows as 33%. A seat with no tokens
    /// keeps its old text.
    /// </summary>
    private void UpdatePlayerPercentage() {
        float movedSteps = 0;
        float totalMove = maxMove*GameData.GetPlayOnType();
        if (p1.Count > 0) {
            foreach (PlayerController p in p1) {
                movedSteps += p.currentRootVal;
            }
            p1Percent.text = (int)(movedSteps / totalMove * 100f) + "%";
        }
        movedSteps = 0;
        if (p2.Count > 0) {
            foreach (PlayerController p in p2) {
                movedSteps += p.currentRootVal;
            }
            p2Percent.text = (int)(movedSteps / totalMove * 100f) + "%";
        }
        movedSteps = 0;
        if (p3.Count > 0) {
            foreach (PlayerController p in p3) {
                movedSteps += p.currentRootVal;
            }
            p3Percent.text = (int)(movedSteps / totalMove * 100f) + "%";
        }
        movedSteps = 0;
        if (p4.Count > 0) {
            foreach (PlayerController p in p4) {
                movedSteps += p.currentRootVal;
            }
            p4Percent.text = (int)(movedSteps / totalMove * 100f) + "%";
        }

    }
    /// <summary>
    /// Groups tokens by nPlayer. Tokens whose nPlayer is outside 1 to 4 stay only in allPoints.
    /// List order follows FindObjectsOfType, and that order decides which token the automatic move
    /// in ApplyMoveToPlayer tries first.
    /// </summary>
    private void GetAllPlayer() {
        p1 = new List<PlayerController>();
        p2 = new List<PlayerController>();
        p3 = new List<PlayerController>();
        p4 = new List<PlayerController>();
        allPoints = FindObjectsOfType<PlayerController>();
        foreach (PlayerController p in allPoints) {
            if (p.nPlayer == 1) {
                p1.Add(p);
            } else if (p.nPlayer == 2) {
                p2.Add(p);
            } else if (p.nPlayer == 3) {
                p3.Add(p);
            } else if (p.nPlayer == 4) {
                p4.Add(p);
            }
        }
        SetMessage("it's Player 1 turn");
        // In a computer game the second message overwrites the first.
        if (isComputer) {
            SetMessage("it's your turn");
        }
        SetTimerForPlayer();
    }
    /// <summary>
    /// Sends home every other seat's token whose currentStepN matches currentStep, except on
    /// "SavePoint". The mover's own tokens are never touched. Any capture, however many tokens it
    /// sends home, grants one extra roll: the dice is re-enabled and the timer restarted, and
    /// CallbackDice is not called, so currentPlayer stays the same.
    /// </summary>
    public void CheckOverLapPlayer(int currentP,string currentStep) {
        bool overlapped = false;
        foreach(PlayerController p in allPoints) {
            if(p.nPlayer != currentP && p.currentStepN == currentStep) {
                if (currentStep != "SavePoint") {
                    p.SetToDefaultPostion();
                    overlapped = true;
                }
            }
        }

        if (overlapped) {
            SetMessage("Player "+currentPlayer + " Get Extra Move");
            DiceHandler.instance.CanClickable = true;
            SetTimerForPlayer();
            if (isComputer && currentPlayer == 2) {
                DiceHandler.instance.OnClickByComputer();
            }
        }else {
            CallbackDice();
        }
    }
    /// <summary>
    /// Does nothing once the level is completed, so no countdown can call CallbackDice after the
    /// end.
    /// </summary>
    public void SetTimerForPlayer() {
        if (isCompleted) {
            return;
        }
        if (timerPlayerRoutine != null) {
            StopCoroutine(timerPlayerRoutine);
        }
        timerPlayerRoutine =   StartCoroutine(SetTimerToPlayer());
    }
    public void StopPlayerDiceTimer() {
        if (timerPlayerRoutine !=null) {
            StopCoroutine(timerPlayerRoutine);
        }
    }
    /// <summary>
    /// Clears every bar, then fills the current seat's bar in 500 steps of at least 0.03 s each,
    /// which is about 15 seconds. After 1.1 s more it ends the turn. CallbackDice then keeps the
    /// same seat if the last roll was a 6.
    /// </summary>
    private IEnumerator SetTimerToPlayer() {
        yield return new WaitForSeconds(0f);
        for (int i = 0; i < playerTimerFilled.Length; i++) {
            playerTimerFilled[i].fillAmount = 0f;
        }
        for (int i = 0; i < 500; i++) {
            // Indexed by currentPlayer, so playerTimerFilled must have an element for every seat
            // number in use.
            playerTimerFilled[currentPlayer].fillAmount = i / 500f;
            yield return new WaitForSeconds(0.03f);
        }
        yield return new WaitForSeconds(0.1f);
        SetMessage("Player " + currentPlayer + " run out of time");
        yield return new WaitForSeconds(1f);
        // An unanswered choice ends with the turn, so no later click moves by this roll.
        appliedMove = true;
        CallbackDice();
    }
    /// <summary>
    /// Click handler for a token. It acts only while a choice is open. It moves the token only when
    /// the token belongs to currentPlayer and can use DiceHandler.dicePoint. A refused click leaves
    /// the choice open, so the player can click another token.
    /// </summary>
    public void ApplyMoveByPlayer(PlayerController p) {
        if (appliedMove) {
            return;
        }
        if (p.nPlayer != currentPlayer) {
            SetMessage("Oops its Player "+currentPlayer+"turn");
        }
        if(p.CanMoveable(DiceHandler.dicePoint) && p.nPlayer == currentPlayer) {
            p.MoveByValue(DiceHandler.dicePoint,currentPlayer);
            // Closes the choice before the timer stops, so further clicks for this roll are
            // ignored.
            appliedMove = true;
            StopPlayerDiceTimer();
        } else {
            SetMessage("No Move available");
        }
    }

    /// <summary>
    /// Because GetAllPlayer is delayed by one second, p1 to p4 and allPoints are null until that
    /// call runs.
    /// </summary>
    private void Start() {
        HideBanner();
        if (GameData.GetNPlayer() == 1) { //Computer enabled;
           
            Debug.Log("Playing with Computer");
            isComputer = true;
        }
        nplayer_root.SetActive(true);
        if (isComputer) {
            playOn[GameData.GetPlayOnType()].SetActive(true);
        } else {
            playOn[GameData.GetPlayOnType()].SetActive(true);
        }
      
        EnablePlayerTimer();
        Invoke("GetAllPlayer", 1);
    }

    /// <summary>
    /// Activates timer objects for seats 1 to GetNPlayer(). In a computer game that is only seat 1,
    /// so seat 2's timer is added separately.
    /// </summary>
    private void EnablePlayerTimer() {
        for(int i = 1; i <= GameData.GetNPlayer(); i++) {
            playerTimer_Obj[i].SetActive(true);
        }
        if (isComputer) {
            playerTimer_Obj[2].SetActive(true);
        }
    }

    public void SetMessage(string msg) {
        messageBoxText.text = msg;
    }
    private void Update() {
    }
   
    /// <summary>
    /// Turns the seat number into text and compares it with each of the three places.
    /// </summary>
    private bool CheckNpIsAlreadyWinner(int nP) {
        if (firstWinner == nP + string.Empty || secondWinner == nP + string.Empty || thirdWinner == nP + string.Empty) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// A seat wins only when every one of its tokens has currentRootVal equal to maxMove. A seat
    /// already placed returns early, so no seat can take two places. A non-winning seat reaches the
    /// final else branch, which only logs.
    /// </summary>
    public void CheckForWinner(int nP) {
        Debug.Log("Checking for Winner");
        bool isWinner = true;
        if (CheckNpIsAlreadyWinner(nP)) {
            Debug.Log("Already Found Winner");
            return;
        }
        switch (nP) {
            case 1:
                foreach (PlayerController p in p1) {
                    if (p.currentRootVal != maxMove) {
                        isWinner = false;
                        Debug.Log("Winner false");
                    }
                }
                break;
            case 2:
                foreach (PlayerController p in p2) {
                    if (p.currentRootVal != maxMove) {
                        isWinner = false;
                        Debug.Log("Winner false");
                    }

                }
                break;
            case 3:
                foreach (PlayerController p in p3) {
                    if (p.currentRootVal != maxMove) {
                        isWinner = false;
                        Debug.Log("Winner false");
                    }

                }
                break;
            case 4:
                foreach (PlayerController p in p4) {
                    if (p.currentRootVal != maxMove) {
                        isWinner = false;
                        Debug.Log("Winner false");
                    }

                }
                break;
        }
        Debug.Log("Winner "+isWinner);
        // The winner fills the first empty place. Example: if seat 3 finishes first, firstWinner
        // becomes "3" and medal 3 shows "1".
        if (string.IsNullOrEmpty(firstWinner) && isWinner) {
            Debug.Log("First Winner");
            firstWinner = nP + string.Empty;
            maddle[nP].SetActive(true);
            maddleTxt[nP].text = "1";
        }else if (string.IsNullOrEmpty(secondWinner) && isWinner) {
            Debug.Log("Second Winner");
            secondWinner = nP + string.Empty;
            maddle[nP].SetActive(true);
            maddleTxt[nP].text = "2";
        } else if (string.IsNullOrEmpty(thirdWinner) && isWinner) {
            Debug.Log("Third Winner");
            thirdWinner = nP + string.Empty;
            maddle[nP].SetActive(true);
            maddleTxt[nP].text = "3";
        } else {
            Debug.Log("SOme thing wrong");
        }
        if (isWinner) {
            CheckForLevelCompleted();
        }
    }

    /// <summary>
    /// The match ends when one place fewer than the seat count is filled. With the computer or two
    /// seats that is the first place, with three seats the second, and with four seats the third.
    /// </summary>
    private void CheckForLevelCompleted() {
        switch (GameData.GetNPlayer()) {
            case 1:
                Debug.Log("Computer and Player");
                if (!string.IsNullOrEmpty(firstWinner)) {
                    LevelCompleted();
                }
                break;
            case 2:
                Debug.Log("2 Player");
                if (!string.IsNullOrEmpty(firstWinner)) {
                    LevelCompleted();
                }
                break;
            case 3:
                Debug.Log("3 Player");
                if (!string.IsNullOrEmpty(secondWinner)) {
                    LevelCompleted();
                }
                break;
            case 4:
                Debug.Log("4 Player");
                if (!string.IsNullOrEmpty(thirdWinner)) {
                    LevelCompleted();
                }
                break;
        }
    }

    /// <summary>
    /// isCompleted is set first, so SetTimerForPlayer and CallbackDice stop acting. The follow-up
    /// calls are staggered: the banner ad after 0.25 s, the score after 0.5 s, and the ad after a
    /// random 1.45 to 1.65 s.
    /// </summary>
    private void LevelCompleted() {
        isCompleted = true;
        HideInGameContent();
        SoundCompleted();
        Invoke("ShowCBannerAd", 0.25f);
        SendDataToGoogle();
        ShowGPlus();
        levelcompleted_Page.SetActive(true);
        SetWinnerBoard();
        StartCoroutine(ShowAd("levelcom",1.450f,1.650f));
        UnlockAch();
        Invoke("SubmitScore", 0.5f);
        ShowBanner();
        Debug.Log("Level Completed");
        SetMessage("Level COmpleted");
    }
    private void SoundCompleted() {
        // Spawns the "tada" prefab from Resources at the main camera's position.
        GameObject click = Instantiate(Resources.Load("tada")) as GameObject;
        click.transform.position = Camera.main.transform.position;
    }

    /// <summary>
    /// Fills the result board for the seat count. In a computer game, seat "1" is the human player.
    /// Boards use index 1 upward, one entry per place.
    /// </summary>
    private void SetWinnerBoard() {
        switch (GameData.GetNPlayer()) {
            case 1:
                NplayBoard_2.SetActive(true);
               if(firstWinner == "1") {
                    winner_LC_2[1].text = "You Win";
                }else {
                    winner_LC_2[1].text = GameData.GetOpponentName() +" Win";
                }
                break;
            case 2:
                NplayBoard_2.SetActive(true);
                winner_LC_2[1].text = "Player "+firstWinner+" Win";
                break;
            case 3:
                NplayBoard3.SetActive(true);
                winner_LC_3[1].text = "Player "+firstWinner;
                winner_LC_3[2].text = "Player "+secondWinner;
                break;
            case 4:
                NplayBoard_4.SetActive(true);
                winner_LC_4[1].text = "Player "+firstWinner;
                winner_LC_4[2].text = "Player "+secondWinner;
                winner_LC_4[3].text = "Player "+thirdWinner;
                break;

        }
    }

    /// <summary>
    /// The random value picks which token index is tried first. The others follow in ascending
    /// order, and the first movable one is used. appliedMove is set to true at the end whatever
    /// happened, which closes the choice that CanMoveByMultipleController opened.
    /// </summary>
    private void ChooseRandomMoveByComputer(List<PlayerController> pController,int diceVal) {
       
        // The int overload of Random.Range excludes its upper bound.
        switch (UnityEngine.Random.Range(1,GameData.GetPlayOnType())) {
            case 0:
                if (pController.Count>0 && pController[0].CanMoveable(diceVal)) {
                    pController[0].MoveByValue(diceVal, currentPlayer);
                } else if (pController.Count>1 && pController[1].CanMoveable(diceVal)) {
                    pController[1].MoveByValue(diceVal, currentPlayer);
                } else if (pController.Count>2 && pController[2].CanMoveable(diceVal)) {
                    pController[2].MoveByValue(diceVal, currentPlayer);
                } else if (pController.Count>3 && pController[3].CanMoveable(diceVal)) {
                    pController[3].MoveByValue(diceVal, currentPlayer);
                } else {
                    SetMessage("No Move available");
                    Invoke("CallbackDice", 0.25f);
                }
                break;
            case 1:
                if (pController.Count>1 && pController[1].CanMoveable(diceVal)) {
                    pController[1].MoveByValue(diceVal, currentPlayer);
                }else if (pController.Count>0 && pController[0].CanMoveable(diceVal)) {
                    pController[0].MoveByValue(diceVal, currentPlayer);
                } else if (pController.Count>2 && pController[2].CanMoveable(diceVal)) {
                    pController[2].MoveByValue(diceVal, currentPlayer);
                } else if (pController.Count>3 && pController[3].CanMoveable(diceVal)) {
                    pController[3].MoveByValue(diceVal, currentPlayer);
                } else {
                    SetMessage("No Move available");
                    Invoke("CallbackDice", 0.25f);
                }
                break;
            case 2:
                if (pController.Count>2 && pController[2].CanMoveable(diceVal)) {
                    pController[2].MoveByValue(diceVal, currentPlayer);
                }else if (pController.Count>0 && pController[0].CanMoveable(diceVal)) {
                    pController[0].MoveByValue(diceVal, currentPlayer);
                } else if (pController.Count>1 && pController[1].CanMoveable(diceVal)) {
                    pController[1].MoveByValue(diceVal, currentPlayer);
                } else if (pController.Count>3 && pController[3].CanMoveable(diceVal)) {
                    pController[3].MoveByValue(diceVal, currentPlayer);
                } else {
                    SetMessage("No Move available");
                    Invoke("CallbackDice", 0.25f);
                }
                break;
            case 3:
                if (pController.Count>3 && pController[3].CanMoveable(diceVal)) {
                    pController[3].MoveByValue(diceVal, currentPlayer);
                } else if (pController.Count>0 && pController[0].CanMoveable(diceVal)) {
                    pController[0].MoveByValue(diceVal, currentPlayer);
                } else if (pController.Count>1 && pController[1].CanMoveable(diceVal)) {
                    pController[1].MoveByValue(diceVal, currentPlayer);
                } else if (pController.Count>2 && pController[2].CanMoveable(diceVal)) {
                    pController[2].MoveByValue(diceVal, currentPlayer);
                } else {
                    SetMessage("No Move available");
                    Invoke("CallbackDice", 0.25f);
                }
                break;
            default:
                SetMessage("No Move available");
                Invoke("CallbackDice", 0.25f);
                break;
        }
        appliedMove = true;
    }

    /// <summary>
    /// Time.timeScale is restored because the pause page sets it to 0. At 0, the scaled
    /// three-second wait in LoadMatchAgain would never end.
    /// </summary>
    public void OnRematch() {
        OnClick();
        Time.timeScale = 1;
        StartCoroutine(LoadMatchAgain());
    }
    public void OnHome() {
        OnClick();
        Time.timeScale = 1;
        StartCoroutine(LoadHome());
    }
    public void OnMoreGames() {
        if (JAdsHandler.instance) {
            JAdsHandler.instance.ShowMoreGame();
        }
    }
    /// <summary>
    /// Reloading the active scene by name rebuilds this object, so every field and the static
    /// instance start fresh.
    /// </summary>
    private IEnumerator LoadMatchAgain() {
        HideInGameContent();
        ShowBanner();
        loadingObj.SetActive(true);
        if (JAdsHandler.instance) {
            JAdsHandler.instance.HideAll();
        }
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Same sequence as LoadMatchAgain, but it loads the "Menu" scene.
    /// </summary>
    private IEnumerator LoadHome() {
        HideInGameContent();
        ShowBanner();
        loadingObj.SetActive(true);
        if (JAdsHandler.instance) {
            JAdsHandler.instance.HideAll();
        }
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("Menu");
    }
    /// <summary>
    /// The same button toggles the pause, based on whether the page is currently active.
    /// </summary>
    public void OnPause() {
        if (pause_Page.activeInHierarchy) {
            HidePausePage();
        } else {
            ShowPausePage();
        }
    }

    private void ShowPausePage() {
        OnClick();
        StartCoroutine(ShowAd("levelpas", 0f, 0f));
        HideInGameContent();
        // A timeScale of 0 also freezes the scaled WaitForSeconds in the turn timer and every
        // pending Invoke, so no turn can pass while the game is paused.
        Time.timeScale = 0;
        pause_Page.SetActive(true);
    }
    private void HidePausePage() {
        OnClick();
        Time.timeScale = 1;
        pause_Page.SetActive(false);
        ShowInGameContent();
    }

    /// <summary>
    /// Camera.depth sets the render order, and a higher depth draws later, on top. Setting 1 here
    /// and 4 in ShowInGameContent moves the dice camera behind or in front of any camera with a
    /// depth between them.
    /// </summary>
    private void HideInGameContent() {
        diceCam.depth = 1;
    }
    private void ShowInGameContent() {
        diceCam.depth = 4;
    }



    private void UnlockAch() {
        // The Unity object bool test is false for a missing or destroyed object, so the game runs
        // without the services object.
        if (JGameServices.instance) {
            JGameServices.instance.UnLockAch();
        }
    }
    private void SubmitScore() {
        if (JGameServices.instance) {
            // The submitted value comes from GameData.GetStarProgress(), not from the finishing
            // places.
            JGameServices.instance.submitScore(GameData.GetStarProgress());
        }
    }
    private void ShowCBannerAd() {
        if (JAdsHandler.instance) {
            JAdsHandler.instance.ShowCBannerAds();
        }
    }
    private void HideCBannerAd() {
        if (JAdsHandler.instance) {
            JAdsHandler.instance.HideAll();
        }
    }
    /// <summary>
    /// Waits a random time between xval and yval (the float overload includes both ends), then
    /// shows the ad only if a JAdController exists at that moment.
    /// </summary>
    private IEnumerator ShowAd(string at,float xval,float yval) {
        yield return new WaitForSeconds(UnityEngine.Random.Range(xval, yval));
        if (FindObjectOfType<JAdController>()) {
            FindObjectOfType<JAdController>().ShowAd(at);
        }
    }

    

    /// <summary>
    /// The cached reference is refreshed whenever one is found, and otherwise keeps any earlier
    /// one. The event value is PlayerPrefs "Level", which reads as 0 when the key is absent.
    /// </summary>
    private void SendDataToGoogle() {
        if (FindObjectOfType<JGoogleAnalytics>()) {
            jGoogleAnalytics = FindObjectOfType<JGoogleAnalytics>();
        }
        if (jGoogleAnalytics) {
            jGoogleAnalytics.SendView("LevelCompleted");
            jGoogleAnalytics.SetKey("SCREEN", "LevelCompleted");
            jGoogleAnalytics.SendEvent("Level", string.Empty + PlayerPrefs.GetInt("Level"), "At LevelCompleted");
        }
    }
    private void ShowGPlus() {
        if (JAdController.instance) {
            JAdController.instance.ShowGPlus();
            JAdController.instance.ChangePositionToDefaultGplus();
        }
    }

    private void HideGPlus() {
        if (JAdController.instance) {
            JAdController.instance.HideGPlus();
        }
    }
    private void ShowBanner() {
        if (JAdController.instance) {
            JAdController.instance.ShowBanner();
        }
    }
    private void HideBanner() {
        if (JAdController.instance) {
            JAdController.instance.HideBanner();
        }
    }

    /// <summary>
    /// Spawns the "Click" prefab from Resources at the main camera's position. The pause, resume,
    /// rematch and home actions all call this.
    /// </summary>
    private void OnClick() {
        GameObject click = Instantiate(Resources.Load("Click")) as GameObject;
       click.transform.position = Camera.main.transform.position;
    }

}
