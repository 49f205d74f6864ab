/*
 * Plays a metal hit sound when this object's trigger touches a Barrel-tagged collider, or a wood
 * hit sound for a Wood-tagged one.
 */
using UnityEngine;

public class ProjectileSound : MonoBehaviour
{
    void Start()
    {
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        var colTag = col.tag;
        // effect
        if (colTag.Equals("Barrel"))
        {
            SoundController.Instance.PlaySFX(SoundController.SFXTrack.MetalHit);
        }
        else if (colTag.Equals("Wood"))
        {
            SoundController.Instance.PlaySFX(SoundController.SFXTrack.WoodHit);
        }
    }
}
