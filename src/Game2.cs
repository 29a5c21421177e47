/*
 * Runs a target-shooting mode: the player shoots balls at targets that spawn on marker slots, with
 * a goalkeeper and obstacle blocks on some levels. Initialize hides the marker renderers, keeps
 * their transforms as slots and builds the goalkeeper once. StartGame registers the levels and
 * advances to the first one. Each level change goes through ScenePass to StartLevel, which sets up
 * the goalkeeper, blocks, targets, shot position, menus and timer. After a shot, Update waits one
 * second and then calls ResetStates, which uses up a ball on a miss and ends the game when the
 * balls run out.
 */
using UnityEngine;
using System.Collections.Generic;
using Bitverse.Unity.Gui;
using UnityEngine.Advertisements;

public class Game2 : Game
{
    public Transform blockPoints;
    public Transform targetPoints;
    public GameObject targetObj;
    public GameObject playerObj;
    public RuntimeAnimatorController gkAC;
    private GkController _gk;

    private List<Transform> _points;
    private List<Transform> _blocks;
    private float _clapTime;

    private Vector3 _ballVel;
    private bool _ballIsKinematic;
    private float _resetTime;

    /// <summary>
    /// Reads Menu_Oyun2.current on every access instead of caching it, so it follows whichever menu
    /// instance is current.
    /// </summary>
    public Menu_Oyun2 menu
    {
        get { return Menu_Oyun2.current; }
    }

    void Awake()
    {
        // Awake runs before any Start, so Game.current already points here when Initialize runs.
        Game.current = this;
    }

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    protected override void Initialize()
    {
        base.Initialize();

        cam.Initialize();
        Crowd.DestroyObjects();
        
        goal.SetTexture(Geom.Randomize(1, 4));
        stadium.SetGrassTexture
            (Geom.Randomize(1, 4), Geom.Randomize(1, 4));

        _blocks = new List<Transform>();
        // Block markers are only positions: their renderers are hidden and their transforms become
        // candidate slots for CreateBlocks.
        foreach (var block in blockPoints.GetComponentsInChildren<Renderer>())
        {
            block.enabled = false;
            _blocks.Add(block.transform);
        }

        _points = new List<Transform>();
        foreach (var point in targetPoints.GetComponentsInChildren<Renderer>())
        {
            point.enabled = false;
            // Children named "pole" are hidden but kept out of the target slots; slot rotation is
            // zeroed so parented targets take an unrotated pose.
            if (point.name != "pole")
            {
                _points.Add(point.transform);
                point.transform.localEulerAngles = Vector3.zero;
            }
        }

        var t1 = new Team(DataManager.CreateTeam(1));
        var p1 = DataManager.CreatePlayers(t1.data.id)
            .Find(x => x.data.mevki == MainPos.G);

        // The goalkeeper is built once here and reused; StartLevel only switches it on or off per
        // level.
        t1.gkPlayer = Instantiate(playerObj).AddComponent<GkController>();
        t1.gkPlayer.Setup(t1, p1, gkAC);
        _gk = t1.gkPlayer;
    }

    public override void StartGame()
    {
        maxShotSpeed = 28;
        ballHitRadius = 0.6f;

        Level.OnLevelChanged = OnLevelChanged;
        // Ten levels share the 42-second time; the two flags step through four groups: 2 levels
        // with neither, 2 with the first, 3 with the second, 3 with both.
        var time = 42;
        Level.Create(time, 16, 20, 14, false, false);
        Level.Create(time, 17, 15, 16, false, false);

        Level.Create(time, 16, 20, 14, true, false);
        Level.Create(time, 17, 15, 16, true, false);

        Level.Create(time, 16, 20, 10, false, true);
        Level.Create(time, 17, 20, 12, false, true);
        Level.Create(time, 18, 18, 12, false, true);

        Level.Create(time, 16, 22, 8, true, true);
        Level.Create(time, 17, 22, 10, true, true);
        Level.Create(time, 18, 22, 12, true, true);

        NextLevel();
    }

    public override void NextLevel()
    {
        // After every third level (3, 6, 9) a video ad plays and the level advances only in its
        // callback, whatever result it reports; on the first call level is null, so there is no
        // ad.
        if (level != null && level.num % 3 == 0)
        {
            Ads.ShowVideo(AdsZone.video, (r) =>
            {
                Level.NextLevel();
            });
        }
        else Level.NextLevel();
    }

    public override void RestartLevel()
    {
        Level.RestartLevel();
    }

    private void OnLevelChanged()
    {
        // Clearing the timer and state stops Update's one-second shot timer from carrying over
        // into the new level.
        _resetTime = 0;
        state = ShotState.none;
        ScenePass.Show(StartLevel);
    }

    private void StartLevel()
    {
        // Resume undoes the Pause applied when the previous level ended in OnFullTime or
        // ResetStates.
        Resume();
        Ball.DestroyAll();

        if (level.useGk)
        {
            GkController.SetCurrent(_gk);
        }
        else GkController.SetCurrent(null);

        if (level.useBlocks)
            CreateBlocks();
        else BlockController.DestroyAll();

        // The shot point sits level.distance out from the goal centre along goal.direction, at
        // ground height 0.
        shotPoints.position =
            Geom.V3(goal.center + goal.direction * level.distance, 0);

        ResetInput();
        level.OnStart();
        // ResetStates also hooks OnBallUpdate onto the ball, unless the ball count is already used
        // up.
        ResetStates();

        CreateTargets();
        ball.PlayWhistleSound();
        stadium.DestroyConfetti();

        menu.UpdateLevel();
        menu.UpdateTargetCount();
        menu.UpdateBallCount();
        menu.UpdateScore();

        menu.StartTime(OnFullTime);

        menu.pnl_header1.Visible = true;
        menu.pnl_header2.Visible = true;
        menu.pnl_footer.Visible = true;
    }

    /// <summary>
    /// Runs at level start and one second after each shot. A ball is used up only when a shot was
    /// taken and it hit no target: with ballCount 3, a miss leaves 2 and a hit leaves 3. At zero
    /// balls, reaching targetLimit goes to the normal OnFullTime ending; otherwise it is game over.
    /// The early return then skips level.ResetStates and the ball hook.
    /// </summary>
    protected override void ResetStates()
    {
        state = ShotState.none;

        if (level.shotCount > 0 && !ball.targetCollision)
        {
            level.ballCount--;
            menu.UpdateBallCount();
        }

        if (level.ballCount < 1)
        {
            if (level.targetCount >= level.targetLimit)
            {
                OnFullTime();
            }
            else
            {
                Pause();
                menu.pnl_footer.Visible = false;
                Menu_EndGame.current.ShowGameOver();
            }
            return;
        }

        level.ResetStates();
        ball.OnUpdate = OnBallUpdate;
    }

    private void CreateBlocks()
    {
        // Places six blocks (five drink, one model), each on a random free slot. The loop retries
        // until it finds a slot with no block under it, so there must be at least six block slots
        // or it never ends.
        BlockController.DestroyAll();

        CreateBlockObjects(BlockType.drink, 5);
        CreateBlockObjects(BlockType.model, 1);

        foreach (var b in BlockController.objects)
        {
            while (true)
            {
                var r = Geom.Randomize(0, _blocks.Count);
                var x = BlockController.objects.Find(
                    t => t.transform.parent == _blocks[r]);

                if (x == null)
                {
                    b.transform.parent = _blocks[r];
                    b.position = _blocks[r].position;
                    b.transform.eulerAngles =
                        new Vector3(0, 90, 0);
                    b.height = 0;
                    break;
                }
            }
        }
    }

    private void CreateBlockObjects(BlockType type, int count)
    {
        for (int i = 0; i < count; i++)
        {
            BlockController.Create(type);
        }
    }

    private void CreateTargets()
    {
        // Six targets (three t1, two t2, one t3) go to random free slots the same way; zero local
        // position puts each one exactly on its slot.
        TargetController.DestroyAll();

        CreateTargetObjects(TargetType.t1, 3);
        CreateTargetObjects(TargetType.t2, 2);
        CreateTargetObjects(TargetType.t3, 1);

        foreach (var st in TargetController.objects)
        {
            while (true)
            {
                var r = Geom.Randomize(0, _points.Count);
                var t = TargetController.objects.Find(
                    x => x.transform.parent == _points[r]);

                if (t == null)
                {
                    st.transform.parent = _points[r];
                    st.transform.localPosition = Vector3.zero;
                    break;
                }
            }
        }
    }

    private void CreateTargetObjects(TargetType type, int count)
    {
        for (int i = 0; i < count; i++)
        {
            var targetC = TargetController.Create(type);
            // Every target reports hits through OnTargetCollision.
            targetC.onCollisionEnter = OnTargetCollision;
        }

    }

    /// <summary>
    /// Adds the target's points and counts the hit before destroying it. When the last target is
    /// gone, a fresh set is spawned (with new blocks on block levels), so a level goes on until the
    /// balls or the time run out.
    /// </summary>
    private void OnTargetCollision(TargetController target)
    {
        level.score += target.point;
        level.targetCount++;
        menu.UpdateScore();
        menu.UpdateTargetCount();
        TargetController.Destroy(target, true);

        if (TargetController.objects.Count < 1)
        {
            if (level.useBlocks) CreateBlocks();
            CreateTargets();
        }

        // Applause plays at most once every 5 seconds: hits at 10 s and 16 s play, but a hit at 13
        // s is silent. Randomize(0, 2) == 0 picks the long or the short clip.
        if (_clapTime + 5 < Time.time)
        {
            _clapTime = Time.time;
            PlaySound(Geom.Randomize(0, 2) == 0 ?
                clipClapLong : clipClapShort);
        }
    }

    /// <summary>
    /// While no shot is in progress, any ball other than the current one that comes within 0.5 of
    /// it is destroyed.
    /// </summary>
    private void OnBallUpdate(Ball b)
    {
        if (state == ShotState.none && b != ball &&
            b.Distance(ball.position) < .5f)
        {
            Ball.Destroy(b, true);
        }
    }

    /// <summary>
    /// Reached when the level timer ends, or from ResetStates when the balls run out with the limit
    /// met. Below targetLimit the result is game over; on the last level (num equal to the level
    /// count) the whole game ends; otherwise the end-of-level menu opens.
    /// </summary>
    void OnFullTime()
    {
        Game.Pause();
        menu.pnl_footer.Visible = false;

        if (level.targetCount < level.targetLimit)
        {
            Menu_EndGame.current.ShowGameOver();
        }
        else if (level.num == Level.levels.Count)
        {
            //  Oyun bitti
            stadium.PlayEndSound();
            stadium.StartConfetti();
            Menu_EndGame.current.ShowGameEnd();
        }
        else
        {
            //  Level bitirir.
            stadium.PlayEndSound();
            stadium.StartConfetti();
            Menu_EndLevel.current.Show();
        }
    }

    protected override void OnPaused()
    {
        cam.Stop();

        // Saves the ball's velocity and kinematic flag, then makes it kinematic to freeze it. Any
        // exception, such as with no ball, is ignored and the saved values stay as they were.
        try
        {
            _ballVel = ball.mRigidbody.velocity;
            _ballIsKinematic = ball.mRigidbody.isKinematic;
            ball.mRigidbody.isKinematic = true;
        }
        catch
        {

        }
    }

    protected override void OnResume()
    {
        try
        {
            // Velocity is written back only if the ball was not kinematic before the pause.
            ball.mRigidbody.isKinematic = _ballIsKinematic;
            if (!_ballIsKinematic)
                ball.mRigidbody.velocity = _ballVel;
        }
        catch
        {

        }
    }

    void Update()
    {
        // A ball leaving Area.game is deactivated even while paused, because this check runs
        // before the pause return.
        if (ball != null && ball.isActive && !Area.game.In(ball.position2d))
        {
            ball.isActive = false;
        }

        if (Game.isPause) return;

        if (PointerIsShowing(Pointer.ball))
        {
            UpdateBallPointer();
        }

        InputLoop();

        // When no shot is in progress and a ball moving under physics gets within 3.5 of the
        // camera, it is stopped, grounded and frozen, and the pointer appears on it so it can be
        // shot again.
        if (state == ShotState.none && ball != null &&
            !ball.mRigidbody.isKinematic && ball.Distance(cam.position2d) < 3.5f)
        {

            ball.Stop();
            ball.ResetHeight();
            ball.mRigidbody.isKinematic = true;
            ShowPointer(Pointer.ball, ball.position);
        }

        if (state == ShotState.shooting)
        {
            // Time is summed across frames; once it passes 1 second the shot ends and ResetStates
            // runs, which at 60 fps takes about 61 frames.
            _resetTime += Time.deltaTime;
            if (_resetTime > 1)
            {
                _resetTime = 0;
                ResetStates();
            }
        }

        if (level != null)
            level.OnUpdate();

        // The X key skips to the next level and goes through the same every-third-level ad check.
        if (Input.GetKeyUp(KeyCode.X))
        {
            NextLevel();
        }
    }

    public override void OnTouchStart(BallTouchAction ballAction)
    {
    }

    public override void OnTouchContinue(BallTouchAction ballAction, Vector3 moveDirection)
    {
    }

    public override void OnTouchEnd(BallTouchAction ballAction, ShootoutInfo info)
    {
        // Only a touch that ends with the shooting action fires a shot; touch start and continue
        // do nothing in this mode.
        if (ballAction == BallTouchAction.shooting)
        {
            DoShooting(info);
        }
    }

    private void DoShooting(ShootoutInfo info)
    {
        var robotCam = RobotCam.current;
        // The robot camera alternates between "down2" and "up" on each shot, but only when no
        // animation is playing at the moment.
        if (robotCam.lastAnim == "down2")
        {
            if (!robotCam.IsPlaying())            
                robotCam.Play("up");                            
        }
        else
        {
            if (!robotCam.IsPlaying())                         
                robotCam.Play("down2");
        }
        // Setting the shooting state starts Update's one-second timer, and the later shotCount
        // increment lets ResetStates count this ball.
        state = ShotState.shooting;
        ball.Shot(info);
        HidePointer(Pointer.ball);

        level.OnShootout(info);
        level.shotCount++;
    }

}
