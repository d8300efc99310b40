using UnityEngine;

/// <summary>
/// The parent of the Rooms. It keeps the room the player last entered.
/// </summary>
public class Map : MonoBehaviour
{
    public Room currentRoom;

    public void SetCurrentRoom(Room room)
    {
        currentRoom = room;
    }
}
