/*
 * Keeps the player's health text and bar in step with MainManager by redrawing from current and
 * maximum lives whenever the PlayerLivesValue event is raised.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CanvasUpdate : MonoBehaviour
{
    
    
    [SerializeField] TMP_Text PlayerLiveValue;
    [SerializeField] Slider HealthBar;
    [SerializeField] Image ImageHealthBar;
    private void Start()
    {
        EventManager.Instance.StartListening("PlayerLivesValue", SetPlayerLivesValue);
        
    }

    private void OnDestroy()
    {
        // The event list is static, so the listener is removed with this canvas.
        if (EventManager.Instance != null)
        {
            EventManager.Instance.StopListening("PlayerLivesValue", SetPlayerLivesValue);
        }
    }

    public void SetPlayerLivesValue(GameObject gameObject = null)
    {
        PlayerLiveValue.text = MainManager.Instance.PlayerLive.ToString()+"/"+MainManager.Instance.PlayerLiveMax.ToString();
        // The fraction sets the bar value, and the colour checks run in order so later ones
        // override. For example, 0.8 gives green, 0.6 yellow, and 0.4 passes both lower tests and
        // ends red.
        float fraction = MainManager.Instance.PlayerLive / MainManager.Instance.PlayerLiveMax;
        if (fraction >= 0.76f)
            ImageHealthBar.color = Color.green;
        if (fraction <= 0.75f)
            ImageHealthBar.color = Color.yellow;
        if (fraction <= 0.5f)
            ImageHealthBar.color = Color.red;

        HealthBar.value = fraction;
    }
}
