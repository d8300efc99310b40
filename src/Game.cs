using UnityEngine;

/// <summary>
/// Puts the player at the spawn point of the level chosen on the start screen and keeps the
/// index of the room the player is in.
/// </summary>
public class Game : MonoBehaviour
{
    public GameObject player;
    public bool isInitialized;
    public int roomIndex;
    [SerializeField]
    private SpawnPoint[] levelSpawnPoints;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        // ChosenLVL is zero-based, as StartScreenController stores it.
        player.transform.position = levelSpawnPoints[PlayerPrefs.GetInt("ChosenLVL")].transform.position;
        isInitialized = true;
    }

    public void SetRoomIndex(int indx)
    {
        roomIndex = indx;
    }
}
