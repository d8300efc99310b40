/*
 * Spawns one enemy as a child of this object while the player is within radius, and destroys it
 * once the player moves out. Update waits until Game reports isInitialized before reading its
 * player object. From then on it checks the distance every frame and hands direction and the Game
 * reference to each new Enemy.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject enemyToSpawn;
    [SerializeField]
    private GameObject currEnemy;
    private Enemy enemyScrpt;
    [SerializeField]
    private GameObject game;
    [SerializeField]
    private Game gameScrpt;
    private GameObject playerObject;
    private bool isInitialized;
    private bool enemySpawned;

    public float radius;
    public int direction;

    void Awake()
    {
        game = GameObject.Find("Game");
        gameScrpt = game.GetComponent<Game>();
        enemySpawned = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(isInitialized==false && (game.GetComponent<Game>().isInitialized == true))
        {
            playerObject = gameScrpt.player;
            isInitialized = true;
        }
        
        if(isInitialized)
        {
            Vector2 playerPos = new Vector2(playerObject.transform.position.x, playerObject.transform.position.y);
            Vector2 enemyPos = new Vector2(transform.position.x, transform.position.y);

            // enemySpawned stays true after a spawn. An enemy removed while the player is still in
            // range is therefore not replaced until the player leaves radius and comes back.
            if ((Vector2.Distance(playerPos, enemyPos) < radius) && enemySpawned == false){
                if(currEnemy == null){
                    currEnemy = Instantiate(enemyToSpawn, this.transform);
                    enemyScrpt = currEnemy.GetComponent<Enemy>();
                    enemyScrpt.SetNewDirection(direction);
                    enemyScrpt.gameScrpt = gameScrpt;
                    enemySpawned = true;
                }
            }
            else if(!((Vector2.Distance(playerPos, enemyPos) < radius)) || !enemySpawned){
                if(currEnemy != null){
                    Destroy(currEnemy);
                    enemyScrpt = null;
                }
            enemySpawned = false;
            }       
        }
    }
}
