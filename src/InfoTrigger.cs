/*
 * Shows a child sprite and sets its animator's Active flag while the object named PlayerCollider
 * is inside the trigger, and clears both on exit.
 */
using UnityEngine;

public class InfoTrigger : MonoBehaviour
{
    SpriteRenderer Vykricnik;
    Animator VykricnikAnim;
    void Start()
    {
        Vykricnik = GetComponentInChildren<SpriteRenderer>();
        VykricnikAnim = GetComponentInChildren<Animator>();
    }
      private void OnTriggerEnter2D(Collider2D collision)
    {
        // Matches by object name, not by tag as Health does.
        if (collision.name == "PlayerCollider")
        {
            VykricnikAnim.SetBool("Active", true);
            Vykricnik.enabled = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name == "PlayerCollider")
        {
            VykricnikAnim.SetBool("Active", false);
            Vykricnik.enabled = false;
        }
    }



}
