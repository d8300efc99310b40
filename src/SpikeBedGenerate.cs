using UnityEngine;

public class SpikeBedGenerate : MonoBehaviour
{
    [SerializeField]
    private int damage;
    public int numOfSpikes;

    public GameObject spikePrefab;
    private CapsuleCollider2D col;

    private int i;
    // Start is called before the first frame update
    void Start()
    {
        col = GetComponent<CapsuleCollider2D>();
        for(i=0; i<numOfSpikes; i++)
        {
            // Spikes are placed 1 unit apart along x, starting at this object.
            Instantiate(spikePrefab, new Vector2(transform.position.x + i, transform.position.y), transform.rotation);
        }

        // After the loop i equals numOfSpikes, so 5 spikes give width 5 and offset 2, centred on
        // the middle spike.
        col.size = new Vector2(i, 1);
        col.offset = new Vector2((i-1)/2f, 0);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag == "Player")
        {
            // An invincible player takes no damage here.
            if(!collider.GetComponent<Player>().isInvincible)
            { 
                collider.GetComponent<Player>().DamagePlayer(damage);
            }
        }
    }
}
