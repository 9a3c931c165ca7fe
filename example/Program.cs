// The start: builds the "Game" scene in code, as the scene file would, and runs its frames from the keys.
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Only a null tag is left out of the tag lookups; z stays 0, since the stub's collider test
    /// uses only x and y.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, string tag = null)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    /// <summary>
    /// Adds one box to the object. Its centre sits y units above the object's position, so several
    /// boxes on one object can stack vertically.
    /// </summary>
    static Collider2D Box(GameObject o, float width, float height, float y = 0)
    {
        var box = o.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, y);
        return box;
    }

    // The view is 14 units high; each gap is 4 units high, between two walls.
    public static void Register() => SceneManager.scenes["Game"] = () =>
    {
        // An orthographic size of 7 is half of the 14-unit view.
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>().orthographicSize = 7;
        Make("Cloud", -8, 5).AddComponent<CloudSpawner>();
        var sound = Make("Sound", tag: "Sound").AddComponent<SoundEffects>();
        sound.src = sound.gameObject.AddComponent<AudioSource>();
        sound.normalClip = new AudioClip { name = "point" };
        sound.specialClip = new AudioClip { name = "tenth point" };
        var pipe = Make("Pipe");
        // Taken out of the scene's list, so Engine.Frame neither runs its scripts nor tests its
        // boxes. It stays only as the object handed to the spawner below.
        Engine.objects.Remove(pipe); // a prefab
        pipe.AddComponent<PipeMoveScript>();
        pipe.AddComponent<PipeMiddleScript>();
        // The 2 by 4 trigger is the gap. The walls are 20 high and centred 12 above and below, so
        // they span 2 to 22 and -22 to -2, leaving exactly the 4-unit gap between them.
        Box(pipe, 2, 4).isTrigger = true;
        Box(pipe, 2, 20, 12);
        Box(pipe, 2, 20, -12);
        Make("Pipe Spawner", 12, tag: "PipeMiddle").AddComponent<PipeSpawn>().Pipe = pipe;
        var logic = Make("Logic", tag: "Logic").AddComponent<LogicScript>();
        logic.scoreText = Make("Score").AddComponent<Text>();
        logic.HighScoreText = Make("High Score").AddComponent<Text>();
        logic.gameOverScreen = Make("Game Over Screen");
        logic.gameOverScreen.SetActive(false);
        var bird = Make("Bird", -4, tag: "Bird");
        bird.layer = 3;
        var script = bird.AddComponent<BirdScript>();
        script.myRigidBody = bird.AddComponent<Rigidbody2D>();
        script.particle = bird.AddComponent<ParticleSystem>();
        bird.AddComponent<Animator>();
        Box(bird, 0.8f, 0.8f);
    };

    public static void Main()
    {
        Register();
        new GameObject("Menu").AddComponent<SceneLoader>().LoadScene("Game");
        bool shown = false;
        while (true)
        {
            // '.' stands for no key, so a frame still runs when nothing was pressed.
            int key = '.';
            // Redirected input is read one character at a time without lowercasing. Its end gives
            // -1, which ends the loop below.
            if (Console.IsInputRedirected) key = Console.Read();
            else if (Console.KeyAvailable) key = char.ToLower(Console.ReadKey(true).KeyChar);
            else Thread.Sleep(16);
            if (key == 'q' || key < 0) break;
            // Added before the frame so GetKeyDown sees it during this frame; Engine.Frame clears
            // it afterwards.
            if (key == ' ') Input.down.Add(KeyCode.Space);
            Engine.Frame();
            // Looked up again each frame because a restart reloads the scene, replacing every
            // object.
            var logic = GameObject.FindGameObjectWithTag("Logic").GetComponent<LogicScript>();
            if (key == 'r' && logic.gameOverScreen.activeSelf) logic.restartGame();
            if (key == '0') logic.setDefaultScore();
            // Printed once, on the frame the screen first shows; shown holds the previous frame's
            // state.
            if (logic.gameOverScreen.activeSelf && !shown) Console.WriteLine("Game over");
            shown = logic.gameOverScreen.activeSelf;
        }
    }
}
