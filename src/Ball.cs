/*
 * The football is a physics body whose visible skin and ground shadow are detached and made to
 * follow it every LateUpdate. Static members track every created ball and the current one, which
 * is passed on to RobotCam and Goal. Shot launches the ball by setting rigidbody velocity. A
 * ShootoutInfo shot steers it through a list of points until a collision ends that mode.
 * Collisions bounce the ball off terrain, cap its speed per named collider and play sounds. A
 * non-current ball flagged with shotAfterDestroy fades and destroys itself once it slows down
 * after a shot.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ball : BaseObject
{
    public static Ball current;
    public static List<Ball> balls;

    /// <summary>
    /// ResetHeight puts the centre at this height, so the ball rests on the y = 0 plane where the
    /// shadow is drawn.
    /// </summary>
    public const float radius = 0.13f;
    public Transform skin;
    public Transform shadow;
    public AudioClip[] kickSounds;
    public AudioClip clipWhistle;
    public AudioClip clipPole;

    [HideInInspector]
    public SphereCollider bodyCollider;
    [HideInInspector]
    public SphereCollider skinCollider;
    [HideInInspector]
    public bool shotAfterDestroy;

    public System.Action<Ball> OnUpdate;

    bool _useUpRotation;
    float _lastDirectionTime;
    bool _shotStart;
    bool _isDribbling;
    bool _isTargetMode;
    bool _yDirectionEnabled;
    int _targetPointId;
    List<Vector3> _targetPoints;

    [HideInInspector]
    public bool playerCollision;
    [HideInInspector]
    public bool targetCollision;
    [HideInInspector]
    public bool collisionOk;
    [HideInInspector]
    public Vector3 shotStartPosition;
    [HideInInspector]
    public float shotStartTime;

    float _shotSoundTime;

    public static Ball Create(int skinID, bool isCurrent)
    {        
        Ball ball = GameObject.Instantiate(DataFile.LoadResObj("objects/ball")).GetComponent<Ball>();

        ball.SetSkinTexture(skinID);

        if (isCurrent) SetCurrent(ball);

        if (balls == null) balls = new List<Ball>();
        balls.Add(ball);

        return ball;
    }

    /// <summary>
    /// Skin and shadow are destroyed separately because Awake unparented them. isDestroy makes a
    /// second call harmless. DestroyAll passes remove = false so the list is not changed during its
    /// foreach, then clears the list afterwards.
    /// </summary>
    public static void Destroy(Ball ball, bool remove = true)
    {
        if (remove && balls.Contains(ball))
        {
            balls.Remove(ball);
        }
        if (!ball.isDestroy)
        {
            ball.isDestroy = true;
            GameObject.Destroy(ball.gameObject);
            GameObject.Destroy(ball.skin.gameObject);
            GameObject.Destroy(ball.shadow.gameObject);
        }
    }

    public static void DestroyAll()
    {
        if (balls == null) return;

        foreach (Ball ball in balls)
        {
            Destroy(ball, false);
        }
        balls.Clear();
    }

    /// <summary>
    /// Passing null clears current without telling RobotCam or Goal.
    /// </summary>
    public static void SetCurrent(Ball ball)
    {
        current = ball;
        if (current == null) return;
        if (RobotCam.current != null) RobotCam.current.eyeTarget = current.transform;
        if (Goal.current != null) Goal.current.DefineBall(current);
    }

    /// <summary>
    /// Unparenting lets RotateSkin spin the skin and keeps the shadow on the ground, independent of
    /// the rigidbody's transform. The skin collider is disabled so only bodyCollider takes part in
    /// physics.
    /// </summary>
    void Awake()
    {
        Initialize();
        skin.parent = null;
        shadow.parent = null;
        bodyCollider = GetComponent<SphereCollider>();
        skinCollider = skin.GetComponent<SphereCollider>();
        skinCollider.enabled = false;
    }

    public void SetSkinTexture(int skinId)
    {
        skin.GetComponent<Renderer>().material.mainTexture = DataFile.LoadResTexture("textures/ball_" + skinId);
    }

    public void ResetHeight()
    {
        height = radius;
    }

    public float speed
    {
        get { return mRigidbody.velocity.magnitude; }
    }

    public Vector3 direction
    {
        get { return mRigidbody.velocity.normalized; }
    }

    public Vector2 direction2d
    {
        get
        {
            Vector3 v3 = mRigidbody.velocity.normalized;
            return new Vector2(v3.x, v3.z);
        }
    }

    public void ResetState(Vector2 startPosition)
    {
        Stop();
        mRigidbody.isKinematic = true;
        this.position2d = startPosition;
        ResetHeight();
    }

    /// <summary>
    /// In target mode, once Geom.isBackDirection reports the next point as behind the ball, the
    /// ball moves on to the following point and the velocity is turned toward it at the same speed.
    /// Unless yDirectionEnabled is set, the vertical part of the new direction is replaced with the
    /// current one. With 4 points, steering starts at index 1 and stops once the index reaches 3.
    /// While playerCollision is set, the steering pauses.
    /// </summary>
    void Update()
    {
        if (_isTargetMode && !_isDribbling)
        {
            if (!playerCollision)
            {
                Vector2 nextPos = Geom.V2(_targetPoints[_targetPointId]);
                if (Geom.isBackDirection(nextPos, position2d, direction2d, 0.1f))
                {
                    _targetPointId++;
                    Vector3 v = (_targetPoints[_targetPointId] - position).normalized;
                    if (!_yDirectionEnabled) v.y = direction.y;
                    mRigidbody.velocity = v * speed;
                }
                if (_targetPointId >= _targetPoints.Count - 1) _isTargetMode = false;
            }
        }
        // This runs once per shot: the flag is cleared, the skin fades over 0.5 s, and the ball is
        // destroyed 2 s later, once it is slower than 1 or below y = 0.
        if (shotAfterDestroy && this != current)
        {
            if (_shotStart)
            {
                if (speed < 1f || this.height < 0f)
                {
                    float delay = 2f;
                    Invoke("DoDestroy", delay);
                    shotAfterDestroy = false;
                    skin.GetComponent<FadeController>().Fade(RenderMode.Fade, 0.5f);
                }
            }
        }
        // The callback runs after the ball's own per-frame logic.
        if (OnUpdate != null) OnUpdate(this);
    }

    void DoDestroy()
    {
        Ball.Destroy(this);
    }

    void LateUpdate()
    {
        float vel = speed;
        Vector3 pos = position;
        // A ball slower than 0.5 and lower than 0.23 is stopped outright, which ends slow creeping
        // near the ground.
        if (vel > 0 && vel < 0.5f && pos.y < 0.23f)
        {
            vel = 0;
            Stop();
        }
        if (vel > 0)
        {
            RotateSkin(vel);
        }
        skin.position = pos;
        pos.y = 0;
        shadow.position = pos;
    }

    /// <summary>
    /// The skin turns at 200 × speed degrees per second, and the local speed and height variables
    /// hide the properties of the same names. Example: a rolling ball at 5 goes through
    /// Geom.ApplyLimit with 2 and 18 and turns at 1000°/s. A ball above height 1 uses a fixed 3
    /// (600°/s), spinning about the up axis when faster than 12. After a slow collision
    /// (_useUpRotation) it spins about the up axis at 3 × speed, with a minimum of 4.
    /// </summary>
    void RotateSkin(float vel)
    {
        _lastDirectionTime += Time.deltaTime;

        if (!_isDribbling)
        {
            // While not dribbling and faster than 1, the skin is re-aimed along the horizontal
            // velocity at most every 0.3 s.
            if (vel > 1f && _lastDirectionTime > 0.3f)
            {
                _lastDirectionTime = 0;
                UpdateSkinDirection();
            }
        }

        float speed = vel;
        float height = this.height;
        Vector3 axis = Vector3.right;
        if (_isDribbling)
        {
            speed = vel * 1.5f;
        }
        else if (height > 1f)
        {
            speed = 3f;
            if (vel > 12f) axis = Vector3.up;
        }
        else if (_useUpRotation)
        {
            speed *= 3;
            axis = Vector3.up;
            if (speed < 4) speed = 4;
        }
        else
        {
            Geom.ApplyLimit(ref speed, 2, 18);
        }
        skin.Rotate(axis, Time.deltaTime * 200 * speed);
    }

    /// <summary>
    /// The y component is zeroed so the skin faces along the ground.
    /// </summary>
    public void UpdateSkinDirection()
    {        
        Vector3 dir = direction;
        dir.y = 0;
        skin.forward = dir;
    }

    void OnCollisionEnter(Collision collision)
    {        
        string name = collision.gameObject.name;
        
        // Hitting the terrain while moving upward at between 0.05 and 10 boosts the bounce: below
        // 1 the upward speed is doubled (0.8 becomes 1.6), otherwise it is multiplied by 1.5 (4
        // becomes 6). The early return skips the speed caps and leaves collisionOk unchanged.
        if (name == "Terrain")
        {
            Vector3 vel = mRigidbody.velocity;
            if (vel.y > 0.05f && vel.y < 10)
            {
                vel.x *= 1.0f;
                vel.z *= 1.0f;
                if (vel.y < 1f)
                {
                    vel.y *= 2;
                }
                else
                {
                    vel.y *= 1.5f;
                }
                mRigidbody.velocity = vel;
            }
            return;
        }
        // Any other collider caps the speed: 15 by default, 8 for collider001, and 10 for
        // collider01–03 and 08–09, which also play the pole sound above speed 6. Collider04–07 cap
        // at 7 and add an upward 1.25 when the ball is low and moving.
        float max_speed = 15;
        if (name == "collider001")
        {
            max_speed = 8;
        }
        else if (name == "collider01" || name == "collider02" || name == "collider03" || name == "collider08" || name == "collider09")
        {
            if (speed > 6)
            {
                PlayPoleSound();
            }
            max_speed = 10;
        }
        else if (name == "collider04" || name == "collider05" || name == "collider06" || name == "collider07")
        {
            if (height < 0.5f && speed > 1f)
            {
                mRigidbody.velocity += Vector3.up * 1.25f;
            }
            max_speed = 7;
        }
        if (speed > max_speed)
        {
            mRigidbody.velocity = direction * max_speed;
        }
        // Any non-terrain hit ends point steering. If the ball is slower than 3 after the cap, the
        // skin switches to spinning about the up axis.
        collisionOk = true;
        _isTargetMode = false;
        _useUpRotation = speed < 3;
        UpdateSkinDirection();
    }

    public void PlayWhistleSound()
    {
        GetComponent<AudioSource>().clip = clipWhistle;
        GetComponent<AudioSource>().Play();
    }

    public void PlayKickSound()
    {
        GetComponent<AudioSource>().clip = kickSounds[Geom.Randomize(0, kickSounds.Length)];
        GetComponent<AudioSource>().Play();
    }

    public void PlayPoleSound()
    {
        GetComponent<AudioSource>().clip = clipPole;
        GetComponent<AudioSource>().Play();
    }

    public void Shot(Vector3 shotDirection, float shotSpeed, bool isDribbling, bool sound = true)
    {
        // The kick sound is throttled to at most once every 0.5 s.
        if (sound && _shotSoundTime + 0.5f < Time.time)
        {
            PlayKickSound();
            _shotSoundTime = Time.time;
        }
        _shotStart = true;
        _useUpRotation = false;
        // Starting above the 0.3 s threshold makes the next RotateSkin re-aim the skin straight
        // away.
        _lastDirectionTime = 1;
        _isDribbling = isDribbling;
        collisionOk = false;
        playerCollision = false;
        targetCollision = false;

        shotStartTime = Time.time;
        shotStartPosition = position;

        // This undoes the kinematic state that ResetState sets, so physics moves the ball again.
        mRigidbody.isKinematic = false;
        mRigidbody.angularVelocity = Vector3.zero;
        mRigidbody.velocity = shotDirection * shotSpeed;

        if (isDribbling)
        {
            UpdateSkinDirection();
        }
    }

    /// <summary>
    /// The launch aims from the current position toward points[1]. Steering through later points
    /// only happens when there are more than two points.
    /// </summary>
    public void Shot(ShootoutInfo info)
    {
        _targetPointId = 1;
        _targetPoints = info.points;
        _isTargetMode = info.points.Count > 2;
        _yDirectionEnabled = info.yDirectionEnabled;
        Shot((info.points[1] - position).normalized, info.speed, false, true);
    }

    /// <summary>
    /// Kinematic bodies are left untouched.
    /// </summary>
    public void Stop()
    {
        if (!mRigidbody.isKinematic)
        {
            mRigidbody.velocity = Vector3.zero;
            mRigidbody.angularVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Turns the screen point into a Camera.main ray and tests it against a sphere of the given
    /// radius at the ball's centre.
    /// </summary>
    public bool Raycast(Vector3 screenPoint, float sphereRadius)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPoint);
        return Geom.RayCastSphere(ray.origin, ray.direction, position, sphereRadius);
    }
}
