/*
 * Fetches its EdgeCollider2D once on Awake and holds a serialized damage value.
 */
using UnityEngine;

public  class SpikeHazard : MonoBehaviour
{
    [SerializeField]
    private int damage;
    private EdgeCollider2D eCol;

    private void Awake()
    {
        eCol = GetComponent<EdgeCollider2D>();
    }
}
