/*
 * Moves the player through a door to another spot in the same scene. The trigger callbacks
 * remember which Player entered and whether it is still inside. Update starts the Teleport
 * coroutine when W is pressed. Teleport asks SceneController to load the room, moves the player to
 * destination and reports nextRoomIndx to Game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorWay : MonoBehaviour
{
    [SerializeField]
    private Game game;
    private BoxCollider2D col;
    public Transform destination;
    private bool playerCanEnter;
    private Player player;
    public int nextRoomIndx;
    SceneController sceneController;

    void Awake()
    {
        game = GameObject.Find("Game").GetComponent<Game>();
        sceneController = GameObject.FindGameObjectWithTag("SceneController").GetComponent<SceneController>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            player = other.GetComponent<Player>();
            playerCanEnter = true;
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.W) && playerCanEnter == true)
        {
            if(player.enteringDoor == false){
                player.LockPosition();
                player.ToggleDoorEntryAnim();
                StartCoroutine(Teleport(player.gameObject.transform));
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            playerCanEnter = false;
        }       
    }

    /// <summary>
    /// LoadRoom runs 0.3 s after the key press and the player moves 0.5 s after that, 0.8 s in
    /// total. Only then is the position unlocked and enteringDoor reset to false.
    /// </summary>
    IEnumerator Teleport(Transform playerTrans)
    {
        yield return new WaitForSeconds(0.3f);
        sceneController.LoadRoom();
        yield return new WaitForSeconds(0.5f);
        // Assigning a Vector2 to position sets z to 0.
        playerTrans.position = new Vector2(destination.transform.position.x, destination.transform.position.y);
        game.SetRoomIndex(nextRoomIndx);
        player.UnLockPosition();
        player.enteringDoor = false;
    }
}
