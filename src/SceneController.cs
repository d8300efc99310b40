using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    private Animator transition;

    void Awake()
    {
        transition = GetComponent<Animator>();
    }

    /// <summary>
    /// Plays the room transition that covers a DoorWay's teleport.
    /// </summary>
    public void LoadRoom()
    {
        transition.SetTrigger("RoomTransition");
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
