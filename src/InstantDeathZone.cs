/*
 * Deals 6 damage to the player on a physical collision, not a trigger, and draws its box collider
 * as a wire gizmo.
 */
using UnityEngine;

public class InstantDeathZone : MonoBehaviour
{

    public BoxCollider2D col;

    private void Awake()
    {
        col = GetComponent<BoxCollider2D>();
    }


    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.collider.tag == "Player")
        {
            other.collider.GetComponent<Player>().DamagePlayer(6);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, col.size);
    }
}
