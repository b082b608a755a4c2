/// <summary>
/// Whether the player was asked for a review; stored as an int in PlayerPrefs.
/// </summary>
public enum ReviewState
{
    Off,
    On
}
