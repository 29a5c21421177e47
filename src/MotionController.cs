/*
 * Moves the owning object toward a 2D target each frame, accelerating while farther than a
 * slow-down distance and decelerating inside it. Speed is clamped between per-move limits taken
 * from the full speed. SetupMotor must run before Go, because Go scales its ratios by that full
 * speed. MotionLoop must then be called every frame to advance the move. When pivotObj is set,
 * distance is measured from the pivot, and the object is moved so it keeps its offset from the
 * pivot while the pivot steps toward the target.
 */
using UnityEngine;

public class MotionController : BaseObject
{
    [HideInInspector]
    public Transform pivotObj;

    //-- motion
    float _fullVel,_acceleration,_deceleration;
    float _mbDistance;
    Vector2 _mbPosition,_mbLastDirection;

    //-- moving values
    bool _isMoving;
    Vector2 _goTarget,_goDirection;
    /// <summary>
    /// The speed limits are absolute values; for example, full speed 3 with ratios 0.5 and 1 gives
    /// a floor of 1.5 and a cap of 3.
    /// </summary>
    float _deltaVel,_maxVelLimit,_minVelLimit,_slowDistance;


    //-- property

    public bool isMoving {
        get { return _isMoving; }
    }
    public Vector2 goPoint {
        get { return _goTarget; }
    }
    public Vector2 goDirection {
        get { return _goDirection; }
    }
    public float speed {
        get { return _deltaVel; }
        set { _deltaVel = value; }
    }
    public float maxSpeed {
        get { return _fullVel; }
    }
    public Vector2 pivotPosition2d {
        get { return Geom.V2(pivotObj.position); }
    }
        
    //-- met

    public void SetupMotor(float fullVel,float acceleration,float deceleration)
    {
        _fullVel      = fullVel;
        _acceleration = acceleration;
        _deceleration = deceleration;
    }

    public void Go(Vector2 target,float slowDistance,float minVelRatio,float maxVelRatio,float firstVelRatio=-1)
    {
        _isMoving     = true;
        _goTarget     = target;
        _slowDistance = slowDistance;
        _minVelLimit  = _fullVel*minVelRatio;
        _maxVelLimit  = _fullVel*maxVelRatio;
        _goDirection  = (target-position2d).normalized;
        // A value of -1 keeps the current speed, so a new target can be set without a speed jump.
        if (firstVelRatio!=-1)
            _deltaVel = _fullVel*firstVelRatio;
    }

    public void MotionLoop()
    {
        if (_isMoving) {
            float targetDistance = Vector2.Distance(_goTarget,(pivotObj==null)?position2d:pivotPosition2d);
            // Movement ends within 0.2 units of the target and speed is zeroed, so the next Go
            // starts from rest unless firstVelRatio is given.
            _isMoving  = targetDistance>0.2f;
            if (!_isMoving) {
                _deltaVel  = 0;
                return;
            } else {
                _goDirection = (_goTarget-position2d).normalized;
            }
            if (targetDistance>_slowDistance) {
                move_acc();
            } else {
                move_dec();
            }
        }
    }

    public void SetPositionAsPivot(float moveDistance)
    {
        Vector2 pivotPosition = pivotPosition2d;
        Vector2 currentPosition = position2d;

        // The pivot steps toward the target and the object is placed at its previous offset from
        // the pivot, so the two move together without rotating.
        _mbPosition      = Geom.MovePoint(pivotPosition,_goTarget,moveDistance);
        _mbLastDirection = (pivotPosition-currentPosition).normalized;
        _mbDistance      = Vector2.Distance(pivotPosition,currentPosition);
        position2d       = _mbPosition - (_mbLastDirection*_mbDistance);
    }

    public void Stop()
    {
        _deltaVel = 0;
        _isMoving = false;
    }

    //-- private    

    void move_acc()
    {
        _deltaVel += _acceleration*Time.deltaTime;
        if (_deltaVel>_maxVelLimit) _deltaVel = _maxVelLimit;
        if (pivotObj==null) {
            position2d += _goDirection * _deltaVel * Time.deltaTime;
        } else {
            SetPositionAsPivot(_deltaVel*Time.deltaTime);
        }
    }

    void move_dec()
    {
        _deltaVel -= _deceleration*Time.deltaTime;
        if (_deltaVel<_minVelLimit) _deltaVel = _minVelLimit;
        if (pivotObj==null) {
            position2d += _goDirection * _deltaVel * Time.deltaTime;
        } else {
            SetPositionAsPivot(_deltaVel*Time.deltaTime);
        }
    }
}
