/*
 * Loads the scene at build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Restart : MonoBehaviour
{
    public void RestartHry()
    {
        SceneManager.LoadScene(0);
    }
}
