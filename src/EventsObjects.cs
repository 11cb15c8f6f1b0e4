/*
 * At scene start, invokes the Plosina1 and Lebka inspector events whose flags are already set in
 * MainManager.GameEvents, so completed events apply again.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventsObjects : MonoBehaviour
{
    [Header("Event Plošina 1")]
    public UnityEvent Plosina1;
    [Header("Event Lebka")]
    public UnityEvent Lebka;

    private void Start()
    {
        if (MainManager.Instance.GameEvents["Plosina1"])
            Plosina1?.Invoke();
        if (MainManager.Instance.GameEvents["Lebka"])
            Lebka?.Invoke();
    }
}
