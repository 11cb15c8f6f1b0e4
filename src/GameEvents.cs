/*
 * Plays a timeline for each of three events raised through EventManager, with Portal playing the
 * Lebka one. It records completion in MainManager.GameEvents, which EventsObjects reads on the
 * next start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;

public class GameEvents : MonoBehaviour
{
    [SerializeField] PlayableDirector TL_PlosinaLevel1;
    [SerializeField] PlayableDirector TL_Kameny;
    [SerializeField] PlayableDirector TL_Lebka;

    private void Start()
    {
        EventManager.Instance.StartListening("PlosinaLevel1", CS_PlosinaLevel1);
        EventManager.Instance.StartListening("Kameny", CS_Kameny);
        EventManager.Instance.StartListening("Portal", CS_Lebka);
    }

    private void OnDestroy()
    {
        // The event list is static, so the listeners are removed with this object.
        if (EventManager.Instance != null)
        {
            EventManager.Instance.StopListening("PlosinaLevel1", CS_PlosinaLevel1);
            EventManager.Instance.StopListening("Kameny", CS_Kameny);
            EventManager.Instance.StopListening("Portal", CS_Lebka);
        }
    }

    public void CS_PlosinaLevel1 (GameObject gameObject)    {
        // Unsubscribing first makes the platform cutscene run at most once. Renaming the sender to
        // EventComplete and setting the Plosina1 flag mark it done, so the sender must not be
        // null.
        EventManager.Instance.StopListening("PlosinaLevel1", CS_PlosinaLevel1);
        TL_PlosinaLevel1.Play();
        gameObject.name = "EventComplete";
        MainManager.Instance.GameEvents["Plosina1"] = true;
    }
    public void CS_Kameny (GameObject gameObject)    {
        // Stays subscribed and is not recorded, so this replays on every trigger.
        TL_Kameny.Play();
    }
    public void CS_Lebka(GameObject gameObject)
    {
        TL_Lebka.Play();
        MainManager.Instance.GameEvents["Lebka"] = true;
    }
}
