/*
 * When a collider tagged Hammer enters while the player is attacking, raises the Portal event and
 * destroys this object.
 */
using UnityEngine;

public class Breakable : MonoBehaviour
{
    [SerializeField] Animator PlayerAnimator;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Hammer" && PlayerState.IsAttacking)
        {
            EventManager.Instance.TriggerEvent("Portal");
            Destroy(gameObject);
        }
    }
}
