/*
 * Drives the player from input each frame: the Horizontal axis sets x velocity and facing unless
 * the position is locked, Fire1 copies the projectile at the player's position, and a running
 * invincibility timer counts down by Time.deltaTime. Other scripts use the public methods to lock
 * movement, set animation triggers, add potions, start invincibility and deal damage.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Player : MonoBehaviour
{
    public bool enteringDoor;
    public bool isInvincible;
    public int health = 6;
    public int potionCounter;
    public playerState state = playerState.alive;
    [SerializeField]
    private float movementSpeed;
    [SerializeField]
    private GameObject projectile;
    private Rigidbody2D rb;
    private Animator anim;
    private int direction = 1;
    private bool positionLocked;
    private float invincibilityTimer;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!positionLocked)
        {
            float horizontal = Input.GetAxisRaw("Horizontal");
            if(horizontal != 0)
            {
                direction = horizontal > 0 ? 1 : -1;
            }
            // Vertical velocity is kept; with no input the axis is 0, so the player stops sideways
            // at once.
            rb.velocity = new Vector2(horizontal * movementSpeed, rb.velocity.y);
        }

        if(Input.GetButtonDown("Fire1"))
        {
            Instantiate(projectile, transform.position, transform.rotation);
        }

        if(isInvincible)
        {
            invincibilityTimer -= Time.deltaTime;
            if(invincibilityTimer <= 0)
            {
                isInvincible = false;
            }
        }
    }

    /// <summary>
    /// The way the player faces: 1 for right, -1 for left.
    /// </summary>
    public int GetDirection()
    {
        return direction;
    }

    public void LockPosition()
    {
        positionLocked = true;
        // Zeroing velocity stops the player this frame, since Update no longer writes velocity
        // while locked.
        rb.velocity = Vector2.zero;
    }

    public void UnLockPosition()
    {
        positionLocked = false;
    }

    public void ToggleDoorEntryAnim()
    {
        anim.SetTrigger("EnterDoor");
        enteringDoor = true;
    }

    public void ToggleLevelFinishedAnim()
    {
        anim.SetTrigger("LevelFinished");
    }

    public void IncrementPotionCounter(int amount)
    {
        potionCounter += amount;
    }

    public void SetInvincibilityTimer(float seconds)
    {
        invincibilityTimer = seconds;
        isInvincible = true;
    }

    /// <summary>
    /// Does not check isInvincible: callers that spare an invincible player check it themselves.
    /// </summary>
    public void DamagePlayer(int damage)
    {
        // Health may go below zero; state only ever moves to dead here.
        health -= damage;
        if(health <= 0)
        {
            state = playerState.dead;
        }
    }
}
