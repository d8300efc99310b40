/*
 * Tells the parent Map this room is current when the player enters its trigger. It caches its
 * world position on Awake and draws camBounds as a wire gizmo.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
    private Map map;

    public float positionX, positionY;

    public float camMinX, camMaxX, camMinY, camMaxY;

    public GameObject playerSpawnPoint;

    public Vector2 camBounds;

    void Awake()
    {
        map = GetComponentInParent<Map>();

        positionX = gameObject.transform.position.x;
        positionY = gameObject.transform.position.y;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            map.SetCurrentRoom(this);
        }
        
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, camBounds);
    }
}
