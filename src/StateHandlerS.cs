/*
 * Runs one level's countdown and scoring, redrawing the clock and collected count every frame.
 * When time runs out, both bodies are frozen, the level score is added to the shared total and a
 * result panel appears. A left click then loads the next level, or the leaderboard after a failure
 * or the last level. Other scripts read currentState and add to scoreCount and crushCount.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StateHandlerS : MonoBehaviour
{

    public const int MAX_LEVEL = 5;

    public int levelNumber;
    public const int DURING_LEVEL = 0, AFTER_LEVEL = 1;
    public int currentState;
    public int levelTime, scoreCount, crushCount, requiredScore;
    private float exactTime;
    private int time;
    private bool failed;
    public Text scoreCountText, timeText;

    public RectTransform midPanel;
    public Text panelCaption, panelInnerText;

    public CatcherS catcher;
    public BallS ball;    

    void Start()
    {
        exactTime = levelTime;
    }

    void Update()
    {
        int min = time / 60;
        int sec = time % 60;
        scoreCountText.text = " Collected: " + scoreCount;
        timeText.text = twoDigited(min) + " : " + twoDigited(sec);
        if (exactTime >= 0)
        {
            exactTime -= Time.deltaTime;
            // The cast truncates, so time reaches 0 once under one second remains; for example,
            // 0.7 gives 0.
            time = (int)exactTime;
        }
        // Switching to AFTER_LEVEL here makes the summary run only once.
        if(currentState == DURING_LEVEL && time <= 0)
        {
            catcher.rb2d.isKinematic = true;
            catcher.rb2d.velocity = Vector2.zero;
            ball.rb2d.isKinematic = true;
            ball.rb2d.velocity = Vector2.zero;
            currentState = AFTER_LEVEL;
            string txt = "Collected fruits: \t" + scoreCount + "\n";
            txt += "Wasted fruits: \t\t\t" + crushCount + "\n";
            // Each collected fruit is worth 5 and each wasted one costs 1, floored at 0, so 4
            // collected and 3 wasted give 17.
            int levelScore = Mathf.Max(5 * scoreCount - crushCount, 0);
            txt += "Level score: \t\t\t\t" + levelScore + "\n\n";
            TotalScoreS.totalScore += levelScore;
            txt += "Total score: \t\t\t\t" + TotalScoreS.totalScore;
            if (levelScore < requiredScore)
            {
                panelCaption.text = "Level Failed";
                txt = "You need at least " + requiredScore + " score\nto pass this level.\n\n" + txt;
                failed = true;
            }
            else
            {
                panelCaption.text = "Level Complete";
            }
            panelInnerText.text = txt;
            midPanel.gameObject.SetActive(true);
        }
        else if(currentState == AFTER_LEVEL && Input.GetMouseButtonDown(0))
        {
            if (failed || levelNumber == MAX_LEVEL)
            {
                SceneManager.LoadScene("Leaderboard");
            }
            else
            {
                SceneManager.LoadScene("Level" + (levelNumber + 1));
            }
        }
    }

    private string twoDigited(int num)
    {
        // Pads single digits, so 7 becomes "07".
        if (num < 10) return "0" + num;
        return num + "";
    }
}
