namespace IxneLix.Common.Game
{
    /// <summary>A state that EnterNextState enters at most once per level.</summary>
    public interface IEnterOnceState<T> : IState<T>, ICheckEnterOnceState where T : struct
    {
    }
}
