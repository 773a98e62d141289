/*
 * Moves the skeleton from the Horizontal and Vertical axes through a CharacterController and
 * tracks its bones. Trigger contacts record a touched waypoint or power-up index, with 99 meaning
 * none. A waypoint is handled at once by getBone, while a power-up waits for powerUpCheck in the
 * next Update, which applies powerUpSpeed for powerUpTime seconds. DogMovement calls loseBone, and
 * WaypointController calls addBone.
 */
using UnityEngine;
using TMPro;

public class PlayerMovement : MonoBehaviour
{
    public CharacterController playerController;
    public SFX sfx;
    // The number of bones the skeleton has left before we lose the game
    public int bonesLeft = 8;
    public TextMeshProUGUI bonesText;
    public Transform[] waypoints;
    public WaypointController[] waypointControllers;
    public DogMovement dogMovement;
    public float normalSpeed = 8f;
    public float powerUpSpeed = 15f;
    public float smoothTime = 0.1f;
    public float yPosition = 1.6f;
    public bool isWalking;
    public int powerUpTime = 5;
    public Animator animator;
    public BoneScript[] bones;
    public CharacterController charactercontroller;
    public Timer timer;
    public Transform[] powerups;
    public PowerUpController[] powerupcontrollers;

    private float speed;
    private int boneCounter = 0;
    private int touchWaypoint = 99;
    private int touchPowerUp = 99;
    private bool onPowerUp;
    private int powerUpStart;
    private float smoothVelocity;
    
    void Start() {
        // With more bones than waypoints, the count drops to one below the waypoint count: 8 bones
        // and 6 waypoints give 5.
        if(bonesLeft > waypoints.Length){
            bonesLeft = waypoints.Length - 1;
        }
        setBoneText();
        speed = normalSpeed;
    }
    // Makes the player move
    void Update()
    {
        float horizontalInput = Input.GetAxisRaw("Horizontal");
        float verticalInput = Input.GetAxisRaw("Vertical");
        // Normalized so diagonal input is not faster; with no input the vector stays zero and
        // falls under the 0.1 threshold.
        Vector3 direction = new Vector3(horizontalInput, 0f, verticalInput).normalized;
        if (direction.magnitude >= 0.1f)
        {
            isWalking = true;
            // Changes the angle the player is facing so he moves in the right direction
            float targetAngle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            float angle = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle, ref smoothVelocity, smoothTime);
            transform.rotation = Quaternion.Euler(0f, angle, 0f);
            // Gets the move direction
            Vector3 moveDir = Quaternion.Euler(0f, targetAngle, 0f) * Vector3.forward;
            if (transform.position.y != yPosition) {
                // Adds half the height error as vertical motion to pull the player back toward
                // yPosition; after normalizing, the step length stays speed * deltaTime.
                moveDir.y = (yPosition - transform.position.y) * 0.5f;
            }
            speed = Mathf.Abs(speed);
            // Moves the player in the right direction
            playerController.Move(moveDir.normalized * speed * Time.deltaTime);
        } else {
            isWalking = false;
        }

        animator.SetBool("IsWalking", isWalking);
        powerUpCheck();
    }
    void OnTriggerEnter(Collider other){
        for(int i = 0; i < waypoints.Length; i++){
            // The 99 check keeps the first waypoint matched, and getBone resets it at once, so the
            // next trigger is handled again.
            if(other.transform == waypoints[i] && touchWaypoint == 99){
                touchWaypoint = i;
                getBone();
            }
        }
        for(int i = 0; i < powerups.Length; i++){
            // Only an unpicked power-up is recorded, and its index waits until powerUpCheck
            // consumes it.
            if(other.transform == powerups[i] && touchPowerUp == 99 && powerupcontrollers[i].picked == false){
                touchPowerUp = i;
                print(touchPowerUp);
            }
        }
    }

    /// <summary>
    /// boneCounter is the number of bones shown as lost and the index of the next one to hide;
    /// addBone moves it back. bonesLeft is raised separately by WaypointController.
    /// </summary>
    public void loseBone() {
        bones[boneCounter].SwitchBone(true);
        boneCounter++;
        bonesLeft--;
        setBoneText();
    }
    void getBone() {
        if(touchWaypoint != 99) {
            waypointControllers[touchWaypoint].boneDigged();
            touchWaypoint = 99;
        }
    }

    void boneMaterialCheck()
    {
        for (int i = 0; i < boneCounter; i++)
        {
             bones[i].SwitchBone(true);
        }
    }
    public void addBone()
    {
        sfx.playGetBoneSFX();
        boneCounter--;
        bones[boneCounter].SwitchBone(false);
    }

    public void setBoneText()
    {
        bonesText.text = bonesLeft.ToString();
    }

    void powerUpCheck()
    {
        if (onPowerUp == false && touchPowerUp != 99)
        {
            powerupcontrollers[touchPowerUp].pickedPickup();
            onPowerUp = true;
            powerUpStart = timer.giveTime();
            touchPowerUp = 99;
        }
        if(onPowerUp == true)
        {
            speed = powerUpSpeed;
            // Uses whole seconds from Timer, so with powerUpTime 5 a pickup at second 10 ends once
            // the time reads 16.
            if(timer.giveTime() > (powerUpStart + powerUpTime))
            {
                onPowerUp = false;
                speed = normalSpeed;
            }
        }
    }

}
