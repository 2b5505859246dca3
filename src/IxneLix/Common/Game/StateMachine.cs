/*
 * A state machine over the states named by T. Each state type has one state object for the whole level, made on
 * first use. EnterNextState follows the first relation out of the current state, in array order, whose target
 * accepts entry (an enter-once state only until it has been entered); the old state exits and the new one enters
 * inside that call. The initial state enters on the first Update; Update then runs the current state unless paused.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public abstract class StateMachine<T> where T : struct
    {
        protected ChessBoard _chessBoard;
        private readonly StateRelation<T>[] _relations;
        private readonly Dictionary<T, IState<T>> _states = new Dictionary<T, IState<T>>();
        private IState<T> _current;
        private bool _started;

        protected StateMachine(ChessBoard chessBoard, StateRelation<T>[] relations, T initial)
        {
            _chessBoard = chessBoard;
            _relations = relations;
            _current = GetState(initial);
        }

        public bool Paused { get; set; }

        protected abstract IState<T> NewState(T type);

        private IState<T> GetState(T type)
        {
            IState<T> state;
            if (!_states.TryGetValue(type, out state))
            {
                state = NewState(type);
                _states.Add(type, state);
            }
            return state;
        }

        public T GetCurrentStateType()
        {
            return _current.StateType;
        }

        public void EnterNextState()
        {
            T from = _current.StateType;
            for (int i = 0; i < _relations.Length; i++)
            {
                if (!EqualityComparer<T>.Default.Equals(_relations[i].FromState, from))
                {
                    continue;
                }
                IState<T> next = GetState(_relations[i].ToState);
                ICheckEnterOnceState once = next as ICheckEnterOnceState;
                if (once != null && once.Entered)
                {
                    continue;
                }
                if (next.CanEnter())
                {
                    Switch(next);
                    return;
                }
            }
        }

        public void Enter(T type)
        {
            Switch(GetState(type));
        }

        private void Switch(IState<T> next)
        {
            _started = true;
            _current.Exit();
            _current = next;
            ICheckEnterOnceState once = next as ICheckEnterOnceState;
            if (once != null)
            {
                once.Entered = true;
            }
            next.Enter();
        }

        public void Update()
        {
            if (Paused)
            {
                return;
            }
            if (!_started)
            {
                _started = true;
                _current.Enter();
                return;
            }
            _current.Update();
        }
    }
}
