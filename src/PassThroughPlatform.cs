/*
 * Lets the player drop through the platform. The collision callbacks track whether the player's
 * box collider is touching it. While it is, pushing down on the Vertical axis disables the
 * collider, and EnableCollider turns it back on one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PassThroughPlatform : MonoBehaviour
{
    private Collider2D col;
    public bool playerOnPlatform = false;

    // Start is called before the first frame update
    void Start()
    {
        col = GetComponent<Collider2D>();
    }

    /// <summary>
    /// Changes the flag only when the colliding object carries a Player component, on top of the
    /// callers' tag check.
    /// </summary>
    private void SetPlayerOnPlatform(Collision2D other, bool value)
    {
        if(other.gameObject.GetComponent<Player>() != null)
        {
            playerOnPlatform = value;
        }
    }

    private void Update()
    {
        if(playerOnPlatform)
        {
            // Each frame this holds while the flag is true starts another coroutine, and each one
            // re-enables the collider after its own second.
            if (Input.GetAxisRaw("Vertical") < 0 )
            {
                col.enabled = false;
                StartCoroutine(EnableCollider());
            }
        }
    }

    IEnumerator EnableCollider()
    {
        yield return new WaitForSeconds(1f);
        col.enabled = true;
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        
        if (collision.gameObject.tag == "Player")
        {
            if (Physics2D.IsTouching(collision.collider.GetComponent<BoxCollider2D>(), col))
            {
                SetPlayerOnPlatform(collision, true);
            }
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (!Physics2D.IsTouching(collision.collider.GetComponent<BoxCollider2D>(), col))
            {
                SetPlayerOnPlatform(collision, false);
            }
        }
    }
}
