/*
 * Counts a start value down by scaled frame time and shows it as minutes and seconds. Once 0.2
 * seconds or less remain, it freezes time and shows the game-over object.
 */
using UnityEngine;
using TMPro;

public class Timer : MonoBehaviour
{


    public float timeValue;
    public TextMeshProUGUI timeText;
    public GameObject gameOver;
    // Start is called before the first frame update
    void Start()
    {
        gameOver = GameObject.FindGameObjectWithTag("GameOver");
    }

    // Update is called once per frame
    private void Update()
    {
        if (timeValue > 0)
        {
            timeValue -= Time.deltaTime;
        }
        else
        {
            timeValue = 0;
        }
        DisplayTime(timeValue);
        if (timeValue <= 0.2f)
        {

            Time.timeScale = 0;
            gameOver.SetActive(true);

        }


    }
    void DisplayTime(float timeToDisplay)
    {
        if (timeToDisplay < 0)
        {
            timeToDisplay = 0;
        }
        // For example, 125.7 seconds gives 2 minutes and 5 seconds, shown as 02:05.
        float minutes = Mathf.FloorToInt(timeToDisplay / 60);
        float seconds = Mathf.FloorToInt(timeToDisplay % 60);
        timeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);

    }

   
}
