using UnityEngine;
using UnityEngine.UI;

public class PowerScript : MonoBehaviour
{
    /// <summary>
    /// These thresholds are compared against impulse divided by the fixed step.
    /// </summary>
    public static float cubeCollisionBlowupForce = 200000;
    public static float cubeCollisionSoundForce = 50000;

    public static float pillEnergy = 50000;
    public static int pills = 6;
    public static float pilltimeout = 2;
    
    RectTransform rt;
    
    /// <summary>
    /// Static values persist across scene loads, and Restart resets them.
    /// </summary>
    public static float maxPower = 1000000;
    public static float power = 500000;
    public static float energyPerSize = 10000;


    public int zeroleft = 5;
    public int maxleft = 396;

    float curPower = power;

    float curSize = 0;
    float curScore = 0;

    public static void addPower(float amount)
    {
        power += amount;
        if (power > maxPower)
        {
            // Overflowing the bar grows the bar and the ball by 10 percent and keeps 70 percent of
            // power: 1,050,000 becomes 735,000 against a new maximum of 1,100,000.
            maxPower *= 1.1f;
            Player.size *= 1.1f;

            AudioSource.PlayClipAtPoint(Main.clips[3], Player.myPlayer.transform.position);

            power *= 0.7f;
        }

        
    }

    public Text scoreText, ballSizeText;

    public CanvasGroup gameOver;

    public Text tutpower, tutsmash, tutpickup, tutgrow, tutscore, tutrclick;

    void Start()
    {
        rt = GetComponent<RectTransform>();
    }

    void Update()
    {
        //tutorial

        // Tips hide one by one, 5 seconds apart. Time.time counts from application start, so after
        // a restart they stay hidden.
        if (Time.time > 5) tutpower.color = new Color32(1, 1, 1, 0);
        if (Time.time > 10) tutsmash.color = new Color32(1, 1, 1, 0);
        if (Time.time > 15) tutpickup.color = new Color32(1, 1, 1, 0);
        if (Time.time > 20) tutgrow.color = new Color32(1, 1, 1, 0);
        if (Time.time > 25) tutscore.color = new Color32(1, 1, 1, 0);
        if (Time.time > 30) tutrclick.color = new Color32(1, 1, 1, 0);

        // end tutorial

        if (Player.gameOver) return;

        Player.score += Time.deltaTime; // gain score while alive

        // Drain scales with size: size 1 loses 10000 per second, so the starting 500000 lasts 50
        // seconds without pickups.
        power -= Player.size * energyPerSize * Time.deltaTime; // energy loss

        //power tracker
        if (curPower != power)
        {
            // Full bar width is 391 units, and the ratio is clamped at 1.
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Min(power / maxPower, 1) * 391);
            curPower = power;
        }

        if(power <= 0) // GAME OVER
        {
            // Every gameplay script checks this shared flag before acting.
            Player.gameOver = true;

            gameOver.alpha = 1;
            gameOver.interactable = true;
        }

        //ball size tracker
        if(curSize != Player.size)
        {
            curSize = Player.size;

            ballSizeText.text = Player.size.ToString("#.00");
        }

        //score tracker
        if (curScore != Player.score)
        {
            curScore = Player.score;

            scoreText.text = Mathf.RoundToInt(Player.score).ToString();
        }
    }
}
