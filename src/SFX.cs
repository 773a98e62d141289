/*
 * Plays the game's sound effects. Other scripts call the dig, bite, potion and bone-pickup
 * methods. Update adds ambient thunder and crows at random once more than five seconds of timer
 * have passed.
 */
using UnityEngine;

public class SFX : MonoBehaviour
{
    public AudioSource digSFX;
    public AudioSource biteSFX;
    public AudioSource potionSFX;
    public AudioSource getBoneSFX;
    public AudioSource thunder1SFX;
    public AudioSource thunder2SFX;
    public AudioSource thunder3SFX;
    public AudioSource crow1SFX;
    public AudioSource crow2SFX;
    public AudioSource crow3SFX;
    public Timer timer;
    public void playDigSFX()
    {
        digSFX.Play();
    }
    public void playBiteSFX()
    {
        biteSFX.Play();
    }
    public void playPotionSFX()
    {
        potionSFX.Play();
    }
    public void playGetBoneSFX()
    {
        getBoneSFX.Play();
    }
    public void playThunder1SFX()
    {
        thunder1SFX.Play();
    }
    public void playThunder2SFX()
    {
        thunder2SFX.Play();
    }
    public void playThunder3SFX()
    {
        thunder3SFX.Play();
    }
    public void playCrow1SFX()
    {
        crow1SFX.Play();
    }
    public void playCrow2SFX()
    {
        crow2SFX.Play();
    }
    public void playCrow3SFX()
    {
        crow3SFX.Play();
    }
    public void randomCrow()
    {
        // The float overload of Random.Range includes 4, so truncation almost always gives 1, 2 or
        // 3. The rare 4 hits default and plays nothing.
        float rand2 = Random.Range(1f, 4f);
        switch ((int) rand2)
        {
            case 1: playCrow1SFX(); break;
            case 2: playCrow2SFX(); break;
            case 3: playCrow3SFX(); break;
            default: break;
        }
    }
    public void randomThunder()
    {
        float rand2 = Random.Range(1f, 4f);
        switch ((int)rand2)
        {
            case 1: playThunder1SFX(); break;
            case 2: playThunder2SFX(); break;
            case 3: playThunder3SFX(); break;
            default: break;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // A rand1 below 0.11 (about 0.55% per frame) plays thunder, and 0.11 up to 0.15 (about
        // 0.2%) plays a crow. At 60 frames per second that is roughly one thunder every 3 seconds
        // and one crow every 8.
        float rand1 = Random.Range(0.0f, 20.0f);
        // timeVar does not advance while timeScale is 0, so the ambient sounds wait for five
        // seconds of actual play.
        if (timer.timeVar > 5)
        {
            if (rand1 < 0.11)
            {
                randomThunder();
            }

            else if (rand1 < 0.15)
            {
                randomCrow();
            }
        }
    }
}
