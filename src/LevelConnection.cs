/*
 * Stores one directed link between two level nodes and whether it is one-way; it only holds data
 * that BasicLevelNode reads and writes.
 */
using UnityEngine;

public class LevelConnection
{
    BasicLevelNode End;
    BasicLevelNode Start;
    bool OneWay;

    /// <summary>
    /// Takes the end node before the start node.
    /// </summary>
    public LevelConnection(BasicLevelNode End, BasicLevelNode Start, bool oneWay) {
        this.End = End;
        this.Start = Start;
        this.OneWay = oneWay; 
    }

    public BasicLevelNode getEnd() {
        return this.End;
    }
    public BasicLevelNode getStart() {
        return this.Start;
    }
    public bool isOneWay() {
        return this.OneWay; 
    }
    public void setEnd(BasicLevelNode End)
    {
       this.End = End; 
    }
    public void setStart(BasicLevelNode Start) {
        this.Start = Start;
    }
    public void setOneWay(bool OneWay)
    {
        this.OneWay = OneWay; 
    }
}
