/// <summary>
/// Marker of the managers the facade keeps.
/// </summary>
public interface IManager
{
}
