/*
 * Represents one node of a level graph, holding its links to other nodes, a set of candidate room
 * names, the room picked from them and the spawned room object. A two-way link is stored as a
 * LevelConnection in each node's list. Because of this, addConnection and removeConnection also
 * update the node at the other end through addReverseConnection and removeReverseConnection.
 * getRandomizedRoom picks the room, and getSelectedRoom returns that pick later.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasicLevelNode
{
    List<LevelConnection> Connections;
    string[] PotentialRooms;
    string SelectedRoom;
    GameObject RoomInstance;

    public BasicLevelNode() {
        Connections = new List<LevelConnection>();
    }
    public BasicLevelNode(string[] potentialRooms)
    {
        Connections = new List<LevelConnection>();
        PotentialRooms = potentialRooms;
    }
    /// <summary>
    /// The given list is stored by reference, so changes made through this node also change the
    /// caller's list.
    /// </summary>
    public BasicLevelNode(List<LevelConnection> connections, string[] potentialRooms)
    {
        Connections = connections;
        PotentialRooms = potentialRooms;
    }

    public LevelConnection GetConnection(int index)
    {
        if (index >= 0 && index < Connections.Count)
        {
            return Connections[index];
        }
        Debug.Log("index not valid to get connection");
        return null;
    }
    public BasicLevelNode GetNodeAt(int index)
    {
        if(index >= 0 && index < Connections.Count)
        {
            return Connections[index].getEnd();
        }
        Debug.Log("index not valid to get node");
        return null;
    }
    public BasicLevelNode[] GetAllNodes()
    {
        List<BasicLevelNode> NodeList = new List<BasicLevelNode>();
        foreach(LevelConnection connection in Connections)
        {
            NodeList.Add(connection.getEnd());
        }
        return NodeList.ToArray();
    }

    public LevelConnection[] GetAllConnections()
    {
        return Connections.ToArray();
    }

    /// <summary>
    /// A two-way link adds one connection here pointing to node, then asks node to add one pointing
    /// back; both are marked two-way.
    /// </summary>
    public void addConnection(BasicLevelNode node, bool IsOneWay) {
        if(node == null)
        {
            Debug.Log("Connection to null instance added");
        }
        Connections.Add(new LevelConnection(node, this, IsOneWay));
        if (!IsOneWay)
        {
            node.addReverseConnection(this);
        }
    }

    public void addReverseConnection(BasicLevelNode node)
    {
        Connections.Add(new LevelConnection(node, this, false));
    }

    /// <summary>
    /// The connection must come from this node's list; for a two-way connection, the matching entry
    /// in the end node is removed first.
    /// </summary>
    public void removeConnection(LevelConnection connection)
    {
        if (!connection.isOneWay())
        {
            connection.getEnd().removeReverseConnection(this);
        }
        Connections.Remove(connection);
    }

    /// <summary>
    /// Removes only the first connection ending at target; returning right after Remove keeps the
    /// foreach from going on over the changed list.
    /// </summary>
    public void removeReverseConnection(BasicLevelNode target)
    {
        foreach (LevelConnection connection in Connections)
        {
            if (connection.getEnd() == target)
            {
                Connections.Remove(connection);
                return;
            }
        }
    }

    public void addPotentialRooms(string[] PotentialRooms) { 
        this.PotentialRooms = PotentialRooms;
    }
    public void removePotentialRooms()
    {
        this.PotentialRooms = null;
    }
    public string[] seePotentialRooms() { 
        return this.PotentialRooms;
    }
    public string getRandomizedRoom()
    {
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Length-1
        // can be picked; PotentialRooms must be set and non-empty.
        SelectedRoom = PotentialRooms[Random.Range(0, PotentialRooms.Length)];
        return SelectedRoom;
    }
    public string getSelectedRoom()
    {
        if (SelectedRoom == null)
        {
            return null;
        }
        return SelectedRoom;
    }

    public void setInstance(GameObject room)
    {
        RoomInstance = room;
    }
    public GameObject getInstance()
    {
        return RoomInstance;
    }
}
