/*
 * Gives the touching player one potion, then removes the pickup from the scene.
 */
using UnityEngine;

public class HealthPotionPickup : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            other.GetComponent<Player>().IncrementPotionCounter(1);
            Destroy(gameObject);
        }
    }
}
