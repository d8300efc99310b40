/*
 * Ends the level when the player presses W while standing in this trigger. FinishLevel plays the
 * finish and door-entry animations, records CameFromLVL = 1 and loads the start screen scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoalDoorWay : MonoBehaviour
{

    private Player player;
    private bool playerCanEnter;
    private SceneController sceneController;

    void Awake()
    {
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
                // Set here, before the coroutine starts, so repeated presses during the 2.3 s wait
                // do not start a second FinishLevel.
                player.enteringDoor = true;
                StartCoroutine(FinishLevel());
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

    IEnumerator FinishLevel()
    {
        player.ToggleLevelFinishedAnim();
        yield return new WaitForSeconds(2f);
        player.ToggleDoorEntryAnim();
        yield return new WaitForSeconds(0.3f);

        // StartScreenController reads this to open straight onto the level select menu.
        PlayerPrefs.SetInt("CameFromLVL", 1);
        sceneController.LoadScene("StartScreenScene");
    }
}
