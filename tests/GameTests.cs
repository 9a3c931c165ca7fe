/*
 * Xunit tests build the "Game" scene through Program.Register and a SceneLoader, then step
 * Engine.Frame by hand and check the results through tag lookups. Load gives each test a fresh
 * data folder, with an optional stored best score, and runs one frame so every script has had
 * Start. Frame looks the bird and logic up again after each step, because a restart replaces them.
 * PipeAtBird moves the first pipe so that its gap or a wall overlaps the bird.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so that the tests, which share the engine's static state, run one at a time.
public class GameTests
{
    GameObject bird;
    LogicScript logic;
    /// <summary>
    /// Read from persistentDataPath at each use, so it follows the folder Load sets.
    /// </summary>
    string HighScoreFile => Path.Combine(Application.persistentDataPath, "HighScore.txt");
    PipeSpawn Spawner => GameObject.FindGameObjectWithTag("PipeMiddle").GetComponent<PipeSpawn>();
    AudioSource Speaker => GameObject.FindGameObjectWithTag("Sound").GetComponent<AudioSource>();
    GameObject[] Pipes => Engine.objects.Where(o => o.GetComponent<PipeMoveScript>() != null).ToArray();

    // Loads the "Game" scene as the start does, with a fresh data folder, and runs its first frame.
    void Load(string storedBest = null)
    {
        // A new temporary folder per test, so no score file is left over from an earlier test.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        if (storedBest != null) File.WriteAllText(HighScoreFile, storedBest);
        Program.Register();
        new GameObject("Menu").AddComponent<SceneLoader>().LoadScene("Game");
        Frame();
    }

    void Frame(int frames = 1)
    {
        for (int i = 0; i < frames; i++) Engine.Frame();
        // Looked up again after each step because restartGame rebuilds the scene with new objects.
        bird = GameObject.FindGameObjectWithTag("Bird");
        logic = GameObject.FindGameObjectWithTag("Logic").GetComponent<LogicScript>();
    }

    // Puts the first pipe's gap this high above the bird, and runs a frame.
    void PipeAtBird(float y)
    {
        // With y = 0 the bird sits inside the 4-high trigger. With y = 10 the bird is 10 below the
        // pipe's centre, inside the lower wall, which spans 2 to 22 below it.
        Pipes[0].transform.position = bird.transform.position + new Vector3(0, y, 0);
        Frame();
    }

    float BirdSpeed() => bird.GetComponent<Rigidbody2D>().velocity.y;

    [Fact]
    public void SpaceFlaps()
    {
        Load();
        Input.down.Add(KeyCode.Space);
        Frame();
        Assert.True(BirdSpeed() > 4);
        Assert.Equal("Move", bird.GetComponent<Animator>().trigger);
        Assert.True(bird.GetComponent<ParticleSystem>().isPlaying);
    }

    [Theory]
    [InlineData(10)]   // hits the wall below the gap
    [InlineData(null)] // falls out of the view
    public void RoundEndsOnAPipeOrOutOfView(int? gapHeight)
    {
        Load();
        if (gapHeight.HasValue) PipeAtBird(gapHeight.Value);
        else Frame(80);
        Assert.True(logic.gameOverScreen.activeSelf);
        Assert.False(Spawner.canSpawn);
        // After the round ends, Space no longer flaps, so the speed stays downward.
        Input.down.Add(KeyCode.Space);
        Frame();
        Assert.True(BirdSpeed() < 0);
    }

    [Fact]
    public void GapScoresAndEveryTenthPointPlaysTheSpecialClip()
    {
        Load();
        PipeAtBird(0);
        Assert.Equal("1", logic.scoreText.text);
        Assert.True(Speaker.isPlaying);
        Assert.Equal("point", Speaker.clip.name);
        Load();
        // Set to 9 so the next point is the tenth.
        logic.playerScore = 9;
        PipeAtBird(0);
        Assert.Equal("tenth point", Speaker.clip.name);
    }

    [Theory]
    [InlineData(false, 3)] // a dead bird
    [InlineData(true, 0)]  // not on the bird's layer
    public void OnlyTheLivingBirdScores(bool alive, int layer)
    {
        Load();
        bird.GetComponent<BirdScript>().alive = alive;
        // The first row keeps the bird's layer (3) but marks the bird dead. The second row keeps
        // it alive but moves it to layer 0.
        bird.layer = layer;
        PipeAtBird(0);
        Assert.Equal(0, logic.playerScore);
        Assert.False(Speaker.isPlaying);
    }

    [Fact]
    public void PipesSpawnMoveLeftAndGo()
    {
        Load();
        // Frame skips inactive objects, so the bird neither falls nor touches a pipe, and the
        // round never ends.
        bird.SetActive(false); // keeps the round going
        var first = Pipes.Single();
        float offset = first.transform.position.y - Spawner.transform.position.y;
        Assert.InRange(offset, -5, 4);
        Assert.Equal(Spawner.num, offset);
        float x = first.transform.position.x;
        Frame();
        // At a fixed 1/60 second per frame, a step of 8/60 means pipes move 8 units per second;
        // the check uses three decimal places.
        Assert.Equal(x - 8f / 60, first.transform.position.x, 3);
        // After 122 frames in all, just over two seconds, a second pipe exists.
        Frame(121);
        Assert.Equal(2, Pipes.Length);
        // One frame moves it about 0.13 further left, to near -40.03, after which it is gone from
        // the scene.
        first.transform.position = new Vector3(-39.9f, 0, 0);
        Frame();
        Assert.DoesNotContain(first, Engine.objects);
    }

    [Fact]
    public void CloudsDriftRight()
    {
        Load();
        var cloud = Engine.objects.Single(o => o.GetComponent<CloudSpawner>() != null).transform;
        float x = cloud.position.x;
        Frame();
        Assert.True(cloud.position.x > x);
    }

    /// <summary>
    /// Columns: the stored file content, or null for no file; the score at restart; the best score
    /// shown after loading; and the file content after restartGame.
    /// </summary>
    [Theory]
    [InlineData(null, 0, "0", "0")]    // missing: created with 0
    [InlineData("", 0, "0", "0")]      // empty: reset to 0
    [InlineData("3", 5, "3", "5")]     // beaten: saved
    [InlineData("7", 5, "7", "7")]     // not beaten: kept
    [InlineData("abc", 5, "abc", "0")] // not a whole number: reset to 0
    public void BestScoreIsShownAndSavedOnRestart(string stored, int score, string shown, string saved)
    {
        Load(stored);
        Assert.Equal(shown, logic.HighScoreText.text.Trim());
        logic.playerScore = score;
        logic.restartGame();
        Assert.Equal(saved, File.ReadAllText(HighScoreFile).Trim());
    }

    [Fact]
    public void RestartReloadsTheScene()
    {
        Load();
        PipeAtBird(0);
        // The first call scores, and the second puts the bird in the lower wall, which ends the
        // round before the restart.
        PipeAtBird(10);
        logic.restartGame();
        // A frame after the restart runs the new scene's Start and refreshes bird and logic before
        // the checks.
        Frame();
        Assert.Equal(0, logic.playerScore);
        Assert.True(bird.GetComponent<BirdScript>().alive);
        Assert.True(Spawner.canSpawn);
    }

    [Fact]
    public void ContextMenuResetsTheBestScore()
    {
        Load("7");
        logic.setDefaultScore();
        // Compared without Trim, so the text must be exactly "0".
        Assert.Equal("0", logic.HighScoreText.text);
        Assert.Equal("0", File.ReadAllText(HighScoreFile).Trim());
    }

    [Fact]
    public void SceneLoaderBuildsTheNamedScene()
    {
        Load();
        Assert.NotNull(bird.GetComponent<BirdScript>());
    }
}
