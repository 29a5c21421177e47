/*
 * Moves the scene camera either toward a fixed point, easing as it nears, or after a followed
 * transform at an offset, re-aiming at the stored look target each physics step. Points come from
 * children named "point (id)" under the scene object "camera points", whose renderers are hidden,
 * so Initialize must run before any id-based call. FixedUpdate picks the mode by whether a follow
 * target is set; Stop clears both.
 */
using UnityEngine;

public class CameraController : BaseObject {
	public static CameraController current;

	public Camera cam;
	
	private GameObject _points;
	private int _currentPointId;
	private Vector3 _lookTarget;

	// Object Movement
	private bool _isMoving;
	private float _speed;
	private float _targetDistance;
	private Vector3 _targetPosition;

	private float _distance;
	private Vector2 _direction;
	private Transform _targetObj;

	public bool isMoving {
		get { return _isMoving; }
	}

	void Awake () {
		current = this;

		cam = GetComponent<Camera>();
		position = Vector3.zero;
		lookDirection = Vector3.up;
	}

	public override void Initialize () {
		current = this;

		_points = GameObject.Find("camera points");
		
		if (_points != null) {
			Renderer[] rs = _points.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in rs)
				r.enabled = false;
		}
	}

	void FixedUpdate () {
		if (_isMoving && _targetObj == null) {
			Loop1();
		}
		else if (_isMoving && _targetObj != null) {
			Loop2();
		}
	}
	
	public void SetPoint(int id){
		_currentPointId = id;
		position = GetPoint (_currentPointId);
	}
	
	public void MoveNextPoint(){
		_currentPointId ++;
		StartMoving(GetPoint(_currentPointId), 4);
	}

	public void SetLookTarget(Vector3 target) {
		_lookTarget = target;
		// Vector3.zero means no look target: the rotation is kept and both movement loops stop
		// re-aiming.
		if(_lookTarget != Vector3.zero)
			LookAt(target);
	}

	public void SetLookTarget(Vector2 target) {
		SetLookTarget (Geom.V3 (target, 0));
	}

	public void SetFOV(float value) {
		GetComponent<Camera>().fieldOfView = value;
	}

	public Vector3 GetPoint(int id){
		return _points.transform.Find ("point ("+id+")").position;
	}

	public Vector3 GetNearPoint(Vector3 target, int id1, int id2) {
		Vector3 p1 = GetPoint(id1);
		Vector3 p2 = GetPoint(id2);

		return Vector3.Distance(target, p1) < Vector3.Distance(target, p2) ? p1 : p2;
	}

	public Vector3 GetFarPoint(Vector3 target, int id1, int id2) {
		Vector3 p1 = GetPoint(id1);
		Vector3 p2 = GetPoint(id2);
		
		return Vector3.Distance(target, p1) > Vector3.Distance(target, p2) ? p1 : p2;
	}

	public void StartMoving(Vector2 stopPosition, float speed) {
		StartMoving (position, Geom.V3 (stopPosition, height), speed);
	}

	public void StartMoving(Vector3 stopPosition, float speed) {
		StartMoving(position, stopPosition, speed);
	}

	public void StartMoving(Vector3 startPosition, Vector3 stopPosition, float speed) {
		position = startPosition;
		_isMoving = true;
		_speed = speed;
		_targetPosition = stopPosition;
		// The starting distance is kept so Loop1 can scale speed by the fraction still left.
		_targetDistance = Distance(stopPosition);
	}

	public void StartMoving(int stopPosition, float speed){
		StartMoving (position, GetPoint (stopPosition), speed);
	}

	public void StartMoving(int startPosition, int stopPosition, float speed){
		StartMoving (GetPoint (startPosition), GetPoint (stopPosition), speed);
	}

	public void Stop() {
		_isMoving = false;
		_targetObj = null;
	}

	void Loop1 () {
		float d = Distance (_targetPosition);
		// Speed shrinks with remaining distance but never below 10 percent: speed 4 over a 10 unit
		// move runs at 4, then 2 with 5 units left, and 0.4 near the end; movement ends within
		// 0.1.
		float s = _speed * d / _targetDistance;
		if (s < _speed * 0.1f)
			s = _speed * 0.1f;
		
		_isMoving = d > 0.1f;
		position = Geom.MovePoint (position, _targetPosition, s * Time.deltaTime);
		
		if(_lookTarget != Vector3.zero)
			LookAt(_lookTarget);
	}

	public void StartTraceMoving(Transform targetObj, float vel, Vector2 direction, float distance) {
		_isMoving = true;
		_targetObj = targetObj;
		_speed = vel;
		_direction = direction;
		_distance = distance;
	}
	
	void Loop2 (){
		Vector2 tp = Geom.V2 (_targetObj.position) + (_direction * _distance);
		float d = Distance (tp);
		// Follow speed is distance to the offset point over 1.5, clamped between 10 percent and
		// full speed, e.g. speed 6 at distance 0.75 gives 3; within 0.2 it holds, and only the
		// horizontal position moves.
		float s = _speed * d / 1.5f;
		s = Mathf.Clamp (s, _speed * 0.1f, _speed);
		
		if (d > 0.2f) {
			position2d = Geom.MovePoint(position2d, tp, s * Time.deltaTime);
		}

		if(_lookTarget != Vector3.zero)
			LookAt(_lookTarget);
	}
}
