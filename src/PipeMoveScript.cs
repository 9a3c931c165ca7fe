using UnityEngine;

/// <summary>
/// Moves left at moveSpeed units per second until past deadZone, then destroys itself.
/// </summary>
public class PipeMoveScript : MonoBehaviour
{
    public int moveSpeed = 8;
    public bool canMove = true;
    public float deadZone = -40;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (canMove)
        {
            // Scaling by deltaTime keeps speed independent of frame rate.
            transform.position = transform.position + (Vector3.left * moveSpeed) * Time.deltaTime;

            //Delete pipes after exiting screen
            if (transform.position.x < deadZone)
            {
                Debug.Log("Pipe Gone");
                Destroy(gameObject);
            }
        }
    }
}
