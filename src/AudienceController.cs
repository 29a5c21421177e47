/*
 * Crowd member animation: on low graphic quality it hides the body mesh and stops, otherwise it
 * keeps replaying a randomly chosen anim_N clip.
 */
using UnityEngine;

public class AudienceController : BaseObject
{
    void Awake()
    {
        Initialize();
    }

    void Start()
    {
        if (Settings.current != null && Settings.current.graphicLevel == GraphicLevel.low)
        {
            transform.Find("body").GetComponent<SkinnedMeshRenderer>().enabled = false;
            return;
        }
        PlayRandomAnim();
    }

    void PlayRandomAnim()
    {
        // The clip number comes from Geom.Randomize(1, clip count + 1). The method then
        // reschedules itself with a delay in tenths of a second, so a draw of 35 waits 3.5
        // seconds.
        mAnimation.Play("anim_" + Geom.Randomize(1, mAnimation.GetClipCount() + 1));
        Invoke("PlayRandomAnim", Geom.Randomize(20, 60) * 0.1f);
    }
}
