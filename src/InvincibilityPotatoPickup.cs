/*
 * On player contact, passes 15f to SetInvincibilityTimer and destroys the pickup.
 */
using UnityEngine;

public class InvincibilityPotatoPickup : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            other.GetComponent<Player>().SetInvincibilityTimer(15f);
            Destroy(gameObject);
        }
    }
}
