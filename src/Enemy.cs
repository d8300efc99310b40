/*
 * Moves an enemy sideways each frame at movementSpeed times its direction while keeping its
 * vertical velocity, and removes it once health drops to zero or below, leaving a copy of the
 * explosion object at its place. Direction is 0 until SetNewDirection is called, so a new enemy
 * stands still until then.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Enemy : MonoBehaviour
{
    public Game gameScrpt;
    public int health;
    [SerializeField]
    private float movementSpeed;
    [SerializeField]
    private GameObject explosion;
    private Rigidbody2D rb;
    private int direction;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        rb.velocity = new Vector2(movementSpeed * direction, rb.velocity.y);
    }

    public void SetNewDirection(int newDirection)
    {
        direction = newDirection;
    }

    public void DamageEnemy(int damage)
    {
        health -= damage;
        if(health <= 0)
        {
            // The explosion removes itself through EventExplosion.End.
            Instantiate(explosion, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
