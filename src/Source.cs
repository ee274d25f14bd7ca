/// <summary>
/// Where a boost applies; each StatTypes value cast to int indexes a facility's statBoosts.
/// </summary>
public static class Source
{
    public enum StatTypes
    {
        Combat
    }
}
