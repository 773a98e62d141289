/*
 * Steps through tutorial images, pairing each with a caption from tuttext. After the last image,
 * Next stops and releases the FMOD music and reloads SampleScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class TutManager : MonoBehaviour
{
    public CanvasGroup IntroCanvas;
    public CanvasGroup[] images;
    public Button nextButton;
    public TextMeshProUGUI tutText;
    public EndGame manager;
    public AdaptiveMusic music;
    private int CurrentImage = 0;
    private string[] tuttext = {"You control this skeleton character, walk with the WASD keys.","This is your dog, he will come to grab you bones. If he grabs a bone it will dissapear from the skeleton.", "The dog will burry the bones like this, walk over it to get you bone back.","In the lower left coner of the screen you can see the amount of bones you have left before you fall apart.", "On the top of the screen you can see how long you have survived.", "These are speedpotions, you can pick one up by touching it after which you will be faster for a few seconds."};
    // Start is called before the first frame update
    void Start()
    {
        nextButton.onClick.AddListener(TaskOnClickNext);
        tutText.text = tuttext[0];
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void TaskOnClickNext(){
        // images and tuttext share an index, so images must not outnumber the six captions.
        if(CurrentImage < images.Length - 1){
            images[CurrentImage].alpha = 0;
            CurrentImage++;
            images[CurrentImage].alpha = 1;
            tutText.text = tuttext[CurrentImage];
        }else{
            // The reloaded scene's AdaptiveMusic.Start creates another instance, so this one is
            // stopped and released first to leave only one playing.
            music.Music.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            music.Music.release();
            SceneManager.LoadScene("SampleScene");
        }
    }
}
