//  Temporarily suspended as both game changer, and too impractical to use for right now.  Basic works fine for now.
public interface IStrikeable
{
    /// <summary>
    /// Not used in the shown code.
    /// </summary>
    bool CompareHostile();
}
