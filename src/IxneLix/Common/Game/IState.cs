/*
 * Defines CanEnter, Enter, Exit and Update, keyed by a value-type StateType.
 */
namespace IxneLix.Common.Game
{
    public interface IState<T> where T:struct
    {
        T StateType { get; }

        bool CanEnter();

        void Enter();

        void Exit();

        void Update();
    }

}
