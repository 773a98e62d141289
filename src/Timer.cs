using UnityEngine;
using TMPro;

public class Timer : MonoBehaviour
{
    public TextMeshProUGUI timerText;
    public double timeVar = 0;
    public int displayTime;
    // Start is called before the first frame update
    void Start() {
        
    }
    // Update is called once per frame
    void Update()
    {
        // Uses scaled time, so it stops while Time.timeScale is 0.
        timeVar += 1 * Time.deltaTime;
        displayTime = (int) timeVar;
        timerText.text = displayTime.ToString();
    }
    /// <summary>
    /// Whole seconds, truncated, e.g. 12.9 gives 12.
    /// </summary>
    public int giveTime(){
        return displayTime;
    }
}
