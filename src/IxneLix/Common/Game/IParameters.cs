namespace IxneLix.Common.Game
{
    /// <summary>Marks a parameter block handed along with a game event.</summary>
    public interface IParameters
    {
    }
}
