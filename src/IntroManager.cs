/*
 * Steps through intro slides. Each Next click hides the current CanvasGroup, shows the next one
 * and sets the matching caption from scenetext. Next on the last slide, or Skip at any time, calls
 * EndGame.StartPlay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour
{
    public CanvasGroup IntroCanvas;
    public CanvasGroup[] scenes;
    public Button nextButton;
    public Button skipButton;
    public TextMeshProUGUI introText;
    public EndGame manager;
    private int CurrentScene = 0;
    private string[] scenetext = {"Where am I?  What happened?", "Reaper: You are dead my boy, you are in heaven","Reaper: You just had a fatal traffic accident", "Reaper: But before you go, you get a chance to say goodbye to your cute dog", "Reaper: Come back to life and spend some time with him!", "Damn that's mine!"};
    // Start is called before the first frame update
    void Start()
    {
        nextButton.onClick.AddListener(TaskOnClickNext);
        skipButton.onClick.AddListener(TaskOnClickSkip);
        introText.text = scenetext[0];

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void TaskOnClickNext(){
        // scenes and scenetext share an index, so scenes must not outnumber the six captions. With
        // six scenes, five clicks reach index 5 and the sixth click starts play.
        if(CurrentScene < scenes.Length - 1){
            scenes[CurrentScene].alpha = 0;
            CurrentScene++;
            scenes[CurrentScene].alpha = 1;
            introText.text = scenetext[CurrentScene];
        }else{
            manager.StartPlay();
        }
    }
    private void TaskOnClickSkip(){
        manager.StartPlay();
    }
}
