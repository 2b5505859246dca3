/// <summary>
/// Contract for a handler that acts on one dispatched IMessage.
/// </summary>
public interface ICommand
{
    void Execute(IMessage message);
}
