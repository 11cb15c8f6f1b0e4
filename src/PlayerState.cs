/*
 * Static flags shared across scripts without needing an instance; SetAllPlayerStateFalse clears
 * all six at once.
 */
using UnityEngine;

public class PlayerState : MonoBehaviour
{
    public static bool IsGrounded;
    public static bool IsSprinting;
    public static bool IsAttacking;
    public static bool IsGrip;
    public static bool Attack;
    public static bool IsUsing;
    public static void SetAllPlayerStateFalse()
    {
        IsGrounded = false;
        IsSprinting = false;
        IsAttacking = false;
        IsGrip = false;
        Attack = false;
        IsUsing = false;
    }

}
