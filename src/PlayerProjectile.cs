using UnityEngine;

/// <summary>
/// Direction is fixed once in Awake from the player's facing, so a shot keeps its heading even if
/// the player turns afterwards.
/// </summary>
public class PlayerProjectile : MonoBehaviour
{
    
    private Rigidbody2D rb;
    [SerializeField]
    private float movementSpeed;//Stores speed the projectile moves at.
    [SerializeField]
    private float lifetime;// Stores how long the projectile can last for
    private Player playerScrpt;// Stores an instance of the player script
    private Vector2 movement;// Used to store the players direction
    [SerializeField]
    private LayerMask whatIsGround;//Store ground layer
    /// <summary>
    /// Expected to be 1 or -1; any other value scales the speed by that factor.
    /// </summary>
    public int direction;//Store direction of projectile
    public int damage;//Stores amount of damage the projectile does

    /// <summary>
    /// Finds references to the rigidbody on the projectile's GameObject, 
    /// find the GameObject with the tag Player and gets a reference to the Player script
    /// on that GameObject, gets the direction that the player is facing and rotates the projectile
    /// 180 degrees on the Y axis if the player is facing left
    /// </summary>
    void Awake()
    {

        //Finds references to the rigidbody on the projectile's GameObject
        rb = GetComponent<Rigidbody2D>();

        //find the GameObject with the tag Player and gets a reference to the Player script on that GameObject
        playerScrpt = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

        //Gets the variable direction stored in the player script
        direction = playerScrpt.GetDirection();

        //Changes rotation of projectile if the player is facing left
        if (direction == -1)
        {
            // Flipping on Y mirrors the sprite for left-facing shots; movement still comes from
            // direction, not from this rotation.
            transform.Rotate(0f, 180f, 0f);
        }

    }

    /// <summary>
    /// Moves character on the x axis at movementSpeed units per second on the
    /// x axis and destroys the projectiles after their lifetime ends.
    /// </summary>
    void Update()
    {

        //Moves Projectile in direction the player is facing at the speed stored in movementSpeed
        movement.Set(movementSpeed * direction, rb.velocity.y);
        // Velocity is rewritten every frame, so only the vertical part set by physics carries over
        // between frames.
        rb.velocity = movement;

        //Subtracts the amount of time between the last and current frame from lifetime
        lifetime -= Time.deltaTime;

        // Destroys projectile after lifetime
        if (lifetime <= 0)
        {
            // Lifetime counts down in seconds; a lifetime of zero or less destroys the shot on its
            // first Update.
            Destroy(gameObject);
        }

    }

    /// <summary>
    /// Destroys this projectile if it hits an object of the tag Ground or Bound
    /// and applies damage to all enemies hit by projectiles
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter2D(Collider2D other)
    {

        //Check if the projectile hits an object of the tag Ground or Bound
        if (other.tag == "Ground" || other.tag == "Bound")
        {

            //Destroys this instance
            Destroy(gameObject);
            // Returning here stops a shot that touches ground from also running the enemy damage
            // check.
            return;

        }

        //Checks if gameObject being collided with is an enemy
        if (other.tag == "Enemy" || other.tag == "Boss_Enemy")
        {

            //Damages the enemy
            other.GetComponent<Enemy>().DamageEnemy(damage);

        }

    }
}
