/*
 * Gives each background-music and effect name a resource factory under Sounds/BGM/ or Sounds/SFX/
 * that makes a silent clip with that name. Controller builds the SoundController object and gives
 * it its two audio sources.
 */
using UnityEngine;

/// <summary>
/// The sounds SoundController loads, as blank one-second clips.
/// </summary>
public static class Sounds
{
    static readonly string[] BGM = { "Battle1", "Battle2", "Battle3", "Battle4", "Battle5", "Battle6", "Home", "Lose2", "Win1" };

    static readonly string[] SFX =
    {
        "AirCraft1Shot", "BaseImpact1", "BaseImpact2", "BaseRestored", "BoughtBundlePack", "Death1", "Death2", "Death3",
        "Death4", "Dialogue", "Explo_Mortar", "Explo_long", "Fire_Explosion", "Hologram_Activate", "MainGunS2", "Menu_Click",
        "Metal_Impact", "MultiShot1", "MultiShot2", "OutOfAmmo", "QuickExplosion", "RocketLauncher", "Scan_active",
        "Scan_deactive", "Selection", "Shrapnel_Explosion", "Shrapnel_Explosion2", "SuicideTruck", "Target", "WoodImpact",
        "shot_bazooka", "star1", "star2", "star3"
    };

    public static void Register()
    {
        foreach (var name in BGM) Add("Sounds/BGM/" + name, name);
        foreach (var name in SFX) Add("Sounds/SFX/" + name, name);
    }

    static void Add(string path, string name)
    {
        // AudioClip.Create is given 44100 samples, one channel and 44100 Hz, so each clip is 44100
        // / 44100 = 1 second of mono sound, and with no SetData its samples stay zero. The clip
        // takes the bare name, not the path.
        UnityPlayer.AddResource(path, () => AudioClip.Create(name, 44100, 1, 44100, false));
    }

    /// <summary>The scene's SoundController with its music and effect sources.</summary>
    public static SoundController Controller()
    {
        var go = new GameObject("SoundController");
        var sc = go.AddComponent<SoundController>();
        sc.bgmAudioSource = go.AddComponent<AudioSource>();
        sc.sfxAudioSource = go.AddComponent<AudioSource>();
        return sc;
    }
}
