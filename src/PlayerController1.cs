/*
 * Turns Input System messages into Rigidbody2D motion: OnMove, OnJump, OnAction and OnActionMode
 * only set fields or PlayerState flags, and FixedUpdate applies them to the velocity each physics
 * step. Raycast helpers probe for ground below, for ground at both sides, and for objects ahead in
 * the facing direction. Action grabs or releases a "Block"-tagged object by parenting it to the
 * player, or fires an EventManager event at a "Paka"-tagged one. Gripping and attack mode exclude
 * each other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Move for object point on point.
/// </summary>
public class PlayerController1 : MonoBehaviour
{
    ////////////////////////////
    ///Rigidbody ////////////
    Rigidbody2D body;
    float moveHorizontal;

    ////////////////////////////
    //Bool condition to for action
    bool jump;
    bool attack;
    bool grounding;
    bool actionMode;
    bool stopLeft; //if player come to box clamp movement 
    bool stopRight; //if player come to box clamp movement
    /// <summary>
    /// Setings of playerer. jumpVelocity = strength of jump
    /// fallMultiplier = falling speed
    /// look value 1 = look on right and value -1 = look on left
    /// </summary>
    [SerializeField] float acceleration = 10, horizontalVelocityMax = 10, jumpVelocity = 10, fallMultiplier = 2;
    /// <summary>
    /// Facing sign, 1 or -1; it flips the transform and aims the horizontal probe.
    /// </summary>
    float look = 1;


    //gripable object
    GameObject gripObject;

    void Start()
    {
        body = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {

        OnRayGround();
        OnRayCollisionHorizontal(0.7f);

        // While gripping, movement toward a side whose probe finds no ground is zeroed, as long as
        // the other side still has ground.
        if (PlayerState.IsGrip)
        {
            //check if object is under ground to do not push player to void.
            if (!OnRayGroundLeft() && OnRayGroundRight() && moveHorizontal < 0)
            {
                moveHorizontal = 0;
            }

            if (OnRayGroundLeft() && !OnRayGroundRight() && moveHorizontal > 0)
            {
                moveHorizontal = 0;
            }
        }

        Vector2 velocity = body.velocity;

        // With input 1, acceleration 10 and a 0.02 s step, velocity.x gains 0.2 per step until the
        // clamp caps it.
        velocity.x += moveHorizontal * acceleration * Time.fixedDeltaTime;
        velocity.x = Mathf.Clamp(velocity.x, -horizontalVelocityMax, horizontalVelocityMax);

        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        // A look of -1 turns the body 180 degrees about the vertical axis; the reset on the line
        // above keeps the turn from accumulating.
        transform.Rotate(Vector3.down, look > -1 ? 0 : 180);

        if (jump && grounding)
        {
            velocity.y += jumpVelocity;
        }

        // With gravity -9.81, fallMultiplier 2 and a 0.02 s step, falling speed grows by about
        // 0.39 extra per step.
        if (velocity.y < 0)
        {
            velocity.y += fallMultiplier * Physics.gravity.y * Time.fixedDeltaTime;
        }
        // A jump request lasts one step, so a press while airborne is dropped.
        jump = false;

        //Aplicate velocity to body
        body.velocity = velocity;
    }
    private void OnJump(InputValue input)
    {
        if (!PlayerState.IsGrip)
        {
            jump = true;
        }
    }
    private void OnMove(InputValue input)
    {
        var moveHorizontalBuffer = input.Get<float>();

        moveHorizontal = moveHorizontalBuffer;


        if (PlayerState.Attack) //if player is in action mode he can rotation body for different angle
        {
            if (moveHorizontalBuffer > 0)
            {
                look = 1;
            }

            if (moveHorizontalBuffer < 0)
            {
                look = -1;
            }
        }

        // Facing is frozen while gripping, so the player keeps facing the held block.
        if (!PlayerState.Attack && !PlayerState.IsGrip)
        {
            if (moveHorizontalBuffer > 0)
            {
                look = 1;
            }

            if (moveHorizontalBuffer < 0)
            {
                look = -1;

            }
        }
    }
    private void OnAction(InputValue input)
    {
        if (PlayerState.Attack)
        {
            attack = true;
            StartCoroutine(WaitforAttack());
        }

        // A grab needs the body at rest and a "Block" within 1 unit at probe height 0.8; the block
        // keeps its world position, then follows the player at a speed cap of 1.8.
        if (!PlayerState.Attack && !PlayerState.IsGrip && body.velocity == Vector2.zero)
        {
            var ray = OnRayCollisionHorizontal();

            if (ray != null)
            {
                if (ray.tag == "Block")
                {
                    horizontalVelocityMax = 1.8f;
                    PlayerState.IsGrip = true;
                    gripObject = ray;

                    gripObject.transform.SetParent(transform, true);

                }
            }
        }
        else if (PlayerState.IsGrip)
        {
            // Release; because the grab branch requires not gripping, one press never both grabs
            // and releases.
            horizontalVelocityMax = 6;
            PlayerState.IsGrip = false;

            gripObject.transform.SetParent(null);
            gripObject = null;
        }

        // The event fired depends on the object's name; other "Paka" names do nothing.
        if (!PlayerState.Attack && !PlayerState.IsUsing)
        {
            var ray = OnRayCollisionHorizontal(0.7f);

            if (ray != null)
            {
                if (ray.tag == "Paka")
                {
                    if (ray.name == "Paka_platform1")
                    {
                        EventManager.Instance.TriggerEvent("PlosinaLevel1", this.gameObject);
                    }

                    if (ray.name == "Paka_stoneStorm")
                    {
                        EventManager.Instance.TriggerEvent("Kameny", this.gameObject);
                    }
                }
            }
        }
    }
    private void OnActionMode(InputValue input)
    {
        if (PlayerState.IsGrip)
        {
            return;
        }

        // The toggle is mirrored into PlayerState.Attack and into this GameObject's PlayerWeapon,
        // which must exist.
        actionMode = !actionMode;

        PlayerState.Attack = actionMode;

        GetComponent<PlayerWeapon>().WeaponInHand = actionMode;

    }
    /// <summary>
    /// Two rays, 0.6 below the pivot and 0.27 apart, cast 0.3 down on the Ground layer; a hit by
    /// either sets grounding.
    /// </summary>
    bool OnRayGround(float rayDistance = 0.3f)
    {
        Vector2 start = transform.position + new Vector3(-0.12f, -0.6f);
        RaycastHit2D hit = Physics2D.Raycast(start, Vector3.down, rayDistance, LayerMask.GetMask("Ground"));

        Vector2 start1 = transform.position + new Vector3(0.15f, -0.6f);
        RaycastHit2D hit1 = Physics2D.Raycast(start1, Vector3.down, rayDistance, LayerMask.GetMask("Ground"));

        Debug.DrawRay(transform.position + new Vector3(-0.12f, -0.6f), Vector3.down * hit.distance, Color.blue);
        Debug.DrawRay(transform.position + new Vector3(0.15f, -0.6f), Vector3.down * hit1.distance, Color.blue);
        if (hit || hit1)
        {
            grounding = true;
            return grounding;
        }

        grounding = false;
        return grounding;

    }
    /// <summary>
    /// The cast has no length or layer limit; only the first collider hit counts, and only within
    /// rayDistance.
    /// </summary>
    GameObject OnRayCollisionHorizontal(float offsetY = 0.8f, float rayDistance = 1f)
    {
        Vector3 start = transform.position + new Vector3(0, offsetY);
        RaycastHit2D hit = Physics2D.Raycast(start, Vector3.right * look);

        Debug.DrawRay(transform.position + new Vector3(0, offsetY), Vector3.right * hit.distance * look, Color.red);

        if (hit.collider != null && hit.distance <= rayDistance)
        {
            return hit.collider.gameObject;
        }

        return null;
    }
    /// <summary>
    /// Checks for any collider within 0.6 below a point 0.5 right of the pivot; OnRayGroundLeft
    /// mirrors this at -0.5.
    /// </summary>
    bool OnRayGroundRight(float rayDistance = 0.6f)
    {
        Vector3 start = transform.position + new Vector3(0.5f, -0.1f);
        RaycastHit2D hit = Physics2D.Raycast(start, Vector3.down);
        if (hit.collider != null && hit.distance <= rayDistance)
        {
            return true;
        }

        return false;
    }
    bool OnRayGroundLeft(float rayDistance = 0.6f)
    {
        Vector3 start = transform.position + new Vector3(-0.5f, -0.1f);
        RaycastHit2D hit = Physics2D.Raycast(start, Vector3.down);
        if (hit.collider != null && hit.distance <= rayDistance)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Keeps attack true for half a second after a press.
    /// </summary>
    IEnumerator WaitforAttack()
    {
        yield return new WaitForSeconds(0.5f);
        attack = false;
    }
}
