using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds each level as a graph of BasicLevelNode rooms: a start room, normal rooms, then a boss
/// room, each chosen from its candidate names and placed in a row.
/// </summary>
public class LevelGenerator : MonoBehaviour
{
    public static LevelGenerator Instance;

    [Header("Rooms")]
    // Each room is found here by the name its node picks.
    [SerializeField] private GameObject[] roomPrefabs;
    [SerializeField] private string[] startRooms;
    [SerializeField] private string[] normalRooms;
    [SerializeField] private string[] bossRooms;
    [SerializeField] private int normalRoomCount = 2;
    [SerializeField] private float roomDistance = 20f;

    [Header("Levels")]
    // After this many levels the next call loads the Victory scene.
    [SerializeField] private int levelCount = 3;
    [SerializeField] private Transform player;

    private int currentLevel;
    private List<BasicLevelNode> levelNodes = new List<BasicLevelNode>();

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        GenerateNextLevel();
    }

    public void GenerateNextLevel()
    {
        if (currentLevel >= levelCount)
        {
            SceneManager.LoadScene("Victory");
            return;
        }

        currentLevel++;
        Debug.Log("Generating level " + currentLevel);

        foreach (BasicLevelNode node in levelNodes)
        {
            Destroy(node.getInstance());
        }

        // A chain of two-way links: start, normal rooms, boss.
        BasicLevelNode startNode = new BasicLevelNode(startRooms);
        BasicLevelNode last = startNode;
        for (int i = 0; i <= normalRoomCount; i++)
        {
            BasicLevelNode next = new BasicLevelNode(i < normalRoomCount ? normalRooms : bossRooms);
            last.addConnection(next, false);
            last = next;
        }

        // Walks the graph breadth first from the start node; each room is placed once.
        levelNodes = new List<BasicLevelNode> { startNode };
        for (int i = 0; i < levelNodes.Count; i++)
        {
            foreach (BasicLevelNode neighbour in levelNodes[i].GetAllNodes())
            {
                if (!levelNodes.Contains(neighbour))
                {
                    levelNodes.Add(neighbour);
                }
            }

            PlaceRoom(levelNodes[i], new Vector3(i * roomDistance, 0f, 0f));
        }

        player.position = startNode.getInstance().transform.position;
    }

    private void PlaceRoom(BasicLevelNode node, Vector3 position)
    {
        string roomName = node.getRandomizedRoom();

        foreach (GameObject prefab in roomPrefabs)
        {
            if (prefab.name == roomName)
            {
                node.setInstance(Instantiate(prefab, position, Quaternion.identity));
                return;
            }
        }

        Debug.LogError("No room prefab named " + roomName);
    }
}
