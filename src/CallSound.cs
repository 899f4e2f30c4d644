using UnityEngine;

[System.Serializable]
public class ClipGame
{
    public AudioClip _btn, _GunBall, _AddEggToMap, _BreakBall, _BreakBomb, _Combo1, _Combo2, _Combo3, _Combo4, _Combo5, _Combo6, _Combo7,
        _Warning, _EndGame, _StarEndGameAdventure, _SoundTrackGamePlay, _DinasaurShouted;
}

public class CallSound : MonoBehaviour
{
    public static CallSound instan;
    public ClipGame getClip;
    [SerializeField] private AudioSource audioSource_Music, audioSource_Sound;

    private void Awake()
    {
        if (instan == null) { instan = this; }
    }
    /// <summary>
    /// A sound track loops on the music source; a single sound plays once on the effects source.
    /// </summary>
    public void PlaySound(AudioClip clip, TypeOnOffSound type)
    {
        if (type == TypeOnOffSound.SoundTrack)
        {
            audioSource_Music.clip = clip;
            audioSource_Music.loop = true;
            audioSource_Music.Play();
        }
        else
        {
            audioSource_Sound.PlayOneShot(clip);
        }
    }
}
