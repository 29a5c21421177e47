/*
 * Keeps a static, 1-based list of levels with one current level, moves a running score between
 * them and raises OnLevelChanged on each switch. Instances expose the game singletons and a set of
 * empty virtual hooks that a subclass such as Level1 fills in. Initialize must run before Create,
 * and ResetStates calls the reset hooks in a fixed order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class Level {
    
    public static Level current;
    public static List<Level> levels;
    public static Action OnLevelChanged;

    public int num;
    public float time;
    public float distance;
    public int shotCount;
    public int startScore;
    public int score;

    public int ballLimit;
    public int ballCount;

    public int targetLimit;
    public int targetCount;
    public bool useBlocks;

    public bool useGk;

    /// <summary>
    /// Clears the list, the current level and any event handlers.
    /// </summary>
    public static void Initialize () {
        current = null;
        levels = new List<Level> ();
        OnLevelChanged = null;
    }

    /// <summary>
    /// Always builds a Level1, appends it and numbers it by its position in the list, starting at
    /// 1, with a full ball supply and zeroed counters.
    /// </summary>
    public static Level1 Create ( float time , float distance , int ballLimit , int targetLimit , bool useBlocks , bool useGk ) {
        Level1 level = new Level1 ();
        levels.Add ( level );
        level.num = levels.Count;
        level.time = time;
        level.distance = distance;
        level.ballLimit = ballLimit;
        level.targetLimit = targetLimit;
        level.useBlocks = useBlocks;
        level.useGk = useGk;
        level.shotCount = 0;
        level.startScore = 0;
        level.score = 0;
        level.ballCount = level.ballLimit;
        level.targetCount = 0;
        return level;
    }

    /// <summary>
    /// Numbers are 1-based; 0 or a number past the list count throws ArgumentOutOfRangeException.
    /// </summary>
    public static Level GetLevel ( int num ) {
        return levels[ num - 1 ];
    }

    /// <summary>
    /// Three cases: the first level ever set starts at score 0; setting the current level again is
    /// a restart that puts score back to startScore and refills the counters; moving to another
    /// level carries the score over. For example, finishing level 1 on 120 starts level 2 at 120,
    /// and restarting level 2 after reaching 150 puts it back to 120.
    /// </summary>
    public static void SetLevel ( Level level ) {
        if ( current == null ) {
            level.startScore = 0;
            level.score = 0;
        }
        else if ( current != null && current.num == level.num ) {
            level.score = level.startScore;
            level.shotCount = 0;
            level.ballCount = level.ballLimit;
            level.targetCount = 0;
        }
        else if ( current != null && current.num != level.num ) {
            level.startScore = current.score;
            level.score = current.score;
        }
        current = level;
        if ( OnLevelChanged != null ) {
            OnLevelChanged ();
        }
    }

    public static void SetLevel ( int num ) {
        SetLevel ( GetLevel ( num ) );
    }

    public static void NextLevel () {
        // Without a current level this starts at level 1.
        int nextNum = current == null ? 1 : current.num + 1;
        SetLevel ( nextNum );
    }

    public static void RestartLevel () {
        // Needs a current level to exist.
        SetLevel ( current );
    }

    public Game game {
        get {
            return Game.current;
        }
    }

    public StadiumController stadium {
        get {
            return StadiumController.current;
        }
    }
    
    public CameraController cam {
        get {
            return CameraController.current;
        }
    }
    
    public Goal goal {
        get {
            return Goal.current;
        }
    }
    
    public Ball ball {
        get {
            return Ball.current;
        }
    }
    
    public GkController goalkeeper {
        get {
            return GkController.current;
        }
    }
    
    public PlayerController player {
        get {
            return PlayerController.current;
        }
    }

    /// <summary>
    /// The order matters: OnReset creates the ball before OnResetBall places it, and the camera is
    /// reset last because Level1 moves it toward the ball's new position.
    /// </summary>
    public void ResetStates () {
        OnReset ();
        OnResetBall ();
        OnResetPlayer ();
        OnResetPlayers ();
        OnResetObjects ();
        OnResetGoalkeeper ();
        OnResetCamera ();
    }
    
    public virtual void OnStart () {

    }
    
    public virtual void OnReset () {

    }

    public virtual void OnResetBall () {

    }

    public virtual void OnResetPlayer () {

    }

    public virtual void OnResetPlayers () {

    }

    public virtual void OnResetObjects () {

    }

    public virtual void OnResetGoalkeeper () {

    }

    public virtual void OnResetCamera () {

    }

    public virtual void OnUpdate () {

    }

    public virtual void OnShootout ( ShootoutInfo info ) {

    }

    public virtual void OnTouchStart ( BallTouchAction ballAction ) {

    }

    public virtual void OnTouchContinue ( BallTouchAction ballAction , Vector3 moveDirection ) {

    }

    public virtual void OnTouchEnd ( BallTouchAction ballAction , ShootoutInfo info ) {

    }

}
