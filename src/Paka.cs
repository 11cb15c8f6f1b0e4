/*
 * Lever where each PakaTrigger flips a value between 1 and -1, starting at 1, and sends it to the
 * animator's Trigger integer. PakaRename marks it EventComplete.
 */
using UnityEngine;

public class Paka : MonoBehaviour
{
    int paka_left_right = -1;
    public string GameEventName;
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }
    public void PakaRename()
    {
            gameObject.name = "EventComplete";    
    }
    
    public void PakaTrigger()
    {
        paka_left_right *= -1;
        animator.SetInteger("Trigger", paka_left_right);
    }

}
