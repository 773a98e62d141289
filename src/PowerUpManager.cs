using UnityEngine;

public class PowerUpManager : MonoBehaviour
{
    public PowerUpController[] powerupcontrollers;
    public SFX sfx;
    public Timer timer;
    public int SpawnedAmount = 0;
    public int SpawnTime = 20;
    private float timeOutTimer = 0;
    private int timeOutTime = 10;
    private int displayTime;
    
    // Update is called once per frame
    void Update()
    {
        displayTime = timer.giveTime();
        // Spawns on seconds one past a multiple of SpawnTime (21, 41, 61 for 20). The ten-second
        // timeout keeps one second from spawning repeatedly.
        if (displayTime % SpawnTime == 1 && timeOutTimer > timeOutTime) {
            spawnRandomPowerUp();
            timeOutTimer = 0;
        }
        timeOutTimer += Time.deltaTime;
    }

    /// <summary>
    /// Retries recursively until it hits an empty slot; the count check means one should exist.
    /// </summary>
    public void spawnRandomPowerUp(){
        if(SpawnedAmount < powerupcontrollers.Length){
            int rand = Random.Range(0, powerupcontrollers.Length);
            if(powerupcontrollers[rand].picked == false){
                spawnRandomPowerUp();
            } else {
                powerupcontrollers[rand].spawnedPickup();
                SpawnedAmount++;
            }
        }
    }

    public void pickedUp(){
        SpawnedAmount--;
        sfx.playPotionSFX();
    }
}
