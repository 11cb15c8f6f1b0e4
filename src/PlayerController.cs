/*
 * Drives the player's 2D body from Input System messages. Input handlers only set flags or fields,
 * and FixedUpdate applies them to velocity, facing and animation on each physics step. A held
 * Block becomes a child of the player and moves with it. Walking off an edge is blocked while
 * holding one. The action input attacks in attack mode, grabs or releases a block, or uses a lever
 * in front of the player. Shared flags live in the static PlayerState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using static UnityEngine.InputSystem.InputAction;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private float acceleration = 10;
    [SerializeField] private float horizontalVelocityMax = 10;
    [SerializeField] private float jumpVelocity = 10;
    [SerializeField] private float fallMultiplier = 2;
    /// <summary>
    /// Facing: 1 is right, -1 is left. It sets ray directions and turning, and Save and Load store
    /// it.
    /// </summary>
    public float look = 1;
    [SerializeField] private Animator animator;
    [SerializeField] private AudioSource hammerSound;
    private float moveHorizontal;
    private bool jump;
    private bool attack;
    private bool grounding;
    private bool actionMode;
    private Rigidbody2D body;
    private bool stopLeft;
    private bool stopRight;
    GameObject gripObject;

    void Start()
    {
        body = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {

        // Refreshes grounding before the jump check below reads it.
        OnRayGround();
        OnRayCollisionHorizontal(0.7f);
        if (PlayerState.IsGrip)
        {
            // While holding a block, this stops movement toward a side whose ground ray misses, so
            // the player cannot walk off a ledge.
            if (OnRayGroundLeft() == false && OnRayGroundRight() == true && moveHorizontal < 0)
            {
                moveHorizontal = 0;
            }

            if (OnRayGroundLeft() == true && OnRayGroundRight() == false && moveHorizontal > 0)
            {
                moveHorizontal = 0;
            }
        }
        
        Vector2 velocity = body.velocity;
        // Example: full input 1 with acceleration 10 and a 0.02 s step adds 0.2 per step, until
        // the clamp at the top speed.
        velocity.x += moveHorizontal * acceleration * Time.fixedDeltaTime;
        velocity.x = Mathf.Clamp(velocity.x, -horizontalVelocityMax, horizontalVelocityMax);

        // Resets rotation each step, then turns 180 degrees around the vertical axis only when
        // look is -1 or less.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        transform.Rotate(Vector3.down, look > -1 ? 0 : 180); //tedy pokud se dívá doleva tak ho otoč o 180stupňů

        

        if (jump && grounding)
        {
            velocity.y += jumpVelocity;
            animator.SetBool("playerJump", true);
        }
        if (jump == false && grounding == true)
        {
            animator.SetBool("playerJump", false);
        }
        // Falls are faster than rises. With gravity y of -9.81, a multiplier of 2 and a 0.02 s
        // step, each falling step adds about -0.39.
        if (velocity.y < 0)
        {
            velocity.y += fallMultiplier * Physics.gravity.y * Time.fixedDeltaTime;
        }

        // Used up every step, so a jump pressed while airborne is dropped rather than kept until
        // landing.
        jump = false;

        body.velocity = velocity;

        animator.SetFloat("playerRun", Mathf.Abs(velocity.x) + 1);
    }

    /// <summary>
    /// Jumping is ignored while a block is held.
    /// </summary>
    private void OnJump(InputValue input)
    {
        if (PlayerState.IsGrip == false)
        {
            jump = true;
        }
        
    }

    private void OnMove(InputValue input)
    {
        float value = input.Get<float>();
        moveHorizontal = value;
        if (PlayerState.Attack == true)
        {
            animator.SetFloat("playerWalk", Mathf.Abs(value));
            // In attack mode, facing still follows the input.
            if (value > 0) { look = 1; }
            if (value < 0) { look = -1; }
        }
        if (PlayerState.Attack == false && PlayerState.IsGrip == false)
        {
            animator.SetFloat("playerWalk", Mathf.Abs(value));
            if (value > 0) { look = 1; }
            if (value < 0) { look = -1; return; }
        }
        else if (PlayerState.IsGrip)
        {
            // The grip animation uses 2 for input toward the facing direction and 3 for input away
            // from it.
            if (look > 0)
            {
                if (value > 0) animator.SetInteger("Grip", 2);
                if (value < 0) animator.SetInteger("Grip", 3);
            }
            if(look < 0)
            {
                if (value < 0) animator.SetInteger("Grip", 2);
                if (value > 0) animator.SetInteger("Grip", 3);
            }
        }
    }

    private void OnAction(InputValue input)
    {
        if (PlayerState.Attack == true)
        {
            attack = true;
            animator.SetBool("Attack", attack);
            PlayerState.IsAttacking = attack;
            StartCoroutine(WaitforAttack());
        }
        // Grabbing needs no attack mode, no current grip and a body at exact rest. It uses the
        // default ray at 0.8 height with 1 unit reach.
        if(PlayerState.Attack == false && PlayerState.IsGrip == false && body.velocity == Vector2.zero)
        {
            GameObject block = OnRayCollisionHorizontal();
            if (block != null && block.tag == "Block")
            {
                // Top speed is lowered while holding a block. Reparenting makes the block move
                // with the player.
                horizontalVelocityMax = 1.8f;
                PlayerState.IsGrip = true;
                animator.SetInteger("Grip", 1);
                gripObject = block;
                gripObject.transform.SetParent(transform);
                
            }
        }
        else if (PlayerState.IsGrip == true)
        {
            horizontalVelocityMax = 6;
            PlayerState.IsGrip= false;
            animator.SetInteger("Grip", 0);
            // The block goes back under BlockParent, so it is collected again for saving.
            gripObject.transform.SetParent(MainManager.Instance.BlockParent);
            gripObject = null;
        }

        if (PlayerState.Attack == false && PlayerState.IsUsing == false)
        {
            // Levers and level exits are found with a lower ray at 0.7 height.
            GameObject paka = OnRayCollisionHorizontal(0.7f);
            if (paka != null && paka.tag == "GoNextLevel")
            {
                EventManager.Instance.TriggerEvent("NextLevel", gameObject);
            }
            if (paka != null && paka.tag == "Paka")
            {
                // The lever's object name chooses which event fires. Unlisted names do nothing.
                switch (paka.name)
                {
                    case "Paka_Plosina1":
                        animator.SetTrigger("Using_paka");
                        EventManager.Instance.TriggerEvent("PlosinaLevel1", paka);
                        break;
                    case "Paka_stoneStorm":
                        animator.SetTrigger("Using_paka");
                        EventManager.Instance.TriggerEvent("Kameny", gameObject);
                        break;
                }
            }
        }

    }

    private void OnActionMode(InputValue input)
    {
        // Attack mode can only toggle once the GetHammer flag is true and no block is held.
        if (MainManager.Instance.GameEvents["GetHammer"] == false) return;
        if (PlayerState.IsGrip) return;
        actionMode = !actionMode;
        PlayerState.Attack = actionMode;
        animator.SetBool("AttackMode", actionMode);
        GetComponent<PlayerWeapon>().WeaponInHand = actionMode;
        
    }

    private void OnMenu()
    {
        EventManager.Instance.TriggerEvent("Menu",gameObject);
    }

    private bool OnRayGround(float rayDistance = 0.3f)
    {
        // Two short rays at slightly different x offsets check only the Ground layer. Either hit
        // counts as grounded, and the animator is updated both ways.
        RaycastHit2D raycastHit = Physics2D.Raycast(transform.position + new Vector3(-0.12f, 0, 0), Vector3.down, rayDistance, LayerMask.GetMask("Ground"));
        RaycastHit2D raycastHit2 = Physics2D.Raycast(transform.position + new Vector3(0.15f, 0, 0), Vector3.down, rayDistance, LayerMask.GetMask("Ground"));
        if (raycastHit == true || raycastHit2 == true )
        {
            grounding = true;
            animator.SetBool("isGrounded", grounding);
            return grounding;
        }
        else
        {
            grounding = false;
            animator.SetBool("isGrounded", grounding);
            return grounding;
        }

    }
    private GameObject OnRayCollisionHorizontal(float offsetY = 0.8f, float rayDistance = 1f)
    {
        // The ray starts 0.4 units ahead on the facing side, points the way the player faces and
        // uses no layer mask. The first collider counts only within rayDistance.
        RaycastHit2D raycastHit = Physics2D.Raycast(transform.position + new Vector3(0.4f * look, offsetY, 0), Vector3.right * look);
        Debug.DrawRay(transform.position + new Vector3(0.4f * look, offsetY, 0), Vector3.right * raycastHit.distance * look, Color.red);
        if (raycastHit.collider != null && raycastHit.distance <= rayDistance)
        {
            return raycastHit.collider.gameObject;
        }
        return null;
    }
    private bool OnRayGroundRight(float rayDistance = 0.6f)
    {
        // Edge probes 0.5 units to each side hit any collider within 0.6 units below. FixedUpdate
        // uses them only while gripping.
        RaycastHit2D raycastHit = Physics2D.Raycast(transform.position + new Vector3(0.5f, -0.1f, 0), Vector3.down);
        if (raycastHit.collider != null && raycastHit.distance <= rayDistance)
        {
            return true;
        }
        return false;
    }
    private bool OnRayGroundLeft(float rayDistance = 0.6f)
    {
        RaycastHit2D raycastHit = Physics2D.Raycast(transform.position + new Vector3(-0.5f, -0.1f, 0), Vector3.down);
        if (raycastHit.collider != null && raycastHit.distance <= rayDistance)
        {
            return true;
        }
        return false;
    }

    public void PlayHammerSound()
    {
        hammerSound.Play();
        // Plays the hammer sound and raises CameraShake.
        EventManager.Instance.TriggerEvent("CameraShake", gameObject);
    }
    /// <summary>
    /// The attack flag and animation clear after half a second.
    /// </summary>
    private IEnumerator WaitforAttack()
    {
        yield return new WaitForSeconds(0.5f);
        attack = false;
        animator.SetBool("Attack", attack);
        PlayerState.IsAttacking = attack;
    }
}
