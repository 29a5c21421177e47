/*
 * Shows a floating score sprite: Setup picks sprites[point-1], plays the clip once and places it
 * half a unit toward the camera. Update then raises it, turns it to face along the camera's line
 * of sight, and fades it out.
 */
using UnityEngine;

public class PointController : BaseObject
{
    public AudioClip  clip;
    public Sprite[]   sprites;

    bool _start;

    public void Setup(Vector3 startPosition,int point)
    {
        Initialize();
        _start = true;
        mSprite.sprite = sprites[point-1];
        mAudio.clip = clip;
        mAudio.loop = false;
        mAudio.Play();
        transform.position = Geom.MovePoint(startPosition, CameraController.current.position, 0.5f);       
    }

    void Update()
    {
        if (_start) {
            transform.position += Vector3.up*Time.deltaTime*3;
            transform.forward = (transform.position-CameraController.current.position).normalized;
            Color color = mSprite.color;
            // Alpha drops by 0.5 per second, so a fully opaque sprite lasts about two seconds
            // before it is destroyed.
            color.a -= Time.deltaTime*0.5f;
            mSprite.color = color;
            if (color.a<0.01) Destroy(gameObject);
        }
    }
}
