/*
 * Drives the computer goalkeeper for one shot at a time; only the instance held in current acts.
 * ResetState clears the per-shot state before a shot, and Run, once the shot starts, projects the
 * shot onto the goal plane and rolls this shot's difficulty. Each LateUpdate then either tracks
 * and dives toward that target (Loop1) or dives the wrong way on purpose (Loop2), then moves,
 * animates and pins a caught ball to a hand. FixedUpdate watches for bone contact with the ball
 * and turns it into a catch or a deflection. ResetState must run before Run, and Run before the
 * loops can react.
 */
using UnityEngine;
using System;


public class GkController : BasePlayerController {

    /// <summary>
    /// Only the controller stored here runs its FixedUpdate and LateUpdate work; every other
    /// instance returns early.
    /// </summary>
    public static GkController current;

    /// <summary>
    /// Time of the last registered ball touch; CollisionLoop ignores new touches for 0.3 seconds
    /// after it.
    /// </summary>
    private float _collisionTime = 0f;
    /// <summary>
    /// True after a catch: CollisionLoop stops checking touches and LateUpdate keeps the ball at
    /// _controlObj's hold point every frame.
    /// </summary>
    private bool _ballControlOk = false;
    /// <summary>
    /// Makes sure the delayed save-counting trigger in OnTouchBall is scheduled at most once per
    /// shot.
    /// </summary>
    private bool _savedTriggerOk = false;
    private Transform _controlObj = null;
    private bool _isReady = false;
    /// <summary>
    /// Where the shot meets the goal plane, set by Run; the 2D copy is used for distances and the y
    /// value for choosing jump heights.
    /// </summary>
    private Vector3 _shotTarget;
    private Vector2 _shotTarget2d; 
    /// <summary>
    /// When true, LateUpdate sends the keeper through Loop2, a dive away from the shot.
    /// </summary>
    private bool _reverseJump = false;
    /// <summary>
    /// Upper limit on dive length in StartJumpAction: 1.5 on low performance, 2.5 otherwise.
    /// </summary>
    private float _maxJumpDistance = 0f;
    /// <summary>
    /// Delay after ball.shotStartTime before Loop1 reacts; only applied when _lowPerformance is
    /// set.
    /// </summary>
    private float _reflexDuration = 0f;
     private bool _lowPerformance = false;

    private GkAction _action = GkAction.none;

    /// <summary>
    /// The outgoing keeper is stopped, its animator disabled and moved to the origin, so only one
    /// keeper is ever shown acting. Passing the keeper that is already current also disables its
    /// animator; ResetState turns it back on.
    /// </summary>
    public static void SetCurrent ( GkController controller ) {
        if ( current != null ) {
            current.Stop ();
            current.mAnimator.enabled = false;
            current.position = Vector3.zero;
        }
        current = controller;
    }

    void Awake () {
        Initialize ();
    }

    /// <summary>
    /// Sets the facing frame whose forward direction is used for looking, dive offsets and the goal
    /// plane.
    /// </summary>
    void Start () {
        vector = Vector.defence;
    }

    /// <summary>
    /// Clears every per-shot flag and animation bool, plays "start" and places the keeper. The
    /// animator is re-enabled here because SetCurrent disables it. _collisionTime and the shot
    /// target are left as they were; Run overwrites the target.
    /// </summary>
    public void ResetState ( Vector2 startPosition ) {
        _turn = false;
        _isReady = false;
        _ballControlOk = false;
        _reverseJump = false;
        _lowPerformance = false;
        _savedTriggerOk = false;
        _action = GkAction.none;
        _selArea = null;
        Stop ();
        mAnimator.enabled = true;
        AnimSetBool ( "hazir" , false );
        AnimSetBool ( "uzuntu 1" , false );
        AnimSetBool ( "uzuntu 2" , false );
        AnimSetBool ( "sevinme" , false );
        PlayAnim ( "start" );
        position2d = startPosition;

        if ( Game.mode == GameMode.freeKick ) {
            LookAt ( ball.position2d );
        }
        else {
            lookDirection2d = vector.forward;
        }
        
    }

    public void SadnessAnim () {
        // The number from Geom.Randomize(1, 3) is appended to the bool name; ResetState clears the
        // "uzuntu 1" and "uzuntu 2" variants.
        AnimSetBool ( "uzuntu " + Geom.Randomize ( 1 , 3 ) , true );
    }

    public void EnjoyAnim () {
        // No celebration while the keeper still holds the ball.
        if ( _ballControlOk == false ) {
            AnimSetBool ( "sevinme" , true );
        }
    }

    public void ReadyAnim () {
        AnimSetBool ( "hazir" , true );
    }

    /// <summary>
    /// Area chosen through SelectArea. In a penalty against the pc shooter it decides which loop
    /// runs; a null value means only shots into Area.goalMiddle get a reaction.
    /// </summary>
    private Area2D _selArea;
    public void SelectArea ( Area2D area ) {
        _selArea = area;
    }

    /// <summary>
    /// Touches are checked in the physics step, so catches and deflections act on the ball's
    /// rigidbody there.
    /// </summary>
    void FixedUpdate () {
        if ( current != this || ball == null ) {
            return;
        }
        CollisionLoop ();
    }

    /// <summary>
    /// One-shot guard so the get-up move after a roll or dive is issued only once per ResetState.
    /// </summary>
    private bool _turn = false;

    /// <summary>
    /// Order matters: decide on an action, advance motion and animation, then pin a held ball.
    /// LateUpdate runs after the Animator has posed the bones, so the hand transform used for the
    /// ball is this frame's pose.
    /// </summary>
    void LateUpdate () {
        if ( current != this || ball == null ) {
            return;
        }
        // Decisions are made only between Run and the start of a dive; once _action is attack the
        // keeper just follows its dive.
        if ( _isReady && _action != GkAction.attack ) {
            if ( Game.mode == GameMode.penalty && Game.current.shooter == Shooter.pc ) {
                // With a null _selArea and a target outside goalMiddle, neither loop runs and the
                // keeper stays put.
                if ( _selArea == null && Area.goalMiddle.In ( _shotTarget ) ) {
                    Loop1 ();
                }
                else if ( _selArea != null && _selArea.In ( _shotTarget ) ) {
                    Loop1 ();
                }
                else if ( _selArea != null && _selArea.In ( _shotTarget ) == false ) {
                    Loop2 ();
                }
            }
            else if ( _reverseJump == false ) {
                Loop1 ();
            }
            else {
                Loop2 ();
            }
            // A sideways step still running is stopped once the shot is already out or a goal.
            if ( _action == GkAction.stepping && isMoving ) {
                if ( Game.current.state == ShotState.Out || Game.current.state == ShotState.goal ) {
                    Stop ();
                }
            }
        }
        MotionLoop ();
        AnimLoop ();
        // kaleci yere yuvarlaninca otomatik kalkarak orta alana geliyor.
        if ( _turn == false && isMoving == false && IsCurrentAnim ( "k_sol_yuvarlanma" , "k_sag_yuvarlanma" , "k_plonjon_sol" , "k_plonjon_sag" ) ) {
            // Set before Go so the condition cannot fire again while the keeper is walking away.
            _turn = true;
            Go ( position2d + goDirection , 0f , 1f , 1f );                
        }
        if ( _ballControlOk ) {
            Vector3 handWPoint = _controlObj.TransformPoint ( _handHoldPoint );
            // Keeps the ball's lowest point from going under y = 0 when the hand is near the
            // ground.
            if ( handWPoint.y < Ball.radius ) {
                handWPoint.y = Ball.radius;
            }
            ball.position = handWPoint;
            ball.skin.position = handWPoint;
        }
        HeadLookLoop ();
    }

    private void CollisionLoop () {

        // A touch counts only when nothing is held, the shot is in flight and more than 0.3 s have
        // passed since the last one; a touch at 2.0 s blocks others until after 2.3 s.
        if ( _ballControlOk == false && Game.current.state == ShotState.shooting && Time.time > _collisionTime + 0.3f ) {
            Transform bone = GetTouchedBone ( ball.transform );             
            if ( bone != null ) {
                _collisionTime = Time.time;
                OnTouchBall ( bone );
                Debug.Log ( "Ball touch > " + bone.name );
            }         
        }  

    }

    /// <summary>
    /// The first touch of a shot schedules a check one second later: if the shot has not become a
    /// goal by then, saved goes up, and against the pc shooter a defensive score is added. Shootout
    /// mode never counts saves here and never catches.
    /// </summary>
    private void OnTouchBall ( Transform bone ) {
        if ( Game.mode != GameMode.shootout && _savedTriggerOk == false ) {
            _savedTriggerOk = true;
            JQ.Trigger ( 1f , x => {
                if ( Game.current.state != ShotState.goal ) {
                    saved++;
                    if ( Game.current.shooter == Shooter.pc) {
                        Menu_Oyun.current.AddScore ( ScoreType.defensive );
                    }
                }
            } , null );
        }        
        // A touch during a catching or diving animation becomes a catch; any other touch deflects
        // the ball.
        if ( Game.mode != GameMode.shootout && IsCurrentAnim ( "k_top_al_yat_sol" , "k_top_al_yat_sag" , "k_top_al_4" ,  "k_top_al_sol_yer" , "k_top_al_sag_yer" , "k_plonjon_sol" , "k_plonjon_sag" ) ) { // top alma
            _ballControlOk = true;
            // Left-side catch animations hold with rhand and right-side ones with lhand;
            // k_top_al_4 and the dives use whichever hand is nearer the ball.
            if ( IsCurrentAnim ( "k_top_al_yat_sol" , "k_top_al_sol_yer" ) ) {
                _controlObj = rhand;
            }
            else if ( IsCurrentAnim ( "k_top_al_yat_sag" , "k_top_al_sag_yer" ) ) {
                _controlObj = lhand;
            }
            else {
                _controlObj = ball.Distance ( lhand.position ) < ball.Distance ( rhand.position ) ? lhand : rhand;
            }
            // Kinematic so physics no longer moves the ball; LateUpdate positions it at the hand
            // from now on.
            ball.mRigidbody.isKinematic = true;
        }
        else {
            if ( ball.speed > 10f ) {
                ball.PlayKickSound ();
            }
            // Deflection direction is the reversed ball direction plus the keeper's travel
            // direction, or his look direction when he is standing still.
            Vector3 glookDir = Geom.V3 ( goDirection , 0f );
            if ( glookDir == Vector3.zero ) {
                glookDir = lookDirection;
            }
            Vector3 reflectDir = ( -ball.direction + glookDir ).normalized;
            // A fifth of the incoming speed, kept between 4 and 8: 25 gives 5, 50 gives 8, 10
            // gives 4.
            float speed = Mathf.Clamp ( ball.speed * 0.2f , 4f , 8f );
            ball.playerCollision = true;
            ball.mRigidbody.velocity = reflectDir * speed;
            ball.UpdateSkinDirection ();
            if ( Game.mode != GameMode.shootout ) {
                EnjoyAnim ();
            }
        }

    }

    /// <summary>
    /// Conditions are tried in order and the first match sets the look target. Once the shot state
    /// is goal or later, start and ready fall back to idle, and a side step ends in idle once
    /// motion stops unless a dive is under way.
    /// </summary>
    private void AnimLoop () {
        if ( Game.current.state >= ShotState.goal && IsCurrentAnim ( "start" , "ready" ) ) {
            PlayAnim ( "idle" );
        }               
        else if ( _action != GkAction.attack && isMoving == false && IsCurrentAnim ( "yurume_sol_yan_eyik" , "yurume_sag_yan_eyik" ) ) {
            PlayAnim ( "idle" );
        }
        if ( _action == GkAction.attack && IsCurrentAnim ( "start" , "ready" , "idle" ) == false ) {
            _lookTarget = Vector3.zero;
        }
        else if ( IsCurrentAnim ( "sevinme" , "uzuntu_1" , "uzuntu_2" , "k_sol_yuvarlanma" , "k_sag_yuvarlanma" ) ) {
            _lookTarget = Vector3.zero;  
        }
        else if ( lfoot.position.y > 0.25f && rfoot.position.y > 0.25f ) { // ziplarken topa bakmasin donus acisi bozuluyor!
            _lookTarget = Vector3.zero;
        }       
        else if ( _ballControlOk && IsCurrentAnim ( "idle" ) ) {
            // A keeper holding the ball in idle looks at the camera.
            _lookTarget = cam.position;
        }
        else if ( _ballControlOk ) {
            _lookTarget = Vector3.zero;
        }
        else {
            _lookTarget = ball.position;
        }
    }
         
    public bool isReady {
        get {
            return _isReady;
        }
    }

    /// <summary>
    /// The target is found by extending the last segment of info.points to the goal plane, so
    /// info.points needs at least two entries. The wrong-way dive is only rolled for a penalty
    /// taken by the human shooter; in a penalty the ready animation follows 0.8 s later.
    /// </summary>
    public void Run ( ShootoutInfo info ) {      
        _isReady = true;
        _reverseJump = false;
        _shotTarget = GetClosestPointOnGoal ( info.points[ info.points.Count - 2 ] , ( info.points[ info.points.Count - 1 ] - info.points[ info.points.Count - 2 ] ).normalized );
        _shotTarget2d = Geom.V2 ( _shotTarget );
        if ( Game.mode == GameMode.penalty && Game.current.shooter == Shooter.human) {
            BuildReverseJump ();
        }
        BuildPerformance ();
        if ( Game.mode == GameMode.penalty ) {
            Invoke ( "ReadyAnim" , 0.8f );
        }
    }

    /// <summary>
    /// Easy gives roughly 40 in 100 and hard roughly 30 in 100; any other level leaves the false
    /// value that Run set.
    /// </summary>
    private void BuildReverseJump () {

        if ( Settings.current.gameLevel == GameLevel.easy ) {
            _reverseJump = Geom.Randomize ( 0 , 100 ) < 40;
        }
        else if ( Settings.current.gameLevel == GameLevel.hard ) {
            _reverseJump = Geom.Randomize ( 0 , 100 ) < 30;
        }
        Debug.Log ( "GK Reverse Jump : " + _reverseJump );

    }

    /// <summary>
    /// The first matching rule wins: a wrong-way dive or a shootout always gets full performance, a
    /// keeper whose position is not G is always low, and otherwise a random roll decides. The
    /// pc-shooter check comes before the level checks, so the level plays no part when the pc
    /// shoots; a level other than easy or hard leaves full performance.
    /// </summary>
    private void BuildPerformance () {

        _lowPerformance = false;
        if ( _reverseJump ) {
            _lowPerformance = false;
        }
        else if ( Game.mode == GameMode.shootout ) {
            _lowPerformance = false;
        }
        else if ( data.data.mevki != MainPos.G ) {
            _lowPerformance = true;
        }
        else if ( Game.current.shooter == Shooter.pc ) {
            _lowPerformance = Geom.Randomize ( 0 , 100 ) < ( Game.mode == GameMode.dribbling ? 50 : 30 );
        }
        else if ( Settings.current.gameLevel == GameLevel.hard ) {
            _lowPerformance = Geom.Randomize ( 0 , 100 ) < ( Game.mode == GameMode.dribbling ? 50 : 30 );
        }
        else if ( Settings.current.gameLevel == GameLevel.easy ) {
            _lowPerformance = Geom.Randomize ( 0 , 100 ) < ( Game.mode == GameMode.dribbling ? 60 : 40 );
        }

        // Low performance reacts 0.15 s late, dives at most 1.5 and gets weaker SetupMotor values
        // than full performance.
        if ( _lowPerformance ) {
            _reflexDuration = 0.15f;
            _maxJumpDistance = 1.5f;
            SetupMotor ( 6f , 10f , 10f );
        }
        else {
            _reflexDuration = 0f;
            _maxJumpDistance = 2.5f;
            SetupMotor ( 7f , 15f , 10f );
        }

        Debug.Log ( "GK Low Performance : " + _lowPerformance );

    }

    /// <summary>
    /// Chooses a dive animation from the target height and the keeper's distance to it, then
    /// replaces "@" with "sol" or "sag" by turning side. For example, a 1.8 high target at 1.2 away
    /// is not near (0.5), misses the 0.8 and 1.5 height bands, and ends as k_ziplama_sag_3_3 or
    /// k_ziplama_sol_3_3.
    /// </summary>
    private void StartJumpAction ( Vector3 target ) {
        string actName = string.Empty;
        float maxJumpDist = 0f;
        float jumpForwardOffset = 0f;
        Vector2 endDir = vector.forward;
        float targetHeadY = target.y;
        Vector2 targetPos2 = Geom.V2 ( target );
        float distance = Distance ( targetPos2 );
        int turnSide = Geom.GetTurnDirection ( lookDirection2d , ( targetPos2 - position2d ).normalized );
        // Near targets end facing the ball; far targets keep vector.forward as the end direction.
        if ( distance < 0.5f ) { // hedef cok yakin
            maxJumpDist = 0.5f;
            jumpForwardOffset = 0.3f;
            endDir = ( ball.position2d - position2d ).normalized;
            if ( targetHeadY < 0.7f ) { // yavas sogan                       
                actName = "k_top_al_@_yer";
            }
            else if ( targetHeadY < 1.5f ) { // yerden yaklasan
                actName = "k_top_al_yat_@";
            }
            else if ( targetHeadY < 2f ) { // cok yuksek sogan
                actName = "k_plonjon_@";
            }
            else if ( targetHeadY < 2.3f && distance < 0.3f ) { // yuksek ve cok yakin mesafeden uzanarak 2.3m
                actName = "k_top_al_4";
            }
            else { // yukariya dogru hareket eden    
                jumpForwardOffset = 0.5f;
                actName = "k_top_cel_@_hav_2";
            }
        }
        else { // uzakliktan gelen hareketler
            maxJumpDist = 2.5f;
            jumpForwardOffset = 0.3f;
            if ( targetHeadY > 1.5f && targetHeadY < 2f && distance < 0.8f ) {
                actName = "k_plonjon_@";
            }
            else if ( targetHeadY < 0.7f && distance < 1.5f ) {
                actName = "k_top_al_@_yer";
            }
            else if ( targetHeadY < 1.4f && distance < 1.5f ) {
                actName = "k_top_cel_@_hav";
            }
            else if ( targetHeadY > 1.8f && targetHeadY < 3f && distance < 1.5f ) {                
                jumpForwardOffset = 0.5f;
                actName = "k_top_cel_@_hav_2"; 
            }
            else if ( targetHeadY < 1f ) {
                actName = "k_ziplama_@_3_1"; 
            }
            else if ( targetHeadY < 1.5f ) {
                actName = "k_ziplama_@_3_2";
            }
            else {
                actName = "k_ziplama_@_3_3";
            }
        }
        if ( turnSide == Geom.left ) {
            actName = actName.Replace ( "@" , "sol" );
        }
        else {
            actName = actName.Replace ( "@" , "sag" );
        }
        // The dive distance is capped by performance: a target 2.0 away with a 1.5 cap is pulled
        // in to 1.5 along the line toward it.
        if ( maxJumpDist > _maxJumpDistance ) {
            maxJumpDist = _maxJumpDistance;
        }
        if ( distance > maxJumpDist ) {
            targetPos2 = Geom.MovePoint ( position2d , targetPos2 , maxJumpDist );
        }
        // The forward shift (0.3 or 0.5 along vector.forward) meets the ball in front of the goal
        // line; shootouts skip it.
        if ( jumpForwardOffset > 0f && Game.mode != GameMode.shootout ) { // topu daha uzaktan yakala
            targetPos2 += vector.forward * jumpForwardOffset;
        }
        PlayAnim ( actName );
        lookDirection2d = endDir;
        Go ( targetPos2 , 0f , 1f , 1f );
        Debug.Log ( "kaleci hedef H : " + targetHeadY );
    }
    /// <summary>
    /// Wrong-way dive: about 4 in 10 use a short 1-unit dive and the rest a 2-unit one, with the
    /// animation chosen by a 1.2 height split. Against the pc shooter the keeper dives toward
    /// goal.left when _selArea is goalLeft and toward goal.right otherwise; against the human
    /// shooter the negative distance sends him away from the target.
    /// </summary>
    private void StartReverseJumpAction ( Vector3 target ) {
        string actName = string.Empty;        
        float targetHeadY = target.y;
        float jumpDistance = 0f;
        Vector2 targetPos2 = Geom.V2 ( target );
        if ( Geom.Randomize ( 0 , 10 ) < 4 ) {
            jumpDistance = 1f;
            if ( targetHeadY < 1.2f ) {
                actName = "k_top_al_@_yer";
            }
            else {
                actName = "k_top_cel_@_hav";
            }
        }
        else {
            jumpDistance = 2f;
            if ( targetHeadY < 1.2f ) {
                actName = "k_ziplama_@_3_1";
            }
            else {
                actName = "k_ziplama_@_3_2";
            }
        }
        if ( Game.current.shooter == Shooter.pc ) {
            if ( _selArea == Area.goalLeft ) {
                targetPos2 = Geom.MovePoint ( position2d , goal.left , jumpDistance );
            }
            else {
                targetPos2 = Geom.MovePoint ( position2d , goal.right , jumpDistance );
            }
        }
        else {
            targetPos2 = Geom.MovePoint ( position2d , targetPos2 , -jumpDistance ); // bekiderek git. (ters git)
        }

        // Side is measured against vector.forward here, not against the current look direction as
        // in StartJumpAction.
        int turnSide = Geom.GetTurnDirection ( vector.forward , ( targetPos2 - position2d ).normalized );        

        if ( turnSide == Geom.left ) {
            actName = actName.Replace ( "@" , "sol" );
        }
        else {
            actName = actName.Replace ( "@" , "sag" );
        }
        PlayAnim ( actName );
        Go ( targetPos2 + vector.forward * 0.5f , 0f , 1f , 1f );
    }

    /// <summary>
    /// Projects the shot ray onto a plane through GetPlanePoint using vector.forward, then lowers
    /// the point by 0.13 before its height feeds the jump thresholds.
    /// </summary>
    private Vector3 GetClosestPointOnGoal ( Vector3 shotPoint , Vector3 shotDirection ) {
        Vector3 result = GetPlanePoint ( shotPoint , shotDirection , Geom.V3 ( vector.forward , 0f ) );
        result.y -= 0.13f;
        return result;
    }

    public GkAction action {
        get {
            return _action;
        }
    }

    /// <summary>
    /// Setting attack from outside stops LateUpdate from making any further decisions for this
    /// shot.
    /// </summary>
    public void SetAction ( GkAction value ) {
        _action = value;
    }

    // Hazirlaniyor
    private void Loop1 () {
        if ( Game.current.state != ShotState.shooting ) return;
        if ( ball.isActive == false ) return;

        // _lowPerformance:ReflexDuration!
        if ( _lowPerformance && ball.shotStartTime + _reflexDuration > Time.time ) { // kaleci topa tepki vermek icin hazirlaniyor
            return;
        }

        // Top kaleye dogru vurulmus duruyor!
        if ( _shotTarget.y < 4f && Vector2.Distance ( goal.center , _shotTarget2d ) < 4.25f ) {
            float distMeToTarget = Distance ( _shotTarget2d );
            float distBallToTarget = ball.Distance ( _shotTarget2d );
            float timeBallToTarget = distBallToTarget / ball.speed;
            if ( ( distMeToTarget < 0.5f && distBallToTarget < ( ball.speed * ( 2f / 10f ) ) ) || ( distMeToTarget < 3f && distMeToTarget > maxSpeed * timeBallToTarget ) ) {
                _action = GkAction.attack;
                StartJumpAction ( _shotTarget );
                if ( Game.mode == GameMode.penalty ) {
                    Menu_Oyun.current.ShowControls ( false );
                }
            }
        }
        // In a shootout a target more than 4 away gets no stepping at all.
        if ( Game.mode == GameMode.shootout && Distance ( _shotTarget2d ) > 4f ) {
            return;
        }
        // Stepping starts only from none, so it happens at most once per shot. Targets more than 4
        // from the goal center get a 1.5 step toward them; targets 3 to 4 away go to the point 3
        // from the center but keep the keeper's x, the axis along which the goal line sits.
        if ( _action == GkAction.none ) {
            _action = GkAction.stepping;
            Vector2 moveTarget = _shotTarget2d;
            if ( Vector2.Distance ( goal.center , _shotTarget2d ) > 4f ) {
                moveTarget = Geom.MovePoint ( position2d , _shotTarget2d , 1.5f );
            }
            else if ( Vector2.Distance ( goal.center , _shotTarget2d ) > 3f ) {
                moveTarget = Geom.MovePoint ( goal.center , _shotTarget2d , 3f );
                moveTarget.x = position2d.x;
            }
            if ( Distance ( moveTarget ) > 0.25f ) {
                if ( Game.mode == GameMode.shootout ) {
                    lookDirection2d = vector.forward;
                }
                else {
                    LookAt ( ball.position2d );
                }
                Go ( moveTarget , 0f , 0.8f , 0.8f , 0f );
                // The walk animation is chosen by whether the travel direction turns left or right
                // of where the keeper is looking.
                int turnSide = Geom.GetTurnDirection ( lookDirection2d , goDirection );
                if ( turnSide == Geom.left ) {
                    PlayAnim ( "yurume_sol_yan_eyik" );
                }
                else {
                    PlayAnim ( "yurume_sag_yan_eyik" );
                }
            }
        }

    }

    // Degistiriyor
    private void Loop2 () {
        if ( Game.current.state != ShotState.shooting ) return;
        _action = GkAction.attack;
        StartReverseJumpAction ( _shotTarget );
        if ( Game.mode == GameMode.penalty ) {
            Menu_Oyun.current.ShowControls ( false );
        }
    }

}
