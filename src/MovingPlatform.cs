/*
 * Moves the platform in a loop through the points array at speed units per second. It carries the
 * player by making it a child while their box colliders touch.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class MovingPlatform : MonoBehaviour
{

    public float speed;
    public int startingPoint;
    public Transform[] points;

    /// <summary>
    /// Index of the point being approached. It starts at 0, so after Start places the platform at
    /// startingPoint it heads to points[0] first.
    /// </summary>
    private int i;
    private BoxCollider2D col;
    // Start is called before the first frame update
    void Start()
    {
        col = GetComponent<BoxCollider2D>();
        transform.position = points[startingPoint].position;
    }

    // Update is called once per frame
    void Update()
    {
        // Within 0.02 units the target counts as reached and the index wraps. With 3 points it
        // goes 0, 1, 2, 0.
        if(Vector2.Distance(transform.position, points[i].position) < 0.02f){
            i++;
            if(i == points.Length){
                i = 0;
            }
        }

        transform.position = Vector2.MoveTowards(transform.position, points[i].position, speed * Time.deltaTime);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.tag == "Player"){
            if(Physics2D.IsTouching(other.collider.GetComponent<BoxCollider2D>(), col)){
                other.transform.parent = gameObject.transform;
            }
        }
    }
    private void OnCollisionExit2D(Collision2D other)
    {
        if(other.gameObject.tag == "Player"){
            if(!Physics2D.IsTouching(other.collider.GetComponent<BoxCollider2D>(), col)){
                other.transform.parent = null;
            }
        }
    }
}
