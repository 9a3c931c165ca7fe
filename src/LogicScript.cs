/*
 * Tracks the running score and a high score kept as text in HighScore.txt under the persistent
 * data path. Start finds the spawner tagged PipeMiddle and loads the file, or creates it. gameOver
 * shows the game over screen and stops spawning. restartGame saves a higher score before it
 * reloads the active scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogicScript : MonoBehaviour
{
    public int playerScore;
    public Text scoreText;
    public Text HighScoreText;
    public GameObject gameOverScreen;
    public PipeSpawn pipe;

    string fileName;

    [ContextMenu("Increase Score")]
    public void setDefaultScore()
    {
        // Passing false overwrites the file, so it ends up holding only "0", and the shown high
        // score is reset to match.
        using (StreamWriter writer = new StreamWriter(fileName, false))
        {
            HighScoreText.text = "0";
            writer.WriteLine("0");
        }
    }

    public void createHighScoreTxt()
    {
        using (FileStream fs = File.Create(fileName))
        {
        }
        setDefaultScore();
    }

    public void addNewScore()
    {
        using (StreamWriter writer = new StreamWriter(fileName, false))
        {
            writer.WriteLine(playerScore.ToString());
        }
    }

    public void Start()
    {
        pipe = GameObject.FindGameObjectWithTag("PipeMiddle").GetComponent<PipeSpawn>();
        fileName = Path.Combine(Application.persistentDataPath, "HighScore.txt");
        if (File.Exists(fileName))
        {
            string fileContents = File.ReadAllText(fileName);
            // An existing but empty file is reset to 0.
            if (fileContents.Length == 0)
                setDefaultScore();
            else
                HighScoreText.text = fileContents;
        }
        else
        {
            createHighScoreTxt();
            setDefaultScore();
        }                
    }

    public void addScore(int addScore)
    {
        playerScore += addScore;
        scoreText.text = playerScore.ToString();
    }

    public void restartGame()
    {
        pipe.canSpawn = true;
        addHighScore();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void gameOver()
    {
        gameOverScreen.SetActive(true);
        pipe.canSpawn = false;
    }

    public void addHighScore()
    {
        // If the text isn't an integer (for example "abc"), the stored and shown high score both
        // go back to 0 and this round's score is not saved.
        bool success = int.TryParse(File.ReadAllText(fileName), out int highScore);
        //  Check if HighScore has been correctly converted from text to int to prevent errors
        if (success)
        {
            if (playerScore > highScore)
            {
                addNewScore();
                HighScoreText.text = playerScore.ToString();
            }
        }
        else
        {
            Debug.LogError("Error adding score - resetting to default values");
            setDefaultScore();
        }

    }
}
