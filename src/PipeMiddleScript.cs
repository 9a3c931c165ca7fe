/*
 * Adds a point when an object on layer 3 enters this trigger while the bird is alive. The logic,
 * bird and sound objects are found by tag at Start. Every tenth point, such as a score of 10 or
 * 20, plays the special clip instead of the normal one.
 */
using UnityEngine;

public class PipeMiddleScript : MonoBehaviour
{
    public LogicScript logic;
    public BirdScript bird;
    public SoundEffects sound;

    // Start is called before the first frame update
    void Start()
    {
        logic = GameObject.FindGameObjectWithTag("Logic").GetComponent<LogicScript>();
        bird = GameObject.FindGameObjectWithTag("Bird").GetComponent<BirdScript>();
        sound = GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundEffects>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 3 && bird.alive)
        {
            logic.addScore(1);
            if (logic.playerScore % 10 == 0)
            {
                sound.playSpecial();
            }
            else
            {
                sound.playSound();
            }
        }
    }
}
