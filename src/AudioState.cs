/// <summary>
/// Whether the music or the sound effects are on; stored as an int in PlayerPrefs.
/// </summary>
public enum AudioState
{
    turnOn,
    turnOff
}
