/*
 * Runs the menu, intro, tutorial, in-game and end screens by setting CanvasGroup alphas and
 * reordering sibling transforms, and pauses play through Time.timeScale. Start wires the buttons
 * and freezes time. StartPlay, called by IntroManager, resumes time and releases the dog. Update
 * ends the game once no bones are left, and the boolean flags gate which buttons respond in each
 * state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class EndGame : MonoBehaviour
{
    public CanvasGroup inGameGroup;
    public CanvasGroup endGameGroup;
    public CanvasGroup mainMenuGroup;
    public CanvasGroup IntroCanvasGroup;
    public CanvasGroup TutCanvasGroup;
    public TextMeshProUGUI endText;
    public TextMeshProUGUI endScoreText;
    public Button replayButton;
    public Button quitButton;
    public Button startButton;
    public Button quitButtonStart;
    public Button tutButton;
    public Transform mainTransform;
    public Transform endTransform;
    public Transform introTransform;
    public Transform tutTransform;
    public PlayerMovement playerMovement;
    public DogMovement dogMovement;
    public AdaptiveMusic music;
    public Timer timer;
    private bool replaybutton;
    private bool quitbutton = true;
    private bool startbutton = true;
    private bool tutbutton = true;
    // Start is called before the first frame update
    void Start()
    {
        replayButton.onClick.AddListener(TaskOnClickReplay);
        quitButton.onClick.AddListener(TaskOnClickQuit);
        startButton.onClick.AddListener(TaskOnClickStart);
        quitButtonStart.onClick.AddListener(TaskOnClickQuit);
        tutButton.onClick.AddListener(TaskOnClickTut);
        // Time.deltaTime is zero while timeScale is 0, so Timer and other deltaTime-driven code
        // stand still until StartPlay.
        Time.timeScale = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps firing every frame at zero bones, and each endGame call raises endGameGroup alpha
        // by 0.01, fading it in over about 100 frames.
        if (playerMovement.bonesLeft == 0) {
            endGame(true);
        }
    }

    public void endGame(bool lost) {
        Time.timeScale = 0;
        if(lost == true){
            // Whole seconds, already frozen because timeScale was just set to 0.
            int time = timer.giveTime();
            endText.text = "You lost too many bones!";
            endScoreText.text = "You survived for " + time.ToString() + " seconds";
        }
        inGameGroup.alpha = 0;
        if (endGameGroup.alpha < 1) {
            endGameGroup.alpha += 0.01f;
        }
        replaybutton = true;
        quitbutton = true;
        // From here replay and quit respond, and the tutorial button does not.
        tutbutton = false;
    }
    private void TaskOnClickReplay(){
        // replaybutton starts false, so this does nothing until endGame has run.
        if(replaybutton){
            music.Music.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            music.Music.release();
            // The reloaded scene's AdaptiveMusic.Start creates a new instance, so the current one
            // is stopped and released first to leave only one playing.
            SceneManager.LoadScene("SampleScene");
        }
    }
    private void TaskOnClickQuit(){
        if(quitbutton){
            Application.Quit();
        }
    }
    private void TaskOnClickStart(){
        if(startbutton){
            quitbutton = false;
            tutbutton = false;
            IntroCanvasGroup.alpha = 1;
            mainMenuGroup.alpha = 0;
            // Later siblings in a UI canvas draw on top, so moving the intro one place later lifts
            // it above the sibling that followed it.
            int idx = introTransform.GetSiblingIndex();
            introTransform.SetSiblingIndex(idx + 1);

        }
        
    }
    public void StartPlay(){
        Time.timeScale = 1;
        inGameGroup.alpha = 1;
        IntroCanvasGroup.alpha = 0;
        dogMovement.started = true;
        int idx = endTransform.GetSiblingIndex();
        endTransform.SetSiblingIndex(idx + 2);
    }
    private void TaskOnClickTut(){
        if(tutbutton){
            startbutton = false;
            quitbutton = false;
            TutCanvasGroup.alpha = 1;
            mainMenuGroup.alpha = 0;
            int idx = tutTransform.GetSiblingIndex();
            tutTransform.SetSiblingIndex(idx + 5);
        }
    }
}
