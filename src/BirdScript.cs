/*
 * Makes the bird jump on each Space press while it is alive, with an animation trigger and
 * particles. Hitting anything or leaving the screen vertically calls gameOver on the object tagged
 * Logic and sets alive to false, which stops further jumps.
 */
using UnityEngine;

public class BirdScript : MonoBehaviour
{
    public Rigidbody2D myRigidBody;
    public float flapStrength = 5;
    public LogicScript logic;
    public bool alive = true;
    private Camera myCamera;
    public ParticleSystem particle;
    private Animator myAnimator;

    // Start is called before the first frame update
    void Start()
    {
        logic = GameObject.FindGameObjectWithTag("Logic").GetComponent<LogicScript>();
        myCamera = Camera.main;
        myAnimator = this.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && alive)
        {
            // Velocity is replaced, not added to, so every jump starts at the same upward speed
            // however fast the bird was falling.
            myRigidBody.velocity = Vector2.up * flapStrength;
            myAnimator.SetTrigger("Move");
            particle.Play();
        }

        checkOffScreen();
    }

    void checkOffScreen()
    {
        Vector2 screenCoords = myCamera.WorldToScreenPoint(transform.position);

        // The check runs every frame.
        bool isOffScreen = screenCoords.y < 0 || screenCoords.y > Screen.height;
        if (isOffScreen)
        {
            logic.gameOver();
            alive = false;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        logic.gameOver();
        alive = false;
    }
}
