/*
 * An animated camera rig: Play and PlayQueued drive its Animation with a per-clip speed. Update
 * eases the eye toward the last eyeTarget position seen inside Area.cam.
 */
using UnityEngine;

public class RobotCam : BaseObject
{
    public static RobotCam current;
    public Transform eye,eyeTarget;
    public string lastAnim;

    Vector3 _lastBallPos;

    void Awake()
    {
        Initialize();
        current = this;
    }

    public void ResetState(string anim)
    {
        Play(anim,1);
        eye.LookAt(Geom.V3(Goal.current.penaltyPoint,0));
    }

    public void Play(string anim,float speed=1)
    {
        lastAnim = anim;
        mAnimation.Play(anim);
        mAnimation[anim].speed = speed;
    }

    public void PlayQueued(string anim,float speed=1)
    {
        mAnimation.PlayQueued(anim);
        mAnimation[anim].speed = speed;
    }

    public bool IsPlaying()
    {
        return mAnimation.isPlaying;
    }

    public bool IsPlaying(string anim)
    {
        return mAnimation.IsPlaying(anim);
    }

    void Update()
    {
        if (eyeTarget!=null && Area.cam.In(eyeTarget.position)) {
            _lastBallPos = eyeTarget.position;
            // The looked-at height is held between 1 and 3.
            Geom.ApplyLimit(ref _lastBallPos.y,1,3);
        }
        // A lerp factor of deltaTime*3 closes part of the remaining angle each frame, so the eye
        // trails the target smoothly.
        eye.rotation = Quaternion.Lerp(eye.rotation,Quaternion.LookRotation((_lastBallPos-eye.position).normalized),Time.deltaTime*3);
    }
}
