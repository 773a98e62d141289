/*
 * Tracks one waypoint's buried bone. boneBurried spawns a pile, and boneDigged removes it and
 * gives the player the bone back. The burriedBone checks make repeated calls do nothing.
 */
using UnityEngine;

public class WaypointController : MonoBehaviour
{
    public GameObject bonepile;
    public PlayerMovement playerMovement;
    public bool burriedBone = false;
    private GameObject pile;
    
    public void boneBurried(){
        if (burriedBone == false) {
            burriedBone = true;
            pile = Instantiate(bonepile, transform.position, Quaternion.identity);
        }
    }
    public void boneDigged(){
        if (burriedBone == true) {
            burriedBone = false;
            Destroy(pile);
            // bonesLeft is raised here directly, and addBone only restores the bone's material.
            playerMovement.bonesLeft++;
            playerMovement.setBoneText();
            playerMovement.addBone();
        }
    }
}
