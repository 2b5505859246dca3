/*
 * One allowed transition, from FromState to ToState, in a state machine.
 */
namespace IxneLix.Common.Game
{
    public class StateRelation<T> where T : struct
    {
        public T FromState;

        public T ToState;
    }
}
