/*
 * Manages one power-up spot, where picked starts true to mean empty. spawnedPickup instantiates
 * the model and clears picked. pickedPickup destroys the model, sets picked and tells
 * PowerUpManager.
 */
using UnityEngine;

public class PowerUpController : MonoBehaviour
{
    public GameObject powerupmodel;
    public PowerUpManager manager;
    public PlayerMovement playerMovement;
    public bool picked = true;
    private GameObject model;
    
    public void spawnedPickup(){
        if (picked) {
            picked = false;
            model = Instantiate(powerupmodel, transform.position, Quaternion.identity);
        }
    }

    public void pickedPickup(){
        if (!picked) {
            picked = true;
            Destroy(model);
            manager.pickedUp();
        }
    }
    
}
