/*
 * A NavMesh dog that alternates between chasing the player and carrying a bone to a random free
 * waypoint. Once started is set, Update steers toward currentDest every frame. Enough frames
 * inside stopping distance trigger GrabBone at the player or BurryBone at the waypoint. The bone's
 * visibility and the animator's HasBone flag follow hasBone.
 */
using UnityEngine;

public class DogMovement : MonoBehaviour
{
    public UnityEngine.AI.NavMeshAgent navMeshAgent;
    public Transform[] waypoints;
    public Transform player;
    public PlayerMovement playerMovement;
    public WaypointController[] waypointControllers;
    public bool started = false;
    public Transform currentDest;
    public int WaitTime = 1000000;
    public BoneScript bone;
    public SFX sfx;
    public Animator animator;
    private bool hasBone = false;
    private int timer = 0;
    private int touched = 0;
    private int random;

    void Start(){
        currentDest = player;
    }
    // Update is called once per frame
    void Update()
    {
        if (started) {
            navMeshAgent.SetDestination(currentDest.position);
            // touched counts frames spent inside stopping distance and is reset only by a
            // completed grab or burial, so the nine frames needed need not be consecutive.
            if (hasBone) {
                bone.SwitchBone(false);
                if(navMeshAgent.remainingDistance < navMeshAgent.stoppingDistance){
                    touched++;
                    if(touched > 8){
                        BurryBone();
                    }
                }
            }else{
                bone.SwitchBone(true);
                if(navMeshAgent.remainingDistance < navMeshAgent.stoppingDistance){
                    touched++;
                    if(touched > 8){
                        GrabBone();
                    }
                }
            }
        }

        
        animator.SetBool("HasBone", hasBone);
    }

    /// <summary>
    /// Picks random waypoints, recursing until one has no buried bone, and only then takes a bone
    /// from the player. With bonesLeft at 0 nothing changes, so the check repeats each frame.
    /// </summary>
    void GrabBone() {
        if(playerMovement.bonesLeft > 0) {
            sfx.playBiteSFX();
            hasBone = true;
            // Kept in a field because BurryBone later marks this same waypoint.
            random = Random.Range(0, waypoints.Length);
            if(waypointControllers[random].burriedBone == false){
                currentDest = waypoints[random];
                touched = 0;
                playerMovement.loseBone();
            }else{
                GrabBone();
            }
        }
    }
    
    void BurryBone() {
        sfx.playDigSFX();
        hasBone = false;
        waypointControllers[random].boneBurried();
        // Counts timer up to WaitTime (1,000,000 by default) inside this call before the dog turns
        // back to the player.
        do{
            timer++;    
        }while(timer < WaitTime);
        timer = 0;
        currentDest = player;
        touched = 0;
    }
}
