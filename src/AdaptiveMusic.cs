/*
 * Drives a looping FMOD music event from the game state. Start creates and starts the instance.
 * Every frame, Update reads the player's remaining bones and the timer, maps them to the "Health",
 * "Intensity" and "Time" parameters, and pushes them to the instance. Music is public, and EndGame
 * and TutManager stop and release it before reloading the scene.
 */
using UnityEngine;

public class AdaptiveMusic : MonoBehaviour
{
    [FMODUnity.EventRef]
    public string fmodEvent;
    public FMOD.Studio.EventInstance Music;
    public PlayerMovement player;
    public Timer timer;
    float playerBonesLeft;
    float intensityVal;
    float healthVal;
    float timeVal;
    // Start is called before the first frame update
    void Start()
    {
        Music = FMODUnity.RuntimeManager.CreateInstance("event:/Music");
        Music.start();
        
        
    }

    // Update is called once per frame
    void Update()
    {   
        playerBonesLeft = Mathf.Round(player.bonesLeft);
        updateHealth();
        updateIntensity();
        updateTimer();
    }
    void updateHealth(){
        // Four bones map to 4.99, three to 3.5, and two and one to themselves; every other count,
        // including 0 and 5 to 8, falls through to 10.
        if(playerBonesLeft == 4){
            healthVal = 4.99f;
        }else if(playerBonesLeft == 3){
            healthVal = 3.5f;
        }else if(playerBonesLeft == 2){
            healthVal = 2;
        }else if(playerBonesLeft == 1){
            healthVal = 1;
        }
        else{
            healthVal = 10;
        }
        
        Music.setParameterByName("Health", healthVal);
    }
    void updateIntensity(){
        // Rises as bones are lost: 8 bones gives 0, 4 gives 50, 0 gives 100.
        intensityVal = 100 - playerBonesLeft * 12.5f;
        Music.setParameterByName("Intensity", intensityVal);
    }
    void updateTimer(){
        // Half the elapsed seconds, wrapped once: 30 s gives 15, and 120 s gives 60, then 10. With
        // one subtraction, 240 s still gives 70.
        timeVal = (float)timer.timeVar / 2;
        if(timeVal > 50){
            timeVal -= 50;
        }
        
        Music.setParameterByName("Time", timeVal);
    }
}
