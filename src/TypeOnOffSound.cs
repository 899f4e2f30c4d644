public enum TypeOnOffSound
{
    SoundSingle, SoundTrack
}
