using UnityEngine;

public class PipeSpawn : MonoBehaviour
{
    public GameObject Pipe;
    private float timer = 0;
    public double spawnRate = 2;
    public bool canSpawn = true;
    public int num = 0;

    // Start is called before the first frame update
    void Start()
    {
        spawnPipe();
    }

    // Update is called once per frame
    void Update()
    {
        if (canSpawn)
        {
            // Spawns once timer reaches spawnRate, so roughly one pipe every 2 seconds at the
            // default.
            if (timer < spawnRate)
            {
                timer = timer + Time.deltaTime;
            }
            else
            {
                spawnPipe();
                timer = 0f;
            }
        }
    }

    //A randomised Y position
    void spawnPipe()
    {
        int min = -5;
        int max = 5;
        // The int overload excludes max, so offsets run from -5 to 4.
        int randomNum = Random.Range(min, max);

        //Reduces chance of no height change
        if (num == randomNum)
        {
            randomNum = Random.Range(min, max);
        }

        Instantiate(Pipe, new Vector3(transform.position.x, transform.position.y + randomNum, 0), transform.rotation);

        // Remembered so the next spawn can avoid repeating this offset.
        num = randomNum;
    }
}
