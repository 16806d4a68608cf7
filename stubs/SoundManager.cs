/*
 * Plain stand-in for the third-party sound manager that the scripts call, which can't be had here;
 * the sound files are missing too. Each call prints, through Debug.Log, what it would play or stop.
 */
using UnityEngine;

public class SoundManager
{
    public static void PlaySFX(string clipName)
    {
        Debug.Log("sound: sfx " + clipName);
    }

    /// <summary>Plays the music of a screen.</summary>
    public static void PlayConnection(string connectionName, bool flag = false, int index = 0)
    {
        Debug.Log("sound: music " + connectionName);
    }

    public static void PlayCappedSFX(AudioClip clip, string cappedId, float volume, float pitch, Vector3 position)
    {
        Debug.Log("sound: capped " + cappedId + "/" + clip.name);
    }

    /// <summary>A placeholder clip of the group.</summary>
    public static AudioClip LoadFromGroup(string groupName)
    {
        return new AudioClip(groupName + "_1");
    }

    public static void StopMusic()
    {
        Debug.Log("sound: music stopped");
    }
}
