/*
 * Holds the match settings and the pause flag as statics, and turns a mouse or touch drag on the
 * ball into shot data for subclasses. Initialize clears leftover static references and builds the
 * projection planes. It also fills the pointer and shootout-marker lists that the later pointer
 * and marker methods read. Each InputLoop call reads the left mouse button and moves a touch
 * through three stages: press, drag and end. On a valid shot, PrepareAndCreateShootoutInfo and
 * CreateShootoutInfo turn the drag into a five-point path, which is drawn and then handed to
 * OnTouchEnd.
 */
#pragma warning disable 0219

using System;
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Instance that the static Pause and Resume forward to; it may be null, so both calls check it
    /// before forwarding.
    /// </summary>
    public static Game current;
    public static string scene;
    public static int gameCount = 0;

    public static Weather weather;
    public static GameMode mode;
    public static DataMatch match;
    public static MatchMode matchMode;
    public static Team homeTeam;
    public static Team awayTeam;
    public static Team myTeam;
    public static Team rivalTeam;

    public static bool isPause { get { return _pause; } }
    /// <summary>
    /// Static, so every Game instance and every caller of isPause sees the same flag; it is set
    /// before the OnPaused or OnResume hook runs.
    /// </summary>
    static bool _pause;
    public static void Pause()
    {
        _pause = true;
        if (current != null) current.OnPaused();
    }
    public static void Resume()
    {
        _pause = false;
        if (current != null) current.OnResume();
    }

    public bool isGameEnd;

    public ShotState state;
    public Shooter shooter;
    public float maxShotSpeed;
    public float ballHitRadius;
    public Color pointColor;

    public Plane3D groundPlane;
    public Plane3D horizonPlane;
    public Plane3D bezierPlane;

    public Vector2 defenceDirection;

    public Transform shotPoints;
    public Transform testPoints;
    public List<PlayerController> defencePlayers;

    /// <summary>
    /// These properties read each class's static current on every access, so they return whatever
    /// object is current at call time.
    /// </summary>
    public Level level { get { return Level.current; } }
    public StadiumController stadium { get { return StadiumController.current; } }
    public CameraController cam { get { return CameraController.current; } }
    public Goal goal { get { return Goal.current; } }
    public Ball ball { get { return Ball.current; } }
    public GkController goalkeeper { get { return GkController.current; } }
    public PlayerController player { get { return PlayerController.current; } }

    public AudioClip clipEffectiveShot;
    public AudioClip clipGoal;
    public AudioClip clipClapLong;
    public AudioClip clipClapShort;

    /// <summary>
    /// Filled in Initialize with the ball and action pointers; GetPointer indexes it directly, so
    /// asking for any other Pointer value throws KeyNotFoundException.
    /// </summary>
    private Dictionary<Pointer, GameObject> _pointers;
    /// <summary>
    /// Keeps the ball pointer's spin angle across the LookAt call in UpdateBallPointer, which
    /// overwrites the rotation.
    /// </summary>
    private float _zRotation;

    List<SpriteRenderer> _shootoutPoints;

    private bool _isTouchStart = false;
    private bool _touchTimeOk = false;
    private bool _isBallTouch = false;
    private bool _isShotStart = false;
    private float _yDistance;
    /// <summary>
    /// Counts seconds only after a shot has started; _touchTimeOk becomes true once it passes 1,
    /// which ends the touch as if the button were released.
    /// </summary>
    private float _touchTime;
    private float _targetHeight;
    private Vector3 _screenStartPos;
    private Vector3 _screenLastPos;
    private Vector3 _shotDirection;
    private Vector3 _dribblingDirection;
    private BezierInfo _bezierInfo;
    private List<Vector3> _bezierPoints;

    /// <summary>
    /// Static references are nulled before the planes are built, so nothing from an earlier scene
    /// is reused. The planes read Goal.current and Ball.radius, so those must exist by now.
    /// </summary>
    protected virtual void Initialize()
    {
        _pause  = false;

        isGameEnd = false;
        state   = ShotState.none;
        shooter = Shooter.none;

        Ball.current    = null;
        Ball.balls      = null;
        GkController.current = null;
        PlayerController.current = null;

        TargetController.objects    = null;
        BlockController.objects   = null;

        Vector.Initialize();
        Level.Initialize();

        // Horizontal plane at ball-centre height, used by ScreenToWorldPoint when the drag falls
        // below the horizon plane.
        groundPlane = new Plane3D(Vector3.up, new Vector3(0f, Ball.radius, 0f));
        // Plane whose normal is the goal direction, passing through the goal centre at ball-radius
        // height.
        horizonPlane = new Plane3D(Geom.V3(goal.direction, 0f), Geom.V3(goal.center, Ball.radius));

        shotPoints = GameObject.Find("shot points").transform;
        testPoints = GameObject.Find("test points").transform;
        _shootoutPoints = new List<SpriteRenderer>(GameObject.Find("shootout points").GetComponentsInChildren<SpriteRenderer>());

        _pointers = new Dictionary<Pointer, GameObject>();
        _pointers.Add(Pointer.ball, GameObject.Find("ball_pointer"));
        _pointers.Add(Pointer.action, GameObject.Find("action_pointer"));
        HideAllPointers();
        HideShootoutPoints();

        // The shot and test markers are used only for their positions, so their renderers start
        // hidden.
        foreach (Renderer child in (shotPoints.GetComponentsInChildren<Renderer>())) child.enabled = false;
        foreach (Renderer child in (testPoints.GetComponentsInChildren<Renderer>())) child.enabled = false;
    }

    public virtual void StartGame() { }
    protected virtual void ResetStates() { }
    public virtual void StartShooting() { }
    protected virtual void OnPaused() { }
    protected virtual void OnResume() { }
    public virtual void NextLevel() { }
    public virtual void RestartLevel() { }

    #region Pointers
    public GameObject GetPointer(Pointer pointer)
    {
        return _pointers[pointer];
    }

    /// <summary>
    /// Returns true as soon as any child renderer is enabled, so a partly shown pointer counts as
    /// showing.
    /// </summary>
    public bool PointerIsShowing(Pointer pointer)
    {
        GameObject gameObject = GetPointer(pointer);
        foreach (Renderer child in gameObject.GetComponentsInChildren<Renderer>())
        {
            if (child.enabled) return true;
        }
        return false;
    }

    public void HideAllPointers()
    {
        foreach (var obj in _pointers) HidePointer(obj.Key);
    }

    public void HidePointer(Pointer pointer)
    {
        GameObject gameObject = GetPointer(pointer);
        foreach (Renderer child in gameObject.GetComponentsInChildren<Renderer>()) child.enabled = false;
    }

    public void ShowPointer(Pointer pointer)
    {
        GameObject gameObject = GetPointer(pointer);
        foreach (Renderer child in gameObject.GetComponentsInChildren<Renderer>()) child.enabled = true;
    }

    public void ShowPointer(Pointer pointer, Vector3 position)
    {
        ShowPointer(pointer);
        MovePointer(pointer, position);
    }

    public void MovePointer(Pointer pointer, Vector3 position)
    {
        GameObject gameObject = GetPointer(pointer);
        gameObject.transform.position = position;
    }

    public void RotatePointer(Pointer pointer, float speed)
    {
        GameObject gameObject = GetPointer(pointer);
        gameObject.transform.Rotate(Vector3.up, Time.deltaTime * speed);
    }

    /// <summary>
    /// Spins the pointer about its local z axis at 75 degrees per second. It then places the
    /// pointer with Geom.MovePoint from the ball toward the camera using .25 and turns it to face a
    /// spot 2 units above the camera.
    /// </summary>
    public void UpdateBallPointer()
    {
        GameObject gameObject = GetPointer(Pointer.ball);
        gameObject.transform.Rotate(Vector3.forward, Time.deltaTime * 75f);
        // LookAt below replaces the whole rotation, so the spin angle is saved here and written
        // back afterwards.
        _zRotation = gameObject.transform.localEulerAngles.z;
        gameObject.transform.position = Geom.MovePoint(ball.position, cam.position, .25f);
        gameObject.transform.LookAt(cam.position + Vector3.up * 2f);
        Vector3 euler = gameObject.transform.localEulerAngles;
        euler.z = _zRotation;
        gameObject.transform.localEulerAngles = euler;
    }
    #endregion

    public GameObject LoadTutorial(GameObject orj, Vector3 position)
    {
        GameObject obj = Instantiate(orj);
        obj.transform.position = position;
        // The attack direction is flattened with zero height, so the tutorial object faces along
        // the pitch without tilting.
        obj.transform.forward = Geom.V3(Vector.attack.forward, 0f);
        return obj;
    }

    #region Shootout Manuel method
    public void HideShootoutPoints()
    {
        foreach (SpriteRenderer point in _shootoutPoints) point.enabled = false;
    }

    /// <summary>
    /// For n path points it uses 2(n-1)+1 markers: each segment's start, midpoint and end, with
    /// shared ends written twice. For the five points from CreateShootoutInfo that is indices 0 to
    /// 8, so at least 9 sprites are needed, with time values 0 to .8. Needs at least two path
    /// points.
    /// </summary>
    public void DrawShootoutPoints(ShootoutInfo info, Color color)
    {
        foreach (SpriteRenderer point in _shootoutPoints) point.color = color;

        int ptIndex = 0;

        for (int i = 0; i < info.points.Count - 1; i++)
        {
            Vector3 currPoint = info.points[i];
            Vector3 nextPoint = info.points[i + 1];
            Vector3 middlePoint = (currPoint + nextPoint) / 2f;

            ShowPoint(_shootoutPoints[ptIndex], currPoint, ptIndex * .1f);
            ShowPoint(_shootoutPoints[ptIndex + 1], middlePoint, (ptIndex + 1) * .1f);
            ShowPoint(_shootoutPoints[ptIndex + 2], nextPoint, (ptIndex + 2) * .1f);

            ptIndex += 2;
        }

        // The first and last markers are placed again with Geom.MovePoint toward their neighbours.
        // The last one is the list's final sprite, which is index 8 only when there are exactly 9
        // sprites.
        ShowPoint(_shootoutPoints[0], Geom.MovePoint(info.points[0], info.points[1], .4f), .1f);
        ShowPoint(_shootoutPoints[_shootoutPoints.Count - 1], Geom.MovePoint(info.points[info.points.Count - 1], info.points[info.points.Count - 2], .2f), 1);
    }

    /// <summary>
    /// Turns the marker to face the camera right away; the visibility changes are passed to
    /// JQ.Trigger with the given time and a showTime of 1.
    /// </summary>
    private void ShowPoint(Renderer point, Vector3 position, float time)
    {
        point.transform.position = position;
        point.transform.LookAt(cam.position);

        float showTime = 1;
        JQ.Trigger(time, (a) =>
        {
            point.enabled = true;
            JQ.Trigger(showTime, (b) =>
            {
                point.enabled = false;
            });
        });
    }

    public void TestObjPos(int id, Vector3 pos)
    {
        // Relies on child objects named "point (1)", "point (2)" and so on; a missing name makes
        // Find return null and the assignment throw.
        testPoints.Find("point (" + id + ")").position = pos;
    }

    /// <summary>
    /// Draws random indices until one differs from exceptId; with the default of -1, the first draw
    /// is always accepted.
    /// </summary>
    public Vector2 GetRandomShotPoint(out int id, int exceptId = -1)
    {
        Renderer[] objs = shotPoints.GetComponentsInChildren<Renderer>();
        while (true)
        {
            int index = Geom.Randomize(0, objs.Length);
            if (exceptId != index)
            {
                id = index;
                return Geom.V2(objs[index].transform.position);
            }
        }
    }
    #endregion

    public void PlaySound(AudioClip clip, bool loop = false)
    {
        // If the same clip is already playing, the call returns, so calling it every frame does
        // not restart the sound.
        if (GetComponent<AudioSource>().clip == clip && GetComponent<AudioSource>().isPlaying) return;
        GetComponent<AudioSource>().clip = clip;
        GetComponent<AudioSource>().loop = loop;
        GetComponent<AudioSource>().Play();
    }

    #region Touch Manuel method
    /// <summary>
    /// Projects first onto the upright horizon plane; a hit below its height is projected onto the
    /// ground plane instead, with y forced to ground height. So low screen positions land on the
    /// pitch and higher ones on the vertical plane.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 screenPoint)
    {
        Vector3 inputPos = Vector3.zero;
        Geom.ScreenToPlanePoint(screenPoint, horizonPlane.plane, out inputPos);
        if (inputPos.y < horizonPlane.position.y)
        {
            Geom.ScreenToPlanePoint(screenPoint, groundPlane.plane, out inputPos);
            inputPos.y = groundPlane.position.y;
        }
        return inputPos;
    }

    /// <summary>
    /// All three checks must pass: the world drag is longer than minDistance, the drag end lies
    /// within 90 degrees of the attack direction as seen from the ball, and the ball-to-end line
    /// meets the goal line.
    /// </summary>
    private bool IsShootStart(Vector3 moveStart, Vector3 moveEnd, float minDistance)
    {
        if (Vector3.Distance(moveStart, moveEnd) > minDistance)
        {
            if (Geom.DirectionsAngle(Vector.attack.forward, (Geom.V2(moveEnd) - ball.position2d).normalized) < 90)
            {
                Vector2 intersection = Vector2.zero;
                // Goal line widened by 5 units past each post, used to test the found
                // intersection.
                Segment goalSegment = new Segment(goal.left + Vector.defence.left * 5, goal.right + Vector.defence.right * 5);
                if (Geom.SegmentSegmentClosest(ball.position2d, Geom.V2(moveEnd), goal.left, goal.right, true, out intersection))
                {
                    if(Geom.ClosestPointOnSegment(intersection, goalSegment))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The vertical screen drag is scaled by a force factor and divided by the screen height gap
    /// between the ball and a point 2.5 above the goal centre. Example: gap 300 px, drag 150 px,
    /// straight shot gives 150*3.5/300 = 1.75. A 600 px drag gives 7, clamped to 4.
    /// </summary>
    private float CalcHeight(float screenYDistance, bool curved)
    {
        float maxForce = curved ? 3f : 3.5f;
        float diffY = Mathf.Abs(cam.cam.WorldToScreenPoint(ball.position).y - cam.cam.WorldToScreenPoint(Geom.V3(goal.center, 2.5f)).y);
        return Mathf.Clamp((screenYDistance * maxForce) / diffY, .2f, 4);        
    }

    public Plane3D CreateBezierPlane()
    {
        Vector3 bezierStart = ball.position;
        // goal.center is 2D, and its y is used for world z, as in the Geom.V3(goal.center, 2.5f)
        // call below.
        bezierStart.z = goal.center.y;

        Vector3 direction = (Geom.V3(goal.center, 2.5f) - bezierStart).normalized;
        // The direction from the start toward the point above the goal is rotated 90 degrees about
        // z and then used as the plane normal.
        direction = (Quaternion.Euler(0f, 0f, 90f) * direction).normalized;
        return new Plane3D(direction, bezierStart);
    }

    public BezierInfo CreateBezierInfo(List<Vector3> points, float minRadius)
    {
        BezierInfo info = new BezierInfo();

        // Fewer than three samples, or a start and end less than 1 unit apart, return the
        // default-constructed info unchanged.
        if (points.Count < 3) return info;

        Vector3 start = points[0];
        Vector3 end = points[points.Count - 1];
        if (Vector3.Distance(start, end) < 1) return info;

        Vector3 bezierCenter = (start + end) / 2;
        // The sample nearest the chord's midpoint stands for the top of the curve. Its distance
        // from the chord becomes the radius, and its side of the chord gives the turn direction.
        Vector3 circlePoint = Geom.GetNearPoint(bezierCenter, points);
        Vector2 curveDirection1 = Geom.V2((end - start).normalized);
        Vector2 curveDirection2 = Geom.V2((circlePoint - bezierCenter).normalized);
               
        info.direction = Geom.GetTurnDirection(curveDirection1, curveDirection2);
        info.radius = Geom.PointSegmentDist(circlePoint, start, end, false);
        // InputLoop passes .1, so a bulge of .1 or less leaves the curve inactive.
        info.active = info.radius > minRadius;

        return info;
    }

    public ShootoutInfo CreateShootoutInfo(BezierInfo bezier, Vector3 startPoint, Vector3 endPoint, float speed)
    {
        ShootoutInfo info = new ShootoutInfo();
         
        // p1, s and p2 sit at one quarter, one half and three quarters of the straight line from
        // start to end.
        Vector3 s = (startPoint + endPoint) / 2;
        Vector3 p1 = (startPoint + s) / 2;
        Vector3 p2 = (s + endPoint) / 2;

        info.speed = speed;
        info.yDirectionEnabled = false;
        info.points = new List<Vector3>();
        
        if (bezier.active)
        {
            // End points below .5 height get a radius of exactly .5. Penalties are capped at .5
            // and other shots at 1.
            if(endPoint.y < .5f)
            {
                bezier.radius = .5f;
            }
            else if (Game.mode == GameMode.penalty && bezier.radius > .5f)
            {
                bezier.radius = .5f;
            }
            else if (bezier.radius > 1f)
            {
                bezier.radius = 1f;
            }

            Vector3 dir = (endPoint - startPoint).normalized;
            // The offset runs sideways, perpendicular to the shot in the ground plane, to the side
            // that bezier.direction selects. Example: radius .8 moves s by .8 and p1 and p2 by .6.
            Vector3 perp = Geom.V3(Geom.RotateDirection(Geom.V2(dir), 90 * bezier.direction), 0f);
            p1 += perp * bezier.radius * .75f;
            s += perp * bezier.radius;
            p2 += perp * bezier.radius * .75f;
        }

        // Shots ending above .8 arc upward by a mode-specific amount and end a little lower. For
        // example, a free kick lifts s by 1.2 and p1 and p2 by .6, and lowers the end by .5. Lower
        // non-penalty shots only lift p1 by .3.
        if (Game.mode == GameMode.penalty && endPoint.y > .8f)
        {
            info.yDirectionEnabled = true;
            endPoint += Vector3.down * .3f;
        }
        else if (Game.mode == GameMode.freeKick && endPoint.y > .8f)
        {
            info.yDirectionEnabled = true;
            p1 += Vector3.up * .6f;
            s += Vector3.up * 1.2f;
            p2 += Vector3.up * .6f;
            endPoint += Vector3.down * .5f;
        }
        else if (Game.mode == GameMode.dribbling && endPoint.y > .8f)
        {
            info.yDirectionEnabled = true;
            p1 += Vector3.up * .5f;
            s += Vector3.up * 1f;
            p2 += Vector3.up * .5f;
            endPoint += Vector3.down * .5f;
        }
        else if (Game.mode == GameMode.shootout && endPoint.y > .8f)
        {
            info.yDirectionEnabled = true;
            p1 += Vector3.up * .4f;
            s += Vector3.up * .8f;
            p2 += Vector3.up * .6f;
            endPoint += Vector3.down * .2f;
        }
        else if (Game.mode != GameMode.penalty)
        {
            p1 += Vector3.up * .3f;
        }

        info.points.Add(startPoint);
        info.points.Add(p1);
        info.points.Add(s);
        info.points.Add(p2);
        info.points.Add(endPoint);
        
        // Copies the five path points onto test markers 1 to 5, whose renderers Initialize
        // disabled.
        TestObjPos(1, info.points[0]);
        TestObjPos(2, info.points[1]);
        TestObjPos(3, info.points[2]);
        TestObjPos(4, info.points[3]);
        TestObjPos(5, info.points[4]);
        return info;
    }

    /// <summary>
    /// Does not clear _isBallTouch or the collected curve points; those are reset on the next
    /// press.
    /// </summary>
    public void ResetInput()
    {
        _touchTime = 0f;
        _isTouchStart = false;
        _isShotStart = false;
        _touchTimeOk = false;
    }

    public virtual void InputLoop()
    {
        if (ball == null) return;

        // First frame of a press: all touch state is reset. Only a press that hits the ball gets a
        // curve plane, so only such touches record curve points.
        if (!_isTouchStart && Input.GetMouseButton(0))
        {
            _isTouchStart = true;
            _isShotStart = false;
            _touchTimeOk = false;
            _touchTime = 0f;
            _yDistance = 0f;
            _targetHeight = 0f;
            _shotDirection = Vector3.zero;
            _dribblingDirection = Vector3.zero;
            _screenStartPos = Input.mousePosition;
            _screenLastPos = Input.mousePosition;
            _bezierPoints = new List<Vector3>();
            _bezierInfo = new BezierInfo();

            _isBallTouch = ball.Raycast(Input.mousePosition, ballHitRadius);
            if (_isBallTouch) bezierPlane = CreateBezierPlane();
            OnTouchStart(_isBallTouch ? BallTouchAction.touch : BallTouchAction.none);
        }
        else if (_isTouchStart && Input.GetMouseButton(0))
        {
            BallTouchAction action = BallTouchAction.none;
            Vector3 moveStart = ScreenToWorldPoint(_screenStartPos);
            Vector3 moveEnd = ScreenToWorldPoint(Input.mousePosition);
 
            // The dribbling direction is captured once, when the drag first exceeds .1 world
            // units. It is snapped to the attack left or right when within 15 degrees, and the
            // dribbling action is reported only on that frame.
            if (_dribblingDirection == Vector3.zero && Vector3.Distance(moveStart, moveEnd) > .1f)
            {
                action = BallTouchAction.dribbling;
                _dribblingDirection = (moveEnd - moveStart).normalized;

                if (Geom.DirectionsAngle(Vector.attack.left, Geom.V2(_dribblingDirection)) < 15f)
                {
                    _dribblingDirection = Geom.V3(Vector.attack.left, 0f);
                }
                else if (Geom.DirectionsAngle(Vector.attack.right, Geom.V2(_dribblingDirection)) < 15f)
                {
                    _dribblingDirection = Geom.V3(Vector.attack.right, 0f);
                }
            }

            // Curve points are added only when the screen position changed, so holding still adds
            // no duplicate samples.
            if (_isBallTouch && _screenLastPos != Input.mousePosition)
            {
                // startShooting is reported at most once per touch, because _isShotStart stays
                // true until the touch ends.
                if (!_isShotStart && IsShootStart(moveStart, moveEnd, .4f))
                {
                    _isShotStart = true;
                    action = BallTouchAction.startShooting;
                }
                
                Vector3 worldPoint;
                Geom.ScreenToPlanePoint(Input.mousePosition, bezierPlane.plane, out worldPoint);
                _bezierPoints.Add(worldPoint);
                _screenLastPos = Input.mousePosition;
            }
            
            OnTouchContinue(action, _dribblingDirection);
        }

        if (_isTouchStart)
        {
            // The touch ends on release or when the hold timer passes 1 second after the shot
            // started. A shot needs the shot to have started during the drag and the check to pass
            // again at the end. A press that never moved reports stop. Anything else reports none
            // with an empty ShootoutInfo.
            if (_touchTimeOk || Input.GetMouseButtonUp(0))
            {
                ShootoutInfo shootoutInfo = new ShootoutInfo();
                BallTouchAction action = BallTouchAction.none;
                Vector3 moveStart = ScreenToWorldPoint(_screenStartPos);
                Vector3 moveEnd = ScreenToWorldPoint(Input.mousePosition);
             
                // The touch is closed before OnTouchEnd runs, so the next press is handled as a
                // new touch.
                _isTouchStart = false;

                if (_isBallTouch && _isShotStart && IsShootStart(moveStart, moveEnd, .4f))
                {
                    Vector3 targetPoint = ScreenToWorldPoint(Input.mousePosition);
                    _targetHeight = targetPoint.y;
                    _shotDirection = (targetPoint - ball.position).normalized;
                    _yDistance = Mathf.Abs(_screenStartPos.y - Input.mousePosition.y);
                    _bezierInfo = CreateBezierInfo(_bezierPoints, .1f);
                    action = BallTouchAction.shooting;
                    shootoutInfo = PrepareAndCreateShootoutInfo();
                    DrawShootoutPoints(shootoutInfo, pointColor);
                }
                else if (_screenStartPos == Input.mousePosition)
                {
                    action = BallTouchAction.stop;
                }

                OnTouchEnd(action, shootoutInfo);
            }
        }

        if (_isTouchStart)
        {
            if (_isShotStart && !_touchTimeOk)
            {
                // The check comes before the increment, so the flag turns on only in the call
                // after the timer passes 1. The end block above then acts on the following call.
                if (_touchTime > 1f) _touchTimeOk = true;
                _touchTime += Time.deltaTime;
            }
        }
    }

    private ShootoutInfo PrepareAndCreateShootoutInfo()
    {
        Debug.Log("kuvvet : " + _yDistance + "  /  Egri mesafesi : " + _bezierInfo.radius);

        Vector2 shotStart = ball.position2d;
        Vector2 shotDirection = Geom.V2(_shotDirection);
        Vector2 shotTarget;
        // The 2D target is where the line from the ball along the shot direction meets the goal
        // line.
        Geom.SegmentSegmentClosest(shotStart, shotStart + shotDirection, goal.left, goal.right, true, out shotTarget);
        // Curved settings apply when the curve radius is over .2, and always in shootout mode.
        float height = CalcHeight(_yDistance, _bezierInfo.radius > .2f || Game.mode == GameMode.shootout);
        
        if (Game.mode == GameMode.shootout)
        {
            // In shootout mode, a drag ending below height 1 with a low target in the shot's path
            // uses the drag's own end height. Either way, the height is lowered by .13.
            if (_targetHeight < 1 && ScanGroundTargets(shotStart, shotDirection))
            {
                height = _targetHeight;
            }
            height -= .13f;
        }

        Vector3 shootTarget = Geom.V3(shotTarget, height);
        return CreateShootoutInfo(_bezierInfo, ball.position, shootTarget, maxShotSpeed);
    }

    private bool ScanGroundTargets(Vector2 shotStart, Vector2 shotDirection)
    {
        // A strip 1.2 wide and 100 units long running from the ball along the shot direction.
        Region region = new Region();
        region.width = 1.2f;
        region.start = shotStart;
        region.stop = shotStart + shotDirection * 100;

        foreach (var target in TargetController.objects)
        {
            // Only targets lower than 1 count, to match the low-shot case in
            // PrepareAndCreateShootoutInfo.
            if (target.height < 1 && region.Contains(target.position2d))
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Virtual Touch methods
    /// <summary>
    /// Hooks that InputLoop calls at touch start, on every drag frame and at touch end; the base
    /// versions do nothing.
    /// </summary>
    public virtual void OnTouchStart(BallTouchAction ballAction) { }
    public virtual void OnTouchContinue(BallTouchAction ballAction, Vector3 moveDirection) { }
    public virtual void OnTouchEnd(BallTouchAction ballAction, ShootoutInfo info) { }
    #endregion
}
