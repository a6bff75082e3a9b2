/*
 * Shows the leaderboard after a run. The run's total score is taken on start, then Enter submits a
 * name that is stored in PlayerPrefs, and the board is rebuilt, sorted and printed. Right click
 * returns to the main menu.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LeaderboardHandlerS : MonoBehaviour
{
    public const int MAX_ENTRIES = 6;

    public Text leaderboardText, lowerText;
    public InputField inputField;

    private int playerScore;

    void Start()
    {
        playerScore = TotalScoreS.totalScore;
        // Clearing the static total means the next run starts from zero.
        TotalScoreS.totalScore = 0;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(1)) // right click
        {
            SceneManager.LoadScene("MainMenu");
        }

        if (Input.GetKeyDown(KeyCode.Return) && inputField.gameObject.activeSelf)
        {
            string playerName = inputField.text;
            // Names starting with a digit are refused, which keeps them apart from the
            // digit-string keys that index the name list.
            for (int i = 0; i <= 9; i++)
            {
                if (playerName.StartsWith(i.ToString()))
                {
                    inputField.text = string.Empty;
                    leaderboardText.text = "\n\n\nYour name cannot start with a number";
                    return;
                }
            }
            // This name wipes every stored entry instead of saving one.
            if(playerName == "CLEAR ALL" || playerName == "clear all")
            {
                PlayerPrefs.DeleteAll();
            }
            else
            {
                setupLeaderBoard(playerName);
            }
            inputField.gameObject.SetActive(false);
            lowerText.text = "RIGHT CLICK to go back...";
        }
    }

    void setupLeaderBoard(string playerName)
    {
        int i = 0;
        string curr;
        bool existing = false;
        
        // if already existing player just update max score
        // if new player add to pprefs
        do
        {
            // Names live under keys "0", "1", ... until a missing key returns "NaN", and each name
            // is also the key of its best score. With names at 0 and 1, the loop stops after
            // reading key 2 with i at 3, so a new name goes to key 2.
            curr = PlayerPrefs.GetString(i++.ToString(), "NaN");
            if (curr == playerName)
            {
                // A returning player keeps the higher of this score and the stored one.
                PlayerPrefs.SetInt(playerName, Mathf.Max(playerScore, PlayerPrefs.GetInt(playerName, -1)));
                existing = true;
                break;
            }
        } while (curr != "NaN");
        if (!existing)
        {
            PlayerPrefs.SetString((i - 1).ToString(), playerName);
            PlayerPrefs.SetInt(playerName, playerScore);
        }

        // get from pprefs to list<pair<name, score>>
        List<KeyValuePair<string, int>> board = new List<KeyValuePair<string, int>>();
        i = 0;
        do
        {
            curr = PlayerPrefs.GetString(i++.ToString(), "NaN");
            if (curr != "NaN")
            {
                int score = PlayerPrefs.GetInt(curr, -2);
                board.Add(new KeyValuePair<string, int>(curr, score));
            }
        } while (curr != "NaN");
        board.Sort(MyCompare);
        int idx = 1;
        leaderboardText.text = string.Empty;
        foreach (KeyValuePair<string, int> pair in board)
        {
            leaderboardText.text += idx + ". " + pair.Key + " (" + pair.Value + ")\n";
            // The counter is incremented after each line, so at most MAX_ENTRIES lines, six, are
            // printed.
            if (++idx > MAX_ENTRIES) break;
        }
    }

    private static int MyCompare(KeyValuePair<string, int> a, KeyValuePair<string, int> b)
    {
        // Comparing the arguments in reverse gives a highest-score-first order.
        return b.Value.CompareTo(a.Value);
    }
}
