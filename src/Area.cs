/*
 * Converts scene marker zones into static 2D areas that other code reads through Area.game,
 * Area.goal and so on. Each zone's area is read in Awake before its GameObject is destroyed, so
 * the marker objects never survive past startup.
 */
using UnityEngine;

public class Area : MonoBehaviour
{
    public RealTimeZone zoneGame;
    public RealTimeZone zoneCam;
    public RealTimeZone zoneGoal;
    public RealTimeZone zoneGoalLeft;
    public RealTimeZone zoneGoalRight;
    public RealTimeZone zoneGoalMiddle;

    public static Area2D game;
    public static Area2D cam;
    public static Area2D goal;
    public static Area2D goalLeft;
    public static Area2D goalRight;
    public static Area2D goalMiddle;

    void Awake()
    {
        game = zoneGame.GetArea();
        cam = zoneCam.GetArea();
        goal = zoneGoal.GetArea();
        goalLeft = zoneGoalLeft.GetArea();
        goalRight = zoneGoalRight.GetArea();
        goalMiddle = zoneGoalMiddle.GetArea();
        Destroy(zoneGame.gameObject);
        Destroy(zoneCam.gameObject);
        Destroy(zoneGoal.gameObject);
        Destroy(zoneGoalLeft.gameObject);
        Destroy(zoneGoalRight.gameObject);
        Destroy(zoneGoalMiddle.gameObject);
    }
}
