/*
 * Pickup that adds health lives through MainManager when the player collider enters below full
 * health, then hides its parent object.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    [SerializeField] private float health = 3;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "PlayerCollider" && MainManager.Instance.PlayerLive < MainManager.Instance.PlayerLiveMax)
        {
            MainManager.Instance.PlayerLiveInc(health);
            gameObject.transform.parent.gameObject.SetActive(false);
        }
    }
}
