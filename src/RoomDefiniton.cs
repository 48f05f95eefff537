using UnityEngine;

/// <summary>
/// Marks the root object of a room, so objects inside can find their own room.
/// </summary>
public class RoomDefiniton : MonoBehaviour
{
}
