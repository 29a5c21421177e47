using UnityEngine;


/// <summary>
/// Sets up a shooting level: the camera stands a set distance in front of the goal, a new ball is
/// rolled toward it, and after each shot the camera moves to a random shot point. OnUpdate starts
/// the goalkeeper when the shot begins and walks him back to his spot once he is idle again, using
/// the ShootoutInfo saved in OnShootout.
/// </summary>
public class Level1 : Level {

    private ShootoutInfo _info;
    private int _lastShotPoint = -1;

    public override void OnStart () {
        cam.Stop ();
        cam.SetFOV ( 55f );
        cam.height = 2f;
        // With the goal's direction (-1, 0) and a distance of 20, the camera stands at (35, 0).
        cam.position2d = goal.center + goal.direction * distance;
        cam.SetLookTarget ( goal.center );
        if ( useGk ) {
            goalkeeper.ResetState ( goal.gkPoint );
        }        
    }
    
    public override void OnReset () {
        // The ball is created with a random value from Geom.Randomize(1, 6); net collision stays
        // discrete until a shot.
        Ball.Create ( Geom.Randomize ( 1 , 6 ) , true );
        goal.SetCollisionMode ( false );
    }

    public override void OnResetBall () {
        // The ball starts 7 units from the camera toward the goal and is shot back toward the
        // camera with a speed of 5.
        Vector2 startPosition = Geom.MovePoint ( cam.position2d , goal.center , 7f );
        Vector2 startDir = ( cam.position2d - goal.center ).normalized;
        ball.ResetState ( startPosition );
        ball.Shot ( Geom.V3 ( startDir , 0f ) , 5f , true );
    }

    public override void OnResetPlayer () {
    }

    public override void OnResetPlayers () {
    }

    public override void OnResetObjects () {

    }

    public override void OnResetGoalkeeper () {
    }

    public override void OnResetCamera () {
        Vector2 destPos = Geom.MovePoint ( cam.position2d , ball.position2d , 0.5f );
        cam.StartMoving ( destPos , 1f );
    }

    public override void OnShootout ( ShootoutInfo info ) {
        // The info is kept for goalkeeper.Run in OnUpdate; continuous net collision is turned on
        // while the shot is in flight.
        _info = info;
        cam.Stop ();
        ball.shotAfterDestroy = true;
        goal.SetCollisionMode ( true );

        JQ.Trigger ( 0.25f , x => {
            // The previous shot point index goes back in, and the new one is stored for the next
            // call.
            Vector2 destPos = game.GetRandomShotPoint ( out _lastShotPoint , _lastShotPoint );
            cam.StartMoving ( destPos , 3f );
        } , null );

    }

    public override void OnUpdate () {
        if ( ball == null || goalkeeper == null || useGk == false ) return;
        // Starts the keeper once the shot is in flight; Run sets isReady, so this repeats only
        // while the keeper is still in "start".
        if ( ball.isActive && game.state == ShotState.shooting && ( goalkeeper.isReady == false || goalkeeper.IsCurrentAnim ( "start" ) ) ) {
            goalkeeper.Run ( _info );
        }
        else if ( goalkeeper.isReady && goalkeeper.IsCurrentAnim ( "idle" ) ) {
            // kaleciyi en yakin noktaya goturuyor
            goalkeeper.ResetState ( goalkeeper.position2d );
            // ResetState clears isReady so the next shot can start him again; he then sidesteps
            // back to gkPoint if he is more than 0.25 from it.
            if ( goalkeeper.Distance ( goal.gkPoint ) > 0.25f ) {
                goalkeeper.lookDirection2d = goal.direction;
                goalkeeper.Go ( goal.gkPoint , 0f , 0.7f , 0.7f , 0f );
                int turnSide = Geom.GetTurnDirection ( goalkeeper.lookDirection2d , goalkeeper.goDirection );
                if ( turnSide == Geom.left ) {
                    goalkeeper.PlayAnim ( "yurume_sol_yan_eyik" );
                }
                else {
                    goalkeeper.PlayAnim ( "yurume_sag_yan_eyik" );
                }
            }
        }
    }

    public override void OnTouchStart ( BallTouchAction ballAction ) {

    }
    
    public override void OnTouchContinue ( BallTouchAction ballAction , Vector3 moveDirection ) {

    }

    public override void OnTouchEnd ( BallTouchAction ballAction , ShootoutInfo info ) {
        
    }

}
