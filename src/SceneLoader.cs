/*
 * Loads the named scene when LoadScene is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
	public void LoadScene(string sceneName)
    {
		SceneManager.LoadScene(sceneName);
    }
}
