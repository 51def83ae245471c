/*
 * Runs the game as a four-state machine: main menu, a hold-to-start countdown, the run, and a
 * result screen. gotoState hides the panel of the state being left and then sets up the new one.
 * Update reads the finger's hit flag each frame, advances the timers and picks transitions. Every
 * frame ends by pushing speed to the world, so the zero speed set in the menu and end states stops
 * the scroll.
 */
using UnityEngine;
using UnityEngine.UI;

public class State : MonoBehaviour
{
    private const float BaseSpeed = .4f;
    private const float SpeedProgression = .03f;

    public GameObject mainMenuUI;
    public GameObject waitForStartUI;
    public GameObject runUI;
    public GameObject endUI;
    public Finger finger;
    public World world;

    public Text waitForStartCountdown;
    public Text runScore;
    public Text endScore;

    private _State state;
    private float aliveTime;
    private float stateTime;
    private int score;
    private float speed;

    private void Start()
    {
        gotoState(_State.MainMenu);
    }

    private void gotoState(_State newState)
    {
        // state still holds the old value here; on the first call from Start it is the enum
        // default MainMenu, so mainMenuUI is switched off and then straight back on.
        switch (state)
        {
            case _State.MainMenu:
                mainMenuUI.SetActive(false);
                break;
            case _State.WaitForStart:
                waitForStartUI.SetActive(false);
                break;
            case _State.Run:
                runUI.SetActive(false);
                break;
            case _State.End:
                endUI.SetActive(false);
                break;
        }

        state = newState;
        stateTime = 0;

        switch (state)
        {
            case _State.MainMenu:
                mainMenuUI.SetActive(true);
                speed = 0;
                score = 0;
                break;
            case _State.WaitForStart:
                finger.SetLock(false);
                aliveTime = 0;
                waitForStartCountdown.gameObject.SetActive(false);
                waitForStartUI.SetActive(true);
                break;
            case _State.Run:
                aliveTime = 0;
                runScore.text = string.Empty;
                runUI.SetActive(true);
                break;
            case _State.End:
                finger.SetLock(true);
                speed = 0;
                endScore.text = score + " pts";
                endUI.SetActive(true);
                break;
        }
    }

    private void Update()
    {
        var somehit = finger.Hitting;
        stateTime += Time.deltaTime;

        switch (state)
        {
            case _State.MainMenu:
                if (Input.GetMouseButtonDown(0))
                    gotoState(_State.WaitForStart);
                break;
            case _State.WaitForStart:
                // The one-second hold starts over whenever the button is released or the finger
                // touches a wall.
                if (Input.GetMouseButton(0) && !somehit)
                    aliveTime += Time.deltaTime;
                else
                    aliveTime = 0;
                if (aliveTime > 1)
                    gotoState(_State.Run);
                else
                {
                    waitForStartCountdown.text = (1 - aliveTime).ToString("0.0") + " sec";
                    waitForStartCountdown.gameObject.SetActive(Input.GetMouseButton(0));
                }
                break;
            case _State.Run:
                aliveTime += Time.deltaTime;
                if (somehit)
                    gotoState(_State.End);
                else
                {
                    // Score grows exponentially from zero; after 10 s it is (int)(100*1.05^10) -
                    // 100 = 162 - 100 = 62.
                    score = (int) (100*Mathf.Pow(1.05f, aliveTime))-100;
                    // Speed rises linearly, e.g. .4 + 10*.03 = .7 after 10 s.
                    speed = BaseSpeed + aliveTime*SpeedProgression;
                    runScore.text = score + " pts";
                }
                break;
            case _State.End:
                // The result stays up for at most five seconds, and a click ends it early only
                // once half a second has passed.
                if (stateTime > 5 || (stateTime > .5f && Input.GetMouseButtonDown(0)))
                    gotoState(_State.WaitForStart);
                break;
        }

        world.SetSpeed(speed);
    }

    private enum _State
    {
        MainMenu,
        WaitForStart,
        Run,
        End,
    }
}
