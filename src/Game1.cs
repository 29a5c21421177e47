/*
 * Runs a shootout-style match in penalty, free-kick or dribbling mode on top of the Game base
 * class. StartGame sets per-mode limits and starts the first turn. Each turn goes through
 * ResetStates: it swaps shooter and keeper, places ball, keeper, defenders and camera, and starts
 * a turn timer. Update then runs human input or the computer's logic, and AreaLoop watches the
 * ball in flight for a goal or an exit. A turn ends through StartShooting, which schedules the
 * next ResetStates, or through CancelShooting. Both raise the shot counts that ResetStates uses to
 * decide on extra time or the end of the match.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Bitverse.Unity.Gui;


public class Game1 : Game
{
	/// <summary>
	/// Holds child transforms point0 to point3 that outline the dribbling zone. Its renderer is
	/// hidden in Initialize, shown only in dribbling mode, and the object is destroyed in the other
	/// modes.
	/// </summary>
	public Transform dribblingArea;
	public Transform defensiveArea;

	/// <summary>
	/// Prefab handed to LoadTutorial in ShowPointers for a human's first dribbling turns.
	/// </summary>
	public GameObject dribblingTutorial;

	/// <summary>
	/// Becomes true only when both teams have taken five shots and CheckExtraTime allows extra
	/// time. After that, every round with equal shot counts and unequal scores ends the match.
	/// </summary>
	private bool _extraTime;
	/// <summary>
	/// Polygon built in StartGame from the four child points. It is used to cancel a turn when the
	/// ball leaves it and to steer the computer's dribbling.
	/// </summary>
	private Area2D _dribblingArea;
	private GameObject _dribblingTutorial;

	/// <summary>
	/// Stays false at the start of a dribbling turn so the ball may begin outside the zone. It
	/// turns true on the first human touch or when the computer starts dribbling.
	/// </summary>
	private bool _areaCheck;
	/// <summary>
	/// Waypoint the computer dribbles toward. It counts as reached within 0.25 units.
	/// </summary>
	private Vector2 _lastTarget;
	/// <summary>
	/// Set false right away and true only after the 2 second delay in StartRivalDribbling, so
	/// RivalDribblingLoop does nothing until then.
	/// </summary>
	private bool _dribblingActive;
	/// <summary>
	/// Forces RivalDribblingLoop to choose a fresh waypoint on its first active frame instead of
	/// trying to shoot.
	/// </summary>
	private bool _dribblingStart;
	/// <summary>
	/// Time.time of the last computer push, so pushes come at most every 0.3 seconds.
	/// </summary>
	private float _lastDribblingTime;
	/// <summary>
	/// Passed to GetRandomShotPoint as the previous spot and overwritten through the out parameter.
	/// The value -1 means no free kick has been taken yet.
	/// </summary>
	private int _lastShotPoint = -1;

    public Menu_Oyun menu { get { return Menu_Oyun.current; } }


    void Awake()
	{
        // Sets the shared current game reference before any Start runs.
        current = this;
	}


    void Start()
    {
        Initialize();
    }


    protected override void Initialize()
    {
        base.Initialize();

		cam.Initialize();

		// Ball, goal and grass textures are chosen at random for each match.
		Ball.Create(Geom.Randomize(1, 6), true);
		goal.SetTexture(Geom.Randomize(1, 4));
		stadium.PlayBGSound();
		stadium.SetGrassTexture(Geom.Randomize(1, 4), Geom.Randomize(1, 4));

		if (matchMode == MatchMode.tournament)
		{
			// In tournaments, one advertising panel shows a texture named after the league's
			// organisation code.
			stadium.SetAdvPanelTexture(4, "adv_" + League.org.kod.ToLower());
		}

		// Both zone markers start hidden. StartGame shows them again only in dribbling mode.
		dribblingArea.GetComponent<Renderer>().enabled = false;
		defensiveArea.GetComponent<Renderer>().enabled = false;
	}


	public override void StartGame()
	{
		_extraTime = false;
		ballHitRadius = 0.3f;

		if (mode == GameMode.penalty)
		{
			// Penalties use a lower shot speed cap than the other modes. The computer's shot speed
			// in StartRivalShot and RivalShooting is drawn around this value.
			maxShotSpeed = 25f;
		}
		else
		{
			maxShotSpeed = 30f;
		}


		if (mode == GameMode.dribbling)
		{
			dribblingArea.GetComponent<Renderer>().enabled = true;
			defensiveArea.GetComponent<Renderer>().enabled = true;

			_dribblingArea = new Area2D();
			_dribblingArea.points = new Vector2[4];

			for (int i = 0; i < 4; i++)
			{
				_dribblingArea.points[i] = dribblingArea.Find("point" + i).position.V2();
			}
		}
		else
		{
			// Outside dribbling mode the zone objects are removed. Only dribbling-mode code reads
			// dribblingArea after this.
			GameObject.Destroy(dribblingArea.gameObject);
			GameObject.Destroy(defensiveArea.gameObject);
		}

		// Starts the first turn. ResetStates also runs between all later turns.
		ResetStates();
	}


	protected override void OnPaused()
	{
		// During a dribbling turn that has not been shot yet, pausing freezes the ball's physics
		// while it is inside the zone.
		if (mode == GameMode.dribbling && state == ShotState.begin)
		{
			if(_dribblingArea.In(ball.position2d))
			{
				ball.mRigidbody.isKinematic = true;
			}
		}
	}


	protected override void OnResume()
	{
		
	}


	void Update()
	{
		// After DoGameEnd sets isGameEnd, no per-frame logic runs at all.
		if (isGameEnd) return;

		// Pointer animation and the flight check below still run while paused. Only the input and
		// computer logic after the isPause check stop.
		if (PointerIsShowing(Pointer.action))
		{
			RotatePointer(Pointer.action, 200);
		}

		if (PointerIsShowing(Pointer.ball))
		{
			UpdateBallPointer();
		}

		// The check runs only while the ball flies freely. AreaLoop changes state on a goal or an
		// exit, so each outcome is recorded once.
		if (state == ShotState.shooting && !ball.mRigidbody.isKinematic)
		{
			AreaLoop();
		}
		
		if (isPause) return;

		
		if (mode == GameMode.penalty || mode == GameMode.freeKick)
		{
			// Human input is read only in the none state. DoShooting switches to begin, which
			// blocks a second shot.
			if (state == ShotState.none && shooter == Shooter.human)
			{
				InputLoop();
			}
		}
		else if (mode == GameMode.dribbling)
		{
			if (state == ShotState.begin)
			{
				// Leaving the zone after the first touch ends the turn as a missed attempt and
				// paints the zone red. ShowPointers paints it yellow again on the next turn.
				if (_areaCheck && !_dribblingArea.In(ball.position2d))
				{
					CancelShooting();
					dribblingArea.GetComponent<Renderer>().material.color = Color.red;
				}
				else if (shooter == Shooter.human)
				{
					InputLoop();
				}
				else if (shooter == Shooter.pc)
				{
					RivalDribblingLoop();
				}

				// The camera looks at the midpoint between the ball and the goal centre, so it
				// follows the dribble each frame.
				cam.SetLookTarget((ball.position2d + goal.center) / 2f);
			}
		}


		if (App.isMobile) return;

		// For Editor only
		// input usage
		if (defencePlayers != null && Input.GetKey(KeyCode.A))
		{
			// Desktop-only keyboard controls: A and D steer the first defender. R, S and X skip
			// the turn, force a computer shot, or end the match.
			defencePlayers[0].inputDirection = PlayerController.current.vector.left;
		}
		else if (defencePlayers != null && Input.GetKey(KeyCode.D))
		{
			defencePlayers[0].inputDirection = PlayerController.current.vector.right;
		}
		else if (Input.GetKeyUp(KeyCode.R))
		{
			// skip shot
			ResetStates();
		}
		else if (Input.GetKeyUp(KeyCode.S))
		{
			// ready shot of Computer
			StartRivalShot();
		}
		else if (Input.GetKeyUp(KeyCode.X))
		{
			// show Mac Sonu
			DoGameEnd();
		}
	}


    void DoResetStates()
    {
		Debug.Log("DoResetStates <");
        // Plays the ScenePass transition and passes ResetStates to it. Turn setup happens through
        // that call, not directly here.
        ScenePass.Show(ResetStates);
    }


    protected override void ResetStates()
	{
		// Clears roles, animation and position of the last turn's wall or defender before the next
		// turn picks new ones.
		if (defencePlayers != null)
		{
			foreach (PlayerController player in defencePlayers)
			{
				player.Stop();
				player.isWallPlayer = false;
				player.isDefencePlayer = false;
				player.mAnimator.enabled = false;
				player.position = Vector3.zero;
			}
		}


		// Regular time ends when both teams have five shots. If CheckExtraTime refuses, for
		// example a group-stage match, the match ends here and no new turn is set up.
		if ((!_extraTime) && (homeTeam.shotCount == 5 && awayTeam.shotCount == 5) )
		{
			_extraTime = CheckExtraTime();

			if (_extraTime)
			{
				menu.ShowExtraTime();
			}
			else
			{
				DoGameEnd();
				return;
			}
		}
		else if (_extraTime && homeTeam.shotCount == awayTeam.shotCount && homeTeam.score != awayTeam.score )
		{
			DoGameEnd();
			return;
		}


		if (mode == GameMode.dribbling)
		{
			_areaCheck = false;
			state = ShotState.begin;
			// If the timer expires before a shot, CancelShooting counts the attempt and starts the
			// next turn. Dribbling allows 10 seconds, the other modes 8.
			menu.StartTimer(10f, CancelShooting);
		}
		else
		{
			state = ShotState.none;
			menu.StartTimer(8f, CancelShooting);
		}


		// ChangeShooter must run first because every Prepare step reads the new current shooter
		// and keeper. The ball is placed before the keeper and defenders, since their free-kick
		// spots depend on it.
		ChangeShooter();
		PrepareShotPosition();
		PrepareGkPosition();
		PrepareDefencePosition();
		PrepareCameraPosition();

		// Runs after PrepareDefencePosition because the action pointer may be placed on
		// defencePlayers[0].
		ShowPointers();

		ball.PlayWhistleSound();
		goal.ResetCloth();
        stadium.DestroyConfetti();

		RobotCam.current.ResetState("start");

		menu.ShowControls(false);
		menu.UpdateScoreBoard();
		menu.UpdatePlayerPanels();

		if (shooter == Shooter.pc)
		{
			if (mode == GameMode.penalty || mode == GameMode.freeKick)
			{
				// The computer's set-piece shot fires 3 seconds after the whistle. The human
				// keeper's controls appear after 1 second.
				Invoke("StartRivalShot", 3.0f);
				Invoke("DoShowControls", 1.0f);
			}
			else if (mode == GameMode.dribbling)
			{
				// The computer's dribbling starts after its own 2 second delay, and the controls
				// appear after 0.5 seconds.
				StartRivalDribbling();
				Invoke("DoShowControls", 0.5f);
			}

		}
	}


	public void ChangeShooter()
	{
		// Alternates the sides each turn. On the first call, with no current shooter, the home
		// team shoots against the away keeper.
		if (PlayerController.current == null || PlayerController.current.team == awayTeam)
		{
			GkController.SetCurrent(awayTeam.gkPlayer);
			PlayerController.SetCurrent(homeTeam.GetNextShooter());
		}
		else if (PlayerController.current.team == homeTeam)
		{
			GkController.SetCurrent(homeTeam.gkPlayer);
			PlayerController.SetCurrent(awayTeam.GetNextShooter());
		}


		// The turn is human whenever the new shooter belongs to myTeam. Otherwise the computer
		// shoots.
		if (PlayerController.current.team == myTeam)
		{
			shooter = Shooter.human;
		}
		else
		{
			shooter = Shooter.pc;
		}
	}


	void PrepareShotPosition()
	{
		if (mode == GameMode.penalty)
		{
			Vector2 point = goal.penaltyPoint;
			ball.ResetState(point);
			player.ResetState(point);
		}
		else if (mode == GameMode.freeKick)
		{
			// Picks a free-kick spot and hands over the previous one. The chosen index is stored
			// back for the next call.
			Vector2 point = GetRandomShotPoint(out _lastShotPoint, _lastShotPoint);
			ball.ResetState(point);
			player.ResetState(point);
		}
		else if (mode == GameMode.dribbling)
		{
			// The start spot is 3.5 units along goal.direction from the zone centre, then 5.5
			// units to the shooter's left or right, chosen at random.
			Vector2 center = dribblingArea.position.V2() + goal.direction * 3.5f;
			Vector2 leftPoint = center + player.vector.left * 5.5f;
			Vector2 rightPoint = center + player.vector.right * 5.5f;

			Vector2 point = (Geom.Randomize(1, 3) == 1 ? leftPoint : rightPoint);

			ball.ResetState(point);
			player.ResetState(Vector3.zero);

		}
	}


	void PrepareGkPosition()
	{
		Vector2 point = Vector2.zero;

		if (mode == GameMode.penalty)
		{
			point = goal.center + goal.direction * 0.3f;
		}
		else if (mode == GameMode.freeKick)
		{
			Vector2 orthogonal = Vector2.zero;

			// If the ball is nearer the left post, the keeper covers the half between the centre
			// and the right post, and the reverse otherwise. It is then shifted with
			// Geom.MovePoint relative to the ball by 0.6 and offset 0.25 sideways.
			if (ball.Distance(goal.left) < ball.Distance(goal.right))
			{
				point = (goal.center + goal.right) / 2;
				orthogonal = GkController.current.vector.left;
			}
			else
			{
				point = (goal.center + goal.left) / 2;
				orthogonal = GkController.current.vector.right;
			}

			point = Geom.MovePoint(point, ball.position2d, 0.6f) + orthogonal * 0.25f;
		}
		else if (mode == GameMode.dribbling)
		{
			point = goal.center + goal.direction * 0.6f;
		}

		GkController.current.ResetState(point);
	}


	void PrepareDefencePosition()
	{
		if (mode == GameMode.penalty)
		{
			return;
		}
		else if (mode == GameMode.freeKick)
		{
			Vector2 _offset = Vector2.zero;
			Vector2 _orthogonal = Vector2.zero;
			
			// The wall stands on the line from the ball to the middle of the near half of the
			// goal, 9.25 units out. This covers the side the keeper leaves open.
			if (ball.Distance(goal.left) < ball.Distance(goal.right))
			{
				_orthogonal = PlayerController.current.vector.right;
				_offset = Geom.MovePoint(ball.position2d, (goal.center + goal.left) / 2, 9.25f);
			}
			else
			{
				_orthogonal = PlayerController.current.vector.left;
				_offset = Geom.MovePoint(ball.position2d, (goal.center + goal.right) / 2, 9.25f);
			}

			// Defenders face from the wall toward the ball.
			defenceDirection = (ball.position2d - _offset).normalized;

			List<Vector2> _points = new List<Vector2>();
			
			// Three wall spots: the base point and 0.5 units to each side along a direction 90
			// degrees from the ball-to-wall line.
			Vector2 orthoDir = (ball.position2d - _offset).normalized.RotateDirection(90f);

			_points.Add(_offset);
			_points.Add(_offset + orthoDir * 0.50f);
			_points.Add(_offset - orthoDir * 0.50f);

			// Indexes into _points below, so the wall uses at most the three spots built above.
			defencePlayers = GkController.current.team.SelectRandomPlayers(3, null);

			for (int i = 0; i < defencePlayers.Count; i++)
			{
				PlayerController player = defencePlayers[i];
				player.isWallPlayer = true;
				player.ResetState(_points[i] + _orthogonal * 0.5f);
				
				// Each wall player starts its wall animation after its own random delay in steps
				// of 0.25 seconds, so the players do not move in sync.
				JQ.Trigger((Geom.Randomize(1, 6) * 0.25f), delegate(BitControl a)
			    {
					player.WallAnim();


				});
			}
		}
		else if (mode == GameMode.dribbling)
		{
			defenceDirection = goal.direction;
			// Dribbling has one defender, placed at the defensiveArea marker. RivalShooting and
			// ShowPointers read it as defencePlayers[0].
			defencePlayers = GkController.current.team.SelectRandomPlayers(1, null);
			PlayerController player = defencePlayers[0];
			player.isDefencePlayer = true;
			player.ResetState(defensiveArea.position.V2());
		}
	}
	

	void PrepareCameraPosition()
	{
		if (mode == GameMode.penalty)
		{
			// A human penalty taker gets a narrow view at camera point 1 aimed at the goal. The
			// computer's turn gets point 4 aimed between goal and penalty spot.
			if (shooter == Shooter.human)
			{
				cam.SetFOV(20f);
				cam.SetPoint(1);
				cam.MoveNextPoint();
				cam.SetLookTarget(goal.center);
			}
			else if (shooter == Shooter.pc)
			{
				cam.SetFOV(26f);
				cam.SetPoint(4);
				cam.MoveNextPoint();
				cam.SetLookTarget((goal.center + goal.penaltyPoint) / 2);
			}
		}
		else if (mode == GameMode.freeKick)
		{
			Vector2 look = (ball.position2d + goal.center) / 2;
			// Negative distances place the path behind the ball, moving from 10 to 7 units back at
			// height 2.
			Vector2 startPoint = Geom.MovePoint(ball.position2d, goal.center, -10f);
			Vector2 endPoint = Geom.MovePoint(ball.position2d, goal.center, -7f);

			cam.SetFOV(25f);
			cam.SetLookTarget(look.V3(0.25f));
			cam.StartMoving(startPoint.V3(2f), endPoint.V3(2f), 6f);
		}
		else if (mode == GameMode.dribbling)
		{
			cam.SetFOV(25f);
			cam.height = 1.75f;
			// The camera starts 8 units from the ball along goal.direction and then keeps trailing
			// the ball.
			cam.position2d = ball.position2d + goal.direction * 8f;
			cam.transform.eulerAngles = new Vector3(10, 90, 0);
			cam.SetLookTarget(Vector3.zero);
			cam.StartTraceMoving(ball.transform, 6f, goal.direction, 7.5f);
		}
	}


	void DoShowControls()
	{
		menu.ShowControls(true);
	}


	bool CheckExtraTime()
	{
        // Extra time is allowed only in a tournament knockout match tied after regular time.
        // Before the final, leagues with the codes CL or EL get none.
        if (matchMode != MatchMode.tournament) return false;
        if (match.phase <= Phase.groups) return false;
		if (homeTeam.score != awayTeam.score) return false;
		if (match.phase != Phase.final)
		{
			if(League.IsOrg("CL") || League.IsOrg("EL"))
			{
				return false;
			}
		}

		return true;
	}


	void DoGameEnd()
	{
        Debug.Log("Mac Sonu");

        // Setting isGameEnd makes Update return at once from now on.
        isGameEnd = true;
		menu.Close();
        Menu_Paused.current.Close();
        Menu_MacSonu.current.Show();

        StadiumController.current.PlayEndSound();
        // Confetti appears only when the player's team wins.
        if (myTeam.score > rivalTeam.score) { StadiumController.current.StartConfetti(); }

		cam.StartMoving(4, 5, 1f);
		cam.SetLookTarget(goal.center);
		ball.position = Vector3.zero;

        if (App.isMobile)
        {
			// On mobile, the shared current ball, keeper and shooter are cleared and crowd objects
			// are destroyed.
			Ball.SetCurrent(null);
            GkController.SetCurrent(null);
            PlayerController.SetCurrent(null);
            Crowd.DestroyObjects();
        }
    }


    void StartRivalShot() // computer shot
    {
        Vector3 endPoint = Vector3.zero;
        if (mode == GameMode.penalty)
        {
			// Target offsets are drawn in tenths of a unit. On easy the bounds grow, so the
			// computer's aim can stray further from the centre and higher.
			int maxX = 41;
			int maxY = 27;

			if(Settings.current.gameLevel == GameLevel.easy)
			{
				maxX = 48;
				maxY = 35;
			}

			int side = Geom.Randomize(0, 2);
            float x = Geom.Randomize(1, maxX) / 10f;
            float y = Geom.Randomize(1, maxY) / 10f;

            // A result of 0 becomes -1 and any other result is kept. The sign of x then picks the
            // side along the line from goal centre to left post.
            if (side == 0)
            {
                side = -1;
            }

            endPoint = Geom.MovePoint(goal.center.V3(y), goal.left.V3(y), x * side);
        }
        else if (mode == GameMode.freeKick)
        {
            Vector3 point1 = goal.right.V3() + Vector3.up * 3f;
            point1 += (PlayerController.current.vector.left).V3() * 0.25f;

            Vector3 point2 = goal.left.V3() + Vector3.up * 3f;
            point2 += (PlayerController.current.vector.right).V3() * 0.25f;


			float x = Geom.Randomize(1, 16) / 10f;
			float y = Geom.Randomize(1, 8) / 10f;


			if (Settings.current.gameLevel == GameLevel.easy)
			{
				point1 = goal.right.V3() + Vector3.up * 3.5f;
				point1 += (PlayerController.current.vector.left).V3() * 0.5f;

				point2 = goal.left.V3() + Vector3.up * 3.5f;
				point2 += (PlayerController.current.vector.right).V3() * 0.5f;

				x = Geom.Randomize(1, 21) / 10f;
				y = Geom.Randomize(1, 16) / 10f;

			}


			// The computer aims at whichever post-side point is farther from the keeper. It then
			// moves it by x along the shooter's opposite side direction and lowers it by y.
			if (GkController.current.Distance(point1) > GkController.current.Distance(point2))
			{
				endPoint = point1 + (PlayerController.current.vector.right).V3() * x;
			}
			else
			{
				endPoint = point2 + (PlayerController.current.vector.left).V3() * x;
			}

			endPoint += Vector3.down * y;
		}

        BezierInfo info = new BezierInfo();
        // Speed is a random integer near maxShotSpeed. With a cap of 30 it is drawn between 27 and
        // 31.
        int speed = Geom.Randomize((int)maxShotSpeed - 3, (int)maxShotSpeed + 1);
        ShootoutInfo shotInfo = CreateShootoutInfo(info, ball.position, endPoint, speed);
        DoShooting(shotInfo);
    }


    void AreaLoop()
	{
		Vector3 ballPos = ball.position;

		// The height limit of 2.4 keeps shots over the bar from counting even if their ground
		// position is inside the goal area.
		if (ballPos.y < 2.4f && Area.goal.In(ballPos))
		{
			state = ShotState.goal;

			PlaySound(clipGoal);
			// Goals are credited to both the shooter's and the team's score. ResetStates later
			// compares the team scores.
			PlayerController.current.score++;
			PlayerController.current.team.score++;

			PlayerController.current.EnjoyAnim();
			GkController.current.SadnessAnim();

			menu.ShowControls(false);

			if (shooter == Shooter.human)
			{
				menu.ShowGoal();
				menu.AddScore(ScoreType.offensive);
                StadiumController.current.StartConfetti();
            }

			if (mode == GameMode.freeKick || mode == GameMode.dribbling)
			{
				// In the modes with defenders, one randomly chosen defender plays a sad animation
				// after the goal.
				defencePlayers[Geom.Randomize(0, defencePlayers.Count)].SadnessAnim();
			}
		}
		else if (!Area.game.In(ballPos))
		{
			state = ShotState.Out;

			menu.ShowControls(false);
		}
	}
	

	public void ShowPointers()
	{
		// If the player's team is keeping goal, the action pointer marks the keeper in penalties
		// or the first defender otherwise. If the player's team is shooting, the ball pointer is
		// shown.
		if (GkController.current.team == myTeam)
		{
			Vector3 point = Vector3.zero;

			if (mode == GameMode.penalty)
			{
				point = GkController.current.position;
			}
			else
			{
				point = defencePlayers[0].position;
			}
			ShowPointer(Pointer.action, point);
		}
		else if (PlayerController.current.team == myTeam)
		{
			ShowPointer(Pointer.ball);
		}

		if (mode == GameMode.dribbling)
		{
			// The tutorial shows on the human's first two dribbling turns, at shotCount 0 and 1.
			// At 1 the setting is switched off and saved, so later matches skip it.
			if (Settings.current.show_dribblingTutorial && shooter == Shooter.human && PlayerController.current.team.shotCount < 2)
			{
				Vector3 point = Geom.MovePoint(ball.position, new Vector3(ball.position.x, ball.position.y, 0), 2f);
				_dribblingTutorial = LoadTutorial(dribblingTutorial, point);

				if (PlayerController.current.team.shotCount == 1)
				{
					Settings.current.show_dribblingTutorial = false;
					Settings.Save();
				}
			}

			// Resets the zone colour, which may have been turned red by a cancelled turn.
			dribblingArea.GetComponent<Renderer>().material.color = Color.yellow;
		}
	}


	public void CancelShooting()
	{
		state = ShotState.none;
		// An expired timer or a dribble out of the zone still counts as a shot, so extra-time and
		// end checks keep advancing.
		PlayerController.current.shot++;
		PlayerController.current.team.shotCount++;
		ResetInput();
		HideAllPointers();
		DoResetStates();
		menu.StopTimer();
	}


	public void JumpWallPlayers()
	{
		foreach (PlayerController player in defencePlayers)
		{
			// Players already in a jump animation are skipped. The others jump after a random
			// delay of a few tenths of a second.
			if (!player.IsCurrentAnim("jump_1", "jump_2"))
			{
				JQ.Trigger((Geom.Randomize(1, 4) * 0.1f), delegate(BitControl a)
			    {
					player.JumpAnim();

				});
			}
		}
	}


	void DoUpdateScoreBoard()
    {
        menu.UpdateScoreBoard();
    }


    public override void OnTouchStart(BallTouchAction ballAction)
	{
		if (mode == GameMode.dribbling)
		{
			// The first touch enables the zone-exit check in Update. The tutorial is removed after
			// 0.5 seconds.
			_areaCheck = true;

			if (_dribblingTutorial != null)
			{
				GameObject.Destroy(_dribblingTutorial, 0.5f);
				_dribblingTutorial = null;
			}
		}
	}
	

	public override void OnTouchContinue(BallTouchAction ballAction, Vector3 moveDirection)
	{
		if (mode == GameMode.dribbling)
		{
			if (ballAction == BallTouchAction.startShooting)
			{
				ball.Stop();
				cam.Stop();
			}
			else if (ballAction == BallTouchAction.dribbling)
			{
				// Each drag pushes the ball at 2.4 times its current speed, limited to 3 to 5. A
				// ball at speed 1 gets 3, and one at speed 3 gets 7.2, limited to 5.
				float speed = ball.speed * 2.4f;
				speed = Mathf.Clamp(speed, 3f, 5f);

				ball.Shot(moveDirection, speed, true, true);
				
				if (!cam.isMoving)
				{
					cam.StartTraceMoving(ball.transform, 6f, goal.direction, 7.5f);
				}
			}
		}
	}


    public override void OnTouchEnd(BallTouchAction ballAction, ShootoutInfo info)
    {
        // A shooting gesture fires in any mode. Stop and camera handling apply only to dribbling.
        if (ballAction == BallTouchAction.shooting)
        {
            DoShooting(info);
        }
		else if (mode == GameMode.dribbling)
		{
			if (ballAction == BallTouchAction.stop)
			{
				ball.Stop();
			}

			if (!cam.isMoving)
			{
				cam.StartTraceMoving(ball.transform, 6f, goal.direction, 7.5f);
			}
		}
	}


	void DoShooting(ShootoutInfo info)
	{
		// The robot camera clip depends on whether the target is higher than 1 unit.
		if (info.endPoint.y > 1f)
		{
			RobotCam.current.Play("down1", 1.5f);
		}
		else
		{
			RobotCam.current.Play("down2", 1.6f);
		}

		// Leaving the none state stops InputLoop from starting another shot during the run-up.
		state = ShotState.begin;

		HidePointer(Pointer.ball);
		HidePointer(Pointer.action);
		menu.StopTimer();
		GkController.current.Run(info);

		if (mode == GameMode.penalty || mode == GameMode.freeKick)
		{
			if (mode == GameMode.penalty && shooter == Shooter.human)
			{
				cam.MoveNextPoint();
			}
			
			// In set pieces the shooter runs to the ball with the shot info. In dribbling, the
			// ball is struck at once and StartShooting follows immediately.
			PlayerController.current.Run(info);
		}
		else if (mode == GameMode.dribbling)
		{
			cam.Stop();
			cam.StartMoving(Geom.MovePoint(cam.position2d, ball.position2d, 2.5f).V3(3f), 4);
			ball.Shot(info);
			StartShooting();
		}
	}


	void DoUpdateActions()
	{
		// Plays the miss reaction only if AreaLoop has not already recorded a goal by the time
		// this fires.
		if (state != ShotState.goal)
		{
			PlaySound(clipEffectiveShot, false);
			PlayerController.current.SadnessAnim();
		}
	}


	public override void StartShooting()
	{
		// Schedules the miss reaction, a scoreboard refresh, and the next turn after 4 seconds for
		// humans or 3 for the computer.
		Invoke("DoUpdateActions", mode == GameMode.penalty ? 0.6f : 0.8f);
		Invoke("DoUpdateScoreBoard", 2f);
		Invoke("DoResetStates", shooter == Shooter.human ? 4f : 3f);

        state = ShotState.shooting;
		PlayerController.current.shot++;
		PlayerController.current.team.shotCount++;

		if (mode == GameMode.penalty)
		{
			if (shooter == Shooter.pc)
			{
				cam.MoveNextPoint();
			}
		}
		else if (mode == GameMode.freeKick)
		{
			// For free kicks the camera moves 3 units toward the ball at height 3.5. The wall
			// jumps only against a human shooter.
			Vector2 end = Geom.MovePoint(cam.position2d, ball.position2d, 3f);
			cam.StartMoving(end.V3(3.5f), 6f);

			if (shooter == Shooter.human)
			{
				JumpWallPlayers();
			}
		}
	}


	private void StartRivalDribbling()
	{
		_dribblingActive = false;

		// After 2 seconds the computer begins: zone checks turn on, a first waypoint is forced,
		// and the keeper pointer is hidden.
		JQ.Trigger(2f, delegate(BitControl a)
	    {
			_areaCheck = true;
			_dribblingActive = true;
			_dribblingStart = true;
			_lastTarget = ball.position2d;
			_lastDribblingTime = Time.time;
			HidePointer(Pointer.action);
		});
	}
	

	private void RivalDribblingLoop()
	{
		if (!_dribblingActive) return;

		// Shooting is considered only on reaching a waypoint. With under 2 seconds left, or when 2
		// units ahead leaves the zone, either corner may be used. Otherwise the computer shoots
		// only through a clear near-corner lane and keeps dribbling when that lane is blocked.
		if (!_dribblingStart && ball.Distance(_lastTarget) < 0.25f)
		{
			float timerTime = menu.timerTime;

			if (timerTime < 2f || !_dribblingArea.In(ball.position2d + (Vector.attack.forward * 2f)))
			{
                if (RivalShooting(false))
                {
                    return;
                }
            }

            if (RivalShooting(true))
			{
				return;
			}
		}


		if (_dribblingStart || ball.Distance(_lastTarget) < 0.25f)
		{
			// The next waypoint is 2.5 units away, 15 to 70 degrees off the attack direction. If 3
			// units in that direction leaves the zone, the angle is mirrored.
			int dir = Geom.RandomDirection();
			int degree = Geom.Randomize(15, 70);
			Vector2 direction = Vector.attack.forward.RotateDirection(degree * dir);

			if (!_dribblingArea.In(ball.position2d + direction * 3f))
			{
				direction = Vector.attack.forward.RotateDirection(degree * dir * -1);
			}

			_dribblingStart = false;
			_lastTarget = ball.position2d + direction * 2.5f;
		}
		else if (_lastDribblingTime + 0.3f < Time.time)
		{
			// Between waypoints the ball is pushed every 0.3 seconds at twice its speed, limited
			// to 3 to 5.
			float speed = ball.speed * 2f;
			Vector3 moveDirection = (_lastTarget - ball.position2d).V3().normalized;
			speed = Mathf.Clamp(speed, 3f, 5f);

			ball.Shot(moveDirection, speed, true, true);
			_lastDribblingTime = Time.time;

		}
	}


    private bool RivalShooting(bool onlyNearCorner)
    {
        Vector3 point = Vector3.zero;
        Vector2 nearPost = Vector2.zero;
        Vector2 farPost = Vector2.zero;

        if (ball.Distance(goal.left) < ball.Distance(goal.right))
        {
            nearPost = goal.left;
            farPost = goal.right;
        }
        else
        {
            nearPost = goal.right;
            farPost = goal.left;
        }

		// The aim point is x tenths from the near post toward the far post. Negative values place
		// it beyond the post. The height y ranges from 0.2 upward, and easy widens both ranges.
		float x = Geom.Randomize(-4, 8) / 10f;
		float y = Geom.Randomize(2, 34) / 10f;

		if (Settings.current.gameLevel == GameLevel.easy)
		{
			x = Geom.Randomize(-6, 10) / 10f;
			y = Geom.Randomize(2, 40) / 10f;

		}




		Vector2 nearPoint = Geom.MovePoint(nearPost, farPost, x);
		Vector2 farPoint = Geom.MovePoint(farPost, nearPost, x);

		// The near corner is used if the defender is outside the Region spanned from the ball to
		// the near point with width 2. Otherwise the far corner is used, but only when allowed.
		if (!new Region(ball.position2d, nearPoint, 2f).Contains(defencePlayers[0].position2d))
		{
			point = nearPoint.V3(y);
		}
		else
		{
			if (!onlyNearCorner)
			{
				point = farPoint.V3(y);
			}
		}

		if (point != Vector3.zero)
        {
            BezierInfo info = new BezierInfo();
            int speed = Geom.Randomize((int)maxShotSpeed - 3, (int)maxShotSpeed + 1);
            ShootoutInfo shotInfo = CreateShootoutInfo(info, ball.position, point, speed);

            DoShooting(shotInfo);
        }

        // Returns false when no shot was taken, so RivalDribblingLoop keeps dribbling.
        return (point != Vector3.zero);
    }
}
