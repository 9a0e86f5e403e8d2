/*
 * Shared quest state; Mission.Reset fills availability and display counts.
 */
using UnityEngine;

public class MissionClass {

    public int MissionID;
    public bool Available;
    public bool displayNumber;
    public string ExistNumber;
    public string RequiredNumber;
}
