/*
 * Removes its own GameObject as soon as End is called.
 */
using UnityEngine;

public class EventExplosion : MonoBehaviour
{
    void End()
    {
        Destroy(gameObject);
    }
}
