/*
 * Spawns or reuses a character, adds it to the player's character data and places it at a spawn
 * navigation point. It then turns the character toward an orientation point and succeeds on the
 * first update. The spawn position is resolved once in OnAwake, and IsSaveOnStart returns true, so
 * the node saves when it starts rather than when it finishes.
 */
using UnityEngine;
using IxneLix.Common.ClientEvents;
using BehaviorDesigner.Runtime.Tasks;
using TaskLogic;
using static NetManagertoLua;
using IxneLix.Match3;
using IxneLix.Common.Utility;
using IxneLix.Common.Game;
using IxneLix.MetaGame;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("--Aniland--")]
    public class NewCharacter : PersistentAction
    {
        /// <summary>
        /// 小天使Id?
        /// </summary>
        [Tooltip("角色ID")]
        public SharedInt _characterId;

        /// <summary>
        /// 小天使出生虚拟点ID?
        /// </summary>
        [Tooltip("出生点ID")]
        public SharedInt _navPosId;

        /// <summary>
        /// 小天使出生虚拟方向点ID?
        /// </summary>
        [Tooltip("角色朝向虚拟点ID")]
        public SharedInt _orientationNavId;

        private CharacterBase _character;

        /// <summary>
        /// Stays at its default zero vector if the spawn point is missing.
        /// </summary>
        private Vector3 _pos;

        public override bool IsSaveOnStart
        {
            get { return true; }
        }

        public override void OnAwake()
        {
            Transform point = MonoBehaviourSingle<NavigationPointManager>.GetInstance().GetNavPoint(_navPosId.Value);

            if (null != point)
            {
                _pos = point.position;
                _pos.z = 0f;
            }
        }

        public override void OnStartAction()
        {
            // Character data is added before the scene object is fetched or created.
            LogicSingleton<PlayerLogic>.GetInstance().CharacterLogic.AddCharacterData(_characterId.Value);
            _character = AppFacade.Instance.CharacterManager.GetOrNewCharacter(_characterId.Value);

            if(_character != null)
            {
                _character.gameObject.SetActive(true);

                // When IsRendering is true, the current position is left unchanged instead of
                // moving to the spawn point.
                if(!_character.IsRendering)
                {
                    _character.SetPosition(_pos);
                }

                // Stops any movement in progress so the character stands still at its position.
                _character.StopMove();

                Transform point = MonoBehaviourSingle<NavigationPointManager>.GetInstance().GetNavPoint(_orientationNavId.Value);
                // Turning is skipped when the orientation point is missing.
                if( null != point )
                {
                    _character.Turn(point.position, true);
                }
            }
        }

        public override TaskStatus OnUpdateAction()
        {
            return TaskStatus.Success;
        }

        public override void PreExport()
        {

        }
    }
}
