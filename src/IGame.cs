namespace JKTG
{
    /// <summary>
    /// Marks a mini-game level.
    /// </summary>
    public interface IGame
    {
    }
}
