/*
 * Drives one footballer model in a shootout scene, in one of three roles: wall player, defence
 * player, or the static current shooter. ResetState places the player for a new shot: a wall
 * player at its start point, a defender across the ball-to-goal line, and the shooter on a random
 * side of the run-up. LateUpdate then runs shot detection, movement, animation and head look, and
 * for defenders it also runs ball tracking and tackling. Run gives the shooter a ShootoutInfo, and
 * ShotLoop fires the ball once the kicking foot is close enough. Wall and defence players check
 * bone contacts in FixedUpdate and deflect the ball.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : BasePlayerController
{
    public static PlayerController current;
    public bool isWallPlayer,isDefencePlayer;
    [HideInInspector]
    public Vector2 playerLPoint,playerRPoint;

    float _animDuration;
    Vector2 _lastTarget;
    List<Vector2> _points;
    public Vector2 inputDirection;
    bool _attackOk,_isReady;
    Vector3 _shotTarget;
    ShootoutInfo _info;
    float _collisionTime;
    bool _savedTriggerOk;


    //- static

    public static void SetCurrent(PlayerController controller)
    {
        // Switching shooter stops the previous one, disables its animator and moves it to the
        // origin.
        if (current!=null) {
            current.Stop();
            current.mAnimator.enabled  = false;
            current.position = Vector3.zero;
        }
        current=controller;
    }

    //- override

    void Awake()
    {
        Initialize();
    }

    void Start()
    {
        vector = Vector.attack;
        SetupMotor(3,10,10);
    }

    //-

    public void ResetState(Vector2 startPosition)
    {
        _isReady   = false;
        _attackOk  = false;
        _savedTriggerOk = false;

        _lastTarget = Vector2.zero;
        Stop();

        mAnimator.enabled = true;
        AnimSetBool("dur",false);
        AnimSetBool("yavasla",false);
        AnimSetBool("sevinme",false);

        AnimSetBool("uzuntu 1",false);
        AnimSetBool("uzuntu 2",false);
        AnimSetBool("baraj 1",false);
        AnimSetBool("baraj 2",false);
        // Penalty mode draws from a wider range of idle clip numbers than other modes.
        PlayAnim("idle_"+Geom.Randomize(1,(GameMode.penalty==Game.mode)?5:3),0);

        if (isWallPlayer) {
            position2d = startPosition;
        } else if (isDefencePlayer) {
            Vector2 crossPoint;
            _points = new List<Vector2>();
            // Three goal points, two units either side of the centre, let the defender guard the
            // one nearest the ball.
            _points.Add(goal.center+vector.left*2); 
            _points.Add(goal.center);
            _points.Add(goal.center+vector.right*2);

            Segment segment1, segment2;
            segment1.start = ball.position2d;
            segment1.stop  = Geom.GetNearPoint(segment1.start,_points);
            segment2.start = startPosition;
            segment2.stop  = segment2.start+vector.left;
            // The defender stands where the line from the ball to that goal point comes closest to
            // a line through its start point along vector.left.
            Geom.SegmentSegmentClosest(segment1,segment2,true,out crossPoint);
            position2d = crossPoint;
        } else if (current==this) {
            // The run-up pivot lies two units behind the start point, away from goal. Rotating the
            // start point by -45 and 45 degrees around it gives the left and right approach
            // points.
            Vector2 pivotPoint = Geom.MovePoint(startPosition,goal.center,-2);
            playerLPoint = Geom.RotatePoint(pivotPoint,startPosition,-45);
            playerRPoint = Geom.RotatePoint(pivotPoint,startPosition,45);
            position2d   = (Geom.Randomize(0,2)==0)?playerLPoint:playerRPoint;
        }
        LookAt(ball.position2d);

    }

    public void SadnessAnim()
    {
        UpdateAnimDuration();
        AnimSetBool("uzuntu "+Geom.Randomize(1,3),true);
    }

    public void EnjoyAnim()
    {
        UpdateAnimDuration();
        AnimSetBool("sevinme",true);
    }

    public void WallAnim()
    {
        UpdateAnimDuration();
        AnimSetBool("baraj "+Geom.Randomize(1,3),true);
        PlayAnim("wall_start",0);
    }

    public void JumpAnim()
    {
        UpdateAnimDuration();
        PlayAnim("jump_"+Geom.Randomize(1,3),0);
    }
        
    void UpdateAnimDuration()
    {
        // The delay is a multiple of 0.15 seconds; for example, 2 gives 0.3 s. AnimLoop adds it
        // before releasing the wall flags.
        _animDuration = Geom.Randomize(1,5)*0.15f;
    }
    //- loop

    void FixedUpdate()
    {
        // A player that is neither wall, defence nor current shooter does no per-frame work.
        if (!isWallPlayer && !isDefencePlayer && current!=this)
            return;
        if (isWallPlayer || isDefencePlayer) {
            CollisionLoop();
        }
    }

    void LateUpdate()
    {
        if (!isWallPlayer && !isDefencePlayer && current!=this)
            return;
        // ---
        if (_isReady) { 
            ShotLoop();
        }
        MotionLoop();
        AnimLoop();
        HeadLookLoop();
        if (isDefencePlayer) {
            BallTraceLoop();
            if (!_attackOk) BallAttackLoop();
        }
        // inputDirection is cleared every frame, so any input must be written again before the
        // next LateUpdate.
        inputDirection=Vector2.zero;
    }

    //-- loops

    void AnimLoop()
    {
        if (isWallPlayer) {
            if (IsCurrentAnim("idle_1","wall_start","wall_2","jump_1","jump_2")) {
                _lookTarget = ball.position;
            } else if (IsCurrentAnim("uzuntu_1","uzuntu_2")) {
                _lookTarget = Vector3.zero;
            } else {
                _lookTarget = current.position;
            }
            // Wall players drop their "baraj" flags once the shot is under way and _animDuration
            // plus one second has passed since ball.shotStartTime.
            if (Game.current.state>ShotState.begin && ball.shotStartTime+_animDuration+1<Time.time) {
                if (IsCurrentAnim("wall_1","wall_2","jump_1","jump_2")) {
                    AnimSetBool("baraj 1",false);
                    AnimSetBool("baraj 2",false);
                }
            }
        } else if (isDefencePlayer) {
            if (IsCurrentAnim("uzuntu_1","uzuntu_2")) {
                _lookTarget = Vector3.zero;
            } else {
                _lookTarget = ball.position;
            }
        } else {
            if (IsCurrentAnim("run_shot_1_L","run_shot_2_L","run_shot_1_R","run_shot_2_R",
                "uzuntu_1","uzuntu_2",
                "sevinme")) {
                _lookTarget = Vector3.zero;
            } else if (IsCurrentAnim("idle_1","idle_2","idle_3","idle_4")) {
                _lookTarget = Geom.V3(goal.center,0);
            } else {
                _lookTarget = ball.position;
            }
        }
    }

    void BallTraceLoop()
    {
        Vector2 crossPoint;
        Segment ballSegment, playerSegment;

        // The ball's track starts half a second ahead along its velocity and ends at the goal
        // point nearest the ball. The defender aims for where that track meets its own sideways
        // line.
        ballSegment.start = ball.position2d + ball.direction2d * ball.speed * 0.5f;
        ballSegment.stop  = Geom.GetNearPoint(ball.position2d,_points);
        playerSegment.start = position2d;
        playerSegment.stop  = playerSegment.start+vector.left;
        Geom.SegmentSegmentClosest(ballSegment,playerSegment,true,out crossPoint);

        // The defender retargets only before shooting, and only when the new point is more than
        // 0.5 units from the last one.
        if (Game.current.state<ShotState.shooting && Vector2.Distance(crossPoint,_lastTarget)>0.5f) {
            int dir = Geom.GetTurnDirection(lookDirection2d,(crossPoint-position2d).normalized);
            // If the new target lies on the other side while walking, the defender stops and sets
            // "yavasla" rather than turning. The new target is taken on a later frame, after that
            // flag clears.
            if (isMoving && dir==Geom.left && !AnimGetBool("yavasla") && IsCurrentAnim("walk_R")) {
                Stop();
                AnimSetBool("yavasla",true);
            } else if (isMoving && dir==Geom.right && !AnimGetBool("yavasla") && IsCurrentAnim("walk_L")) {
                Stop();
                AnimSetBool("yavasla",true);
            } else if (!AnimGetBool("yavasla")) {
                _lastTarget = crossPoint;
                LookAt(ball.position2d);
                // Slow distance 1, minimum ratio 0.5, maximum 1 and a first ratio of 1 start the
                // walk at full speed.
                Go(_lastTarget,1f,0.5f,1,1);
                AnimSetBool("dur",false);
                AnimSetBool("yavasla",false);
                if (dir==Geom.left) {
                    PlayAnim("walk_L",0);
                } else {
                    PlayAnim("walk_R",0);
                }
            }
        }

        // anim yavasla, dur
        if (!isMoving && !AnimGetBool("dur") && !AnimGetBool("yavasla") && IsCurrentAnim("walk_L","walk_R")) {
            AnimSetBool("dur",true);
        } else if (AnimGetBool("yavasla") && IsCurrentAnim("walk_L_slow","walk_R_slow") &&
            !AnimIsPlaying("walk_L_slow") && !AnimIsPlaying("walk_R_slow")) {
            AnimSetBool("yavasla",false);
        }
    }

    void BallAttackLoop()
    {
        if (Game.current.state!=ShotState.shooting) return;

        // generate head check
        Vector3 planePoint = GetPlanePoint(ball.position,ball.direction,Game.current.defenceDirection);
        Vector2 touchPoint = Geom.V2(planePoint);
        // The tackle point comes from GetPlanePoint for the ball's path, and the height used is
        // the average of the ball's height and that point's height.
        float tHeight = (ball.height + planePoint.y )/2f;

        float distance = Distance(touchPoint);

        // A tackle needs the ball within 7 units of the point, the player within 4, and an average
        // height below 3. _attackOk then blocks further tackles until ResetState.
        if (ball.Distance(touchPoint)<7 && distance<4 && tHeight<3) {
            _attackOk = true;
            string anim = string.Empty;
            int dir = Geom.GetTurnDirection(lookDirection2d,(touchPoint-position2d).normalized);
            // Under 0.4 units picks variant 1, or "hav" at height 1.2 or more; under 0.8 picks
            // variant 2; otherwise variant 3. The "@" is then filled by turn direction, so a left
            // turn at 0.6 gives "top_hamle_sol_2".
            if (distance<0.4f) {
                if (tHeight<1.2f) {
                    anim = "top_hamle_@_1";
                } else {
                    anim = "top_hamle_hav";
                }
            } else if (distance<0.8f) {
                anim = "top_hamle_@_2";
            } else {
                anim = "top_hamle_@_3";
            }
            anim = (dir==Geom.left)?anim.Replace("@","sol"):anim.Replace("@","sag");
            Stop();
            LookAt(ball.position2d);
            PlayAnim(anim,0);
        }
    }

    //-

    public void Run(ShootoutInfo info)
    {
        _isReady    = true;
        _info       = info;
        // The shot target is the last point of the info's path.
        _shotTarget = _info.points[_info.points.Count-1];

        string anim = string.Empty;
        Vector2 lookTarget = ball.position2d;
        // Standing on playerRPoint makes the left point the farther one, which selects the _L
        // clips. Targets at height 1.25 or more use the second clip and shift the gaze 0.6 units
        // sideways.
        if (Distance(playerLPoint)>Distance(playerRPoint)) {
            // sol
            if (_shotTarget.y<1.25f) {
                anim = "run_shot_1_L";
            } else {
                anim = "run_shot_2_L";  // havadan
                lookTarget+=(vector.right*0.6f);
            }
        } else {
            // sag
            if (_shotTarget.y<1.25f) {
                anim = "run_shot_1_R";
            } else {
                anim = "run_shot_2_R";    // havadan
                lookTarget+=(vector.left*0.6f);
            }
        }
        PlayAnim(anim,0);
        LookAt(lookTarget);
    }

    void ShotLoop()
    {
        // The ball is kicked when the foot matching the run-up clip is within 0.75 units. Clearing
        // _isReady makes this happen once per Run.
        if (
            (IsCurrentAnim("run_shot_1_L","run_shot_2_L") && ball.Distance(Geom.V2(lfoot.position))<0.75f) ||
            (IsCurrentAnim("run_shot_1_R","run_shot_2_R") && ball.Distance(Geom.V2(rfoot.position))<0.75f)) {
            _isReady = false;
            LookAt(Geom.V2(_shotTarget));
            ball.Shot(_info);
            Game.current.StartShooting();
        }
    }

    void CollisionLoop()
    {
        // Contacts are ignored outside shooting, within 0.3 s of the last contact, and once the
        // ball is flagged as having hit a player.
        if (Game.current.state==ShotState.shooting && Time.time>_collisionTime+0.3f && !ball.playerCollision) {
            Transform touchedBone = GetTouchedBone(ball.transform);
            if (touchedBone!=null) {
                _collisionTime = Time.time;
                OnTouchBall(touchedBone);
                Debug.Log("Ball touch > "+touchedBone.name);
            }
        }
    }

    void OnTouchBall(Transform bone)
    {
        // Touches on arm bones cause no save and no bounce.
        if (bone.name.IndexOf("UpperArm")>-1 || bone.name.IndexOf("Forearm")>-1 || bone.name.IndexOf("Hand")>-1)
            return;

        // SAVED
        if (!_savedTriggerOk) {
            _savedTriggerOk = true;
            JQ.Trigger(1,(b)=>{ 
                if (Game.current.state!=ShotState.goal) {
                    saved++;
                    if (Game.current.shooter==Shooter.pc) {
                        Menu_Oyun.current.AddScore(ScoreType.defensive);
                    }
                }
            });
        }

        // kick sound
        if (ball.speed>10) ball.PlayKickSound();

        Vector3 movement = Vector3.zero;
        // Bounce speed is a fifth of the ball speed, kept between 4 and 8; for example, 30 gives 6
        // and 10 gives 4.
        float bounceSpeed = Mathf.Clamp(ball.speed*.2f,4,8);
        // A standing player sends the ball along defenceDirection rotated 30 degrees, with the
        // sign taken from the incoming ball's turn relative to it.
        if (speed==0 && avatarSpeed==0) {
            Vector2 dir = Game.current.defenceDirection;
            int turnDir = Geom.GetTurnDirection(dir,-ball.direction2d)*-1;
            Vector2 nDir = Geom.RotateDirection(dir,turnDir*30);
            movement = Geom.V3(nDir,0);
        } else {
            // A moving player blends the reversed ball direction with its own motion: the motor
            // direction, else the avatar direction, else its facing.
            Vector3 moveDir = Geom.V3((speed>0)?goDirection:avatarMoveDirection,0);
            if (moveDir==Vector3.zero) {
                moveDir = lookDirection;
            }
            movement = (-ball.direction+moveDir).normalized;
        }
        // This flag stops CollisionLoop from handling further contacts for this shot.
        ball.playerCollision = true;
        ball.mRigidbody.velocity = movement*bounceSpeed;
        ball.UpdateSkinDirection();
    }
}
