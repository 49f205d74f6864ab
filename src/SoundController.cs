/*
 * Plays the game's music and sound effects, loading each clip from Resources on first use and
 * caching it by enum value. Start creates the main gun and base-hit sources, then calls Refresh.
 * Refresh reads the BGM and SFX toggles from UserSetting and sets up the main gun sound for the
 * saved gun level. Music goes through one source and is replaced on each PlayBGM. Effects draw on
 * a growing pool of sources, so several can overlap, while the main gun and base hits each keep a
 * source of their own.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundController : GALSAROSingletonMonoBehaviour<SoundController>
{
    /// <summary>
    /// Music keys; PlayBGM maps each to a clip under Sounds/BGM, with Win, Lose and Menu loading
    /// files of other names (Win1, Lose2, Home).
    /// </summary>
    public enum BGMTrack
    {
        Loading,
        Menu,
        IAP,
        Battle1,
        Battle2,
        Battle3,
        Battle4,
        Battle5,
        Battle6,
        Win,
        Lose,
    }

    /// <summary>
    /// Effect keys for PlaySFX. AirCraft2Shot, AirCraft3Shot, None and ExplodeQuick have no case in
    /// its switch, so PlaySFX returns without sound for them.
    /// </summary>
    public enum SFXTrack
    {
        BarrelExplode,
        CannonShot,
        CannonExplode,
        SingleShot,
        MissileShot,
        MissileExplode,
        VehicalExplode,
        Death1,
        Death2,
        Death3,
        Death4,
        MetalHit,
        WoodHit,
        SuicideTruck,
        AirCraft1Shot,
        AirCraft2Shot,
        AirCraft3Shot,
        None,
        LockTarget,
        ScanActive,
        ScanDeactive,
        OutOfAmmo,
        AirCraftLandExplode,
        BaseRestore,
        Star1,
        Star2,
        Star3,
        ButtonClick,
        UpgradeItem,
        UpgradeBase,
        Selection,
        Warning,

        ExplodeLong,
        ExplodeQuick,
    }

    /// <summary>
    /// Kept apart from SFXTrack because base hits play through PlayBaseImpactSFX on their own
    /// source, one at a time, with their own cache.
    /// </summary>
    public enum SFXBaseImpact
    {
        BaseImpact1,
        BaseImpact2,
        MetalImpact
    }

    /// <summary>
    /// Set by Refresh from UserSetting and checked only when a sound is about to start, so turning
    /// one off doesn't stop a sound that is already playing.
    /// </summary>
    public bool isSFX;
    public bool isBGM;
    public AudioSource bgmAudioSource;
    public AudioSource sfxAudioSource;
    /// <summary>
    /// Both of these sources are replaced in Start by new components added to this object, so any
    /// source assigned in the Inspector is not used.
    /// </summary>
    public AudioSource mainGunAudioSource;
    public AudioSource baseGetHitAudioSource;
    private UserData userData;

    /// <summary>
    /// Folders the clip names are appended to, e.g. SFXPath + "Target" loads Sounds/SFX/Target.
    /// </summary>
    private readonly string BGMPath = "Sounds/BGM/";
    private readonly string SFXPath = "Sounds/SFX/";

    /// <summary>
    /// Pool of effect sources. Its first entry is the Inspector's sfxAudioSource; PlaySFX adds a
    /// source whenever all are busy and never removes one.
    /// </summary>
    private readonly List<AudioSource> listAudioSource = new List<AudioSource>();

    /// <summary>
    /// Clip caches filled on first request, so each file is loaded once per enum value and later
    /// calls reuse the stored clip.
    /// </summary>
    private Dictionary<BGMTrack, AudioClip> BGMListTracks = new Dictionary<BGMTrack, AudioClip>();
    private Dictionary<SFXTrack, AudioClip> SFXListTracks = new Dictionary<SFXTrack, AudioClip>();
    private Dictionary<SFXBaseImpact, AudioClip> SFXBaseImpactTracks = new Dictionary<SFXBaseImpact, AudioClip>();


    private void Start()
    {
        listAudioSource.Add(sfxAudioSource);
        userData = UserData.ReadData();
        // The main gun source has to exist before Refresh, which configures it through
        // ConfigSFXMainGun.
        mainGunAudioSource = gameObject.AddComponent<AudioSource>();
        baseGetHitAudioSource = gameObject.AddComponent<AudioSource>();

        Refresh();
    }

    /// <summary>
    /// Rereads user data and settings so the looping main gun clip and the isBGM and isSFX flags
    /// match what is saved; call it again after any of those change.
    /// </summary>
    public void Refresh()
    {
        userData = UserData.ReadData();
        ConfigSFXMainGun(userData.MainGunLevel);
        isBGM = UserSetting.ReadData().isBGM;
        isSFX = UserSetting.ReadData().isSFX;
    }

    /// <summary>
    /// Caches the clip for the track on first use, then switches bgmAudioSource to it, cutting off
    /// whatever was playing.
    /// </summary>
    public void PlayBGM(BGMTrack track, bool isLooping = true, float vol = 1)
    {
        if (isBGM == false)
            return;
        // Only the tracks listed below are loaded; Loading and IAP have no clip and play nothing.
        if (BGMListTracks.ContainsKey(track) == false)
        {
            switch (track)
            {
                case BGMTrack.Battle1:
                    BGMListTracks.Add(track, Resources.Load(BGMPath + "Battle1") as AudioClip);
                    break;
                case BGMTrack.Battle2:
                    BGMListTracks.Add(track, Resources.Load(BGMPath + "Battle2") as AudioClip);
                    break;
                case BGMTrack.Battle3:
                    BGMListTracks.Add(track, Resources.Load(BGMPath + "Battle3") as AudioClip);
                    break;
                case BGMTrack.Battle4:
                    BGMListTracks.Add(track, Resources.Load(BGMPath + "Battle4") as AudioClip);
                    break;
                case BGMTrack.Battle5:
                    BGMListTracks.Add(track, Resources.Load(BGMPath + "Battle5") as AudioClip);
                    break;
                case BGMTrack.Battle6:
                    BGMListTracks.Add(track, Resources.Load(BGMPath + "Battle6") as AudioClip);
                    break;
                case BGMTrack.Lose:
                    BGMListTracks.Add(track, Resources.Load(BGMPath + "Lose2") as AudioClip);
                    break;
                case BGMTrack.Win:
                    BGMListTracks.Add(track, Resources.Load(BGMPath + "Win1") as AudioClip);
                    break;
                case BGMTrack.Menu:
                    BGMListTracks.Add(track, Resources.Load(BGMPath + "Home") as AudioClip);
                    break;
                default:
                    return;
            }
        }

        // Volume and looping are applied on every call, so a track replayed with default arguments
        // returns to full volume and looping.
        bgmAudioSource.volume = vol;
        bgmAudioSource.loop = isLooping;
        bgmAudioSource.clip = BGMListTracks[track];
        bgmAudioSource.Play();
    }

    public void StopBGM()
    {
        bgmAudioSource.Stop();
    }

    /// <summary>
    /// Loads and caches the clip on first use, then plays it as a one-shot on the first idle pool
    /// source, setting that source's volume to vol.
    /// </summary>
    public void PlaySFX(SFXTrack track, float vol = 1)
    {
        if (isSFX == false)
            return;
        if (SFXListTracks.ContainsKey(track) == false)
        {
            switch (track)
            {
                case SFXTrack.BarrelExplode:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Fire_Explosion") as AudioClip);
                    break;
                case SFXTrack.CannonExplode:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Explo_Mortar") as AudioClip);
                    break;
                case SFXTrack.CannonShot:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "shot_bazooka") as AudioClip);
                    break;
                case SFXTrack.MissileExplode:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "QuickExplosion") as AudioClip);
                    break;
                case SFXTrack.MissileShot:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "RocketLauncher") as AudioClip);
                    break;
                case SFXTrack.VehicalExplode:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Shrapnel_Explosion") as AudioClip);
                    break;
                case SFXTrack.SingleShot:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "MainGunS2") as AudioClip);
                    break;
                case SFXTrack.Death1:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Death1") as AudioClip);
                    break;
                case SFXTrack.Death2:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Death2") as AudioClip);
                    break;
                case SFXTrack.Death3:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Death3") as AudioClip);
                    break;
                case SFXTrack.Death4:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Death4") as AudioClip);
                    break;
                case SFXTrack.MetalHit:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Metal_Impact") as AudioClip);
                    break;
                case SFXTrack.SuicideTruck:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "SuicideTruck") as AudioClip);
                    break;
                case SFXTrack.WoodHit:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "WoodImpact") as AudioClip);
                    break;
                case SFXTrack.AirCraft1Shot:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "AirCraft1Shot") as AudioClip);
                    break;
                case SFXTrack.LockTarget:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Target") as AudioClip);
                    break;
                case SFXTrack.ScanActive:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Scan_active") as AudioClip);
                    break;
                case SFXTrack.ScanDeactive:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Scan_deactive") as AudioClip);
                    break;
                case SFXTrack.OutOfAmmo:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "OutOfAmmo") as AudioClip);
                    break;
                case SFXTrack.AirCraftLandExplode:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Shrapnel_Explosion2") as AudioClip);
                    break;
                case SFXTrack.BaseRestore:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "BaseRestored") as AudioClip);
                    break;
                case SFXTrack.Star1:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "star1") as AudioClip);
                    break;
                case SFXTrack.Star2:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "star2") as AudioClip);
                    break;
                case SFXTrack.Star3:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "star3") as AudioClip);
                    break;
                case SFXTrack.ButtonClick:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Menu_Click") as AudioClip);
                    break;
                case SFXTrack.Selection:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Selection") as AudioClip);
                    break;
                case SFXTrack.UpgradeItem:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "BoughtBundlePack") as AudioClip);
                    break;
                case SFXTrack.UpgradeBase:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Hologram_Activate") as AudioClip);
                    break;
                case SFXTrack.Warning:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Dialogue") as AudioClip);
                    break;
                case SFXTrack.ExplodeLong:
                    SFXListTracks.Add(track, Resources.Load(SFXPath + "Explo_long") as AudioClip);
                    break;
                default:
                    return;
            }
        }

        if (listAudioSource.Count > 0)
        {
            // Sources are tried in list order, so sfxAudioSource is chosen whenever it is idle and
            // added sources only take effects that overlap.
            for (var i = 0; i < listAudioSource.Count; i++)
            {
                if (listAudioSource[i].isPlaying == false)
                {
                    listAudioSource[i].volume = vol;
                    listAudioSource[i].PlayOneShot(SFXListTracks[track]);
                    return;
                }
            }
        }

        // Every source is busy: a new one is added to this object and to the pool, where it stays
        // for later calls.
        var newAudioSource = gameObject.AddComponent<AudioSource>();
        listAudioSource.Add(newAudioSource);
        newAudioSource.PlayOneShot(SFXListTracks[track]);
    }

    /// <summary>
    /// Picks the main gun sound by level. Level 2 or lower turns looping off and keeps the current
    /// clip; 3 and 4 loop MultiShot1; 5 and up loop MultiShot2. For example, lv 4 gives MultiShot1
    /// on loop.
    /// </summary>
    public void ConfigSFXMainGun(int lv)
    {
        Debug.Log("sound lv " + lv);
        if (lv <= 2)
        {
            mainGunAudioSource.loop = false;
        }
        else if (lv <= 4)
        {
            mainGunAudioSource.loop = true;
            mainGunAudioSource.clip = Resources.Load(SFXPath + "MultiShot1") as AudioClip;
        }
        else
        {
            mainGunAudioSource.loop = true;
            mainGunAudioSource.clip = Resources.Load(SFXPath + "MultiShot2") as AudioClip;
        }
    }

    /// <summary>
    /// At level 2 or lower each call fires one SingleShot clip as a one-shot. Above that it starts
    /// the looping clip set by ConfigSFXMainGun, which runs until StopMainGunSFX. Both methods use
    /// the same threshold of 2, so they agree only when given the same level.
    /// </summary>
    public void PlayMainGunSFX(int gunLV = 1)
    {
        if (isSFX == false)
            return;
        Debug.Log(gunLV);
        // This clip is read from the SFX cache, and loaded into it if PlaySFX hasn't yet.
        if (gunLV <= 2)
        {
            if (SFXListTracks.ContainsKey(SFXTrack.SingleShot) == false)
                SFXListTracks.Add(SFXTrack.SingleShot, Resources.Load(SFXPath + "MainGunS2") as AudioClip);
            mainGunAudioSource.PlayOneShot(SFXListTracks[SFXTrack.SingleShot]);
        }
        else
        {
            mainGunAudioSource.Play();
        }
    }

    public void PlayBaseImpactSFX(SFXBaseImpact track)
    {
        if (isSFX == false)
            return;
        // A hit that arrives while another is still sounding is dropped rather than restarting the
        // source, so rapid hits give one sound at a time.
        if (baseGetHitAudioSource.isPlaying)
            return;
        if (SFXBaseImpactTracks.ContainsKey(track) == false)
        {
            switch (track)
            {
                case SFXBaseImpact.BaseImpact1:
                    SFXBaseImpactTracks.Add(track, Resources.Load(SFXPath + "BaseImpact1") as AudioClip);
                    break;
                case SFXBaseImpact.BaseImpact2:
                    SFXBaseImpactTracks.Add(track, Resources.Load(SFXPath + "BaseImpact2") as AudioClip);
                    break;
                case SFXBaseImpact.MetalImpact:
                    // Loads the same file as SFXTrack.MetalHit, but into this separate cache.
                    SFXBaseImpactTracks.Add(track, Resources.Load(SFXPath + "Metal_Impact") as AudioClip);
                    break;
                default:
                    return;
            }
        }

        baseGetHitAudioSource.clip = SFXBaseImpactTracks[track];
        baseGetHitAudioSource.Play();
    }

    public void StopMainGunSFX()
    {
        mainGunAudioSource.Stop();
    }

    /// <summary>
    /// Stops only sfxAudioSource; sources added to the pool by PlaySFX keep playing.
    /// </summary>
    public void StopSFX()
    {
        sfxAudioSource.Stop();
    }

    public void SetBGMVolume(float v)
    {
        bgmAudioSource.volume = v;
    }

    /// <summary>
    /// Sets only sfxAudioSource, and PlaySFX overwrites that source's volume with its own vol
    /// whenever it reuses it.
    /// </summary>
    public void SetSFXVolume(float v)
    {
        sfxAudioSource.volume = v;
    }
}
