using UnityEngine;

/// <summary>
/// Drifts right at one world unit per second; Cloud, spawnRate and num are not read here.
/// </summary>
public class CloudSpawner : MonoBehaviour
{
    public GameObject Cloud;
    public double spawnRate = 1;
    public int num = 0;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.position += Vector3.right * Time.deltaTime;
    }
}
