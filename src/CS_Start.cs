/*
 * Plays this object's timeline at startup only when no file exists at the MainManager save path.
 */
using UnityEngine;
using UnityEngine.Playables;

public class CS_Start : MonoBehaviour
{
    PlayableDirector playableDirector;
    
    void Start()
    {
        playableDirector = GetComponent<PlayableDirector>();
        if (!System.IO.File.Exists(MainManager.Instance.saveDataPath))
              playableDirector.Play();

    }

    
}
