/*
 * Holds the goal's fixed field geometry and its cloth net as the shared instance in current; other
 * code reads its points for aiming, keeper placement and camera set-up, and uses its methods to
 * reskin the net and tie its collisions to the ball.
 */
using UnityEngine;


public class Goal : BaseObject {
    public static Goal current;
    public Cloth netCloth;
    public Renderer netRenderer;
    public Vector2 center;
    public Vector2 left;
    public Vector2 right;
    public Vector2 direction;
    public Vector2 gkPoint;
    public Vector2 penaltyPoint;

    void Awake () {
        current = this;
        // Goal line at x 55 with posts 3.75 either side (7.5 wide); direction points back into the
        // field, so gkPoint is (54.4, 0) and penaltyPoint 11 in front of the line.
        center = new Vector2 ( 55f , 0f );
        left = new Vector2 ( 55f , -3.75f );
        right = new Vector2 ( 55f , 3.75f );
        direction = new Vector2 ( -1f , 0f );
        gkPoint = center + direction * 0.6f;
        penaltyPoint = new Vector2 ( 44f , 0f );
    }

    public void ResetCloth () {
        // Turning the Cloth component off and on again is how the net is reset.
        netCloth.GetComponent<Cloth> ().enabled = false;
        netCloth.GetComponent<Cloth> ().enabled = true;
    }

    public void SetTexture ( int skinId ) {
        // Needs a renderer with at least two materials; both textures are loaded by skin id.
        netRenderer.materials[ 0 ].mainTexture = DataFile.LoadResTexture ( "textures/net_1_" + skinId );
        netRenderer.materials[ 1 ].mainTexture = DataFile.LoadResTexture ( "textures/net_2_" + skinId );
    }

    public void SetCollisionMode ( bool continuous ) {
        // The Cloth field is a float weight, so the flag is turned into 1 or 0.
        netCloth.useContinuousCollision = continuous ? 1 : 0;
    }

    public void DefineBall ( Ball ball ) {
        // Replaces every cloth collider with one built from the ball skin's SphereCollider; it has
        // to be called again for each new ball.
        netCloth.sphereColliders = new ClothSphereColliderPair[] { new ClothSphereColliderPair ( ball.skin.GetComponent<SphereCollider> () ) };
    }

}
