/// <summary>
/// Contract for a receiver that handles each IMessage passed to it.
/// </summary>
public interface IView
{
    void OnMessage(IMessage message);
}
