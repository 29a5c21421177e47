/*
 * Shared base for scene objects: it caches common components and maps the transform onto a ground
 * plane, with x and z as a 2D position and y as height. Subclasses call Initialize from Awake
 * before they use the cached components.
 */
using UnityEngine;

public class BaseObject : MonoBehaviour
{
    public int id;
    public bool isActive;
    public bool isDestroy;

    public AudioSource mAudio;
    public Animator mAnimator;
    public Animation mAnimation;
    public Rigidbody mRigidbody;
    public Collider mCollider;
    public Renderer mRenderer;
    public SpriteRenderer mSprite;

    /// <summary>
    /// Resets the active and destroyed flags. Only references left null in the inspector are
    /// filled, and only from this GameObject's own components.
    /// </summary>
    public virtual void Initialize()
    {
        isActive = true;
        isDestroy = false;
        if (mAudio == null) mAudio = GetComponent<AudioSource>();
        if (mAnimator == null) mAnimator = GetComponent<Animator>();
        if (mAnimation == null) mAnimation = GetComponent<Animation>();
        if (mRigidbody == null) mRigidbody = GetComponent<Rigidbody>();
        if (mCollider == null) mCollider = GetComponent<Collider>();
        if (mRenderer == null) mRenderer = GetComponent<Renderer>();
        if (mSprite == null) mSprite = GetComponent<SpriteRenderer>();
    }

    public Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    /// <summary>
    /// Maps world x and z to 2D x and y. The setter keeps the current height.
    /// </summary>
    public Vector2 position2d
    {
        get
        {
            Vector2 v2 = new Vector2();
            v2.x = transform.position.x;
            v2.y = transform.position.z;
            return v2;
        }
        set
        {
            Vector3 v3 = new Vector3();
            v3.x = value.x;
            v3.z = value.y;
            v3.y = transform.position.y;
            transform.position = v3;
        }
    }

    public float height
    {
        get { return transform.position.y; }
        set
        {
            Vector3 pos = transform.position;
            pos.y = value;
            transform.position = pos;
        }
    }

    public Vector3 lookDirection
    {
        get { return transform.forward; }
        set { transform.forward = value; }
    }

    public Vector2 lookDirection2d
    {
        get
        {
            Vector2 v2 = new Vector2();
            Vector3 v3 = transform.forward;
            v2.x = v3.x;
            v2.y = v3.z;
            return v2;
        }
        // Only x and z of forward are replaced, so the current vertical tilt is kept.
        set
        {
            Vector3 v3 = transform.forward;
            v3.x = value.x;
            v3.z = value.y;
            transform.forward = v3;
        }
    }

    public void LookAt(Vector3 lookPoint)
    {
        transform.LookAt(lookPoint);
    }

    /// <summary>
    /// Looks at the point at its own height, so the object turns only horizontally.
    /// </summary>
    public void LookAt(Vector2 lookPoint)
    {
        transform.LookAt(new Vector3(lookPoint.x, transform.position.y, lookPoint.y));
    }

    public void LookAt(Vector2 lookPoint, float y)
    {
        transform.LookAt(new Vector3(lookPoint.x, y, lookPoint.y));
    }

    public float Distance(Vector3 v)
    {
        return Vector3.Distance(position, v);
    }

    /// <summary>
    /// Measures ground distance only, ignoring height.
    /// </summary>
    public float Distance(Vector2 v)
    {
        return Vector2.Distance(position2d, v);
    }
}
