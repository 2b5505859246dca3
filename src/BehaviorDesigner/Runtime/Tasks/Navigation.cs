/*
 * Places a character at a start navigation point and walks it to an end point. It succeeds when
 * the character stops navigating and fails if the character could not be found or created. Both
 * points are resolved once in OnAwake. A missing point falls back to the character's current
 * position, so a missing end point leaves the character walking in place.
 */
using UnityEngine;
using IxneLix.Common.ClientEvents;
using BehaviorDesigner.Runtime.Tasks;
using static NetManagertoLua;
using TaskLogic;
using IxneLix.MetaGame;
using IxneLix.Match3;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("--Aniland--")]
    public class Navigation : PersistentAction
    {
        /// <summary>
        /// 角色ID?
        /// </summary>
        [Tooltip("角色ID")]
        public SharedInt _characterId;

        /// <summary>
        /// 寻路起始点ID？
        /// </summary>
        [Tooltip("寻路起始点ID")]
        public SharedInt _startNavPosId;

        /// <summary>
        /// 寻路终点ID?
        /// </summary>
        [Tooltip("寻路结束点ID")]
        public SharedInt _endNavPosId;

        public SharedBool _forbidWalkAnim;

        private CharacterBase _character;

        private Transform _startTrans;

        private Transform _endTrans;

        public override bool IsSaveOnFinish
        {
            get { return true; }
        }

        public override void OnAwake()
        {
            // Resolved in OnAwake, so these are the ids' values at that time, not at each start.
            _startTrans = MonoBehaviourSingle<NavigationPointManager>.GetInstance().GetNavPoint(_startNavPosId.Value);
            _endTrans = MonoBehaviourSingle<NavigationPointManager>.GetInstance().GetNavPoint(_endNavPosId.Value);
           
        }

        public override void OnStartAction()
        {
            _character = AppFacade.Instance.CharacterManager.GetOrNewCharacter(_characterId.Value);

            if(_character != null)
            {
                // Both positions are flattened to z = 0 before use.
                Vector3 startPos = _startTrans == null ? _character.transform.position : _startTrans.position;
                startPos.z = 0f;
                Vector3 endPos = _endTrans == null ? _character.transform.position : _endTrans.position;
                endPos.z = 0f;

                // Snaps the character to the start position first, so the walk begins there even
                // if the character stood elsewhere.
                _character.transform.position = startPos;
                // The animation argument is true unless _forbidWalkAnim is set.
                _character.Move(startPos, endPos,!_forbidWalkAnim.Value);
            }
        }

        public override TaskStatus OnUpdateAction()
        {
            // Fails when GetOrNewCharacter returned null in OnStartAction.
            if(_character == null)
                return TaskStatus.Failure;
            // Success as soon as the character reports it is not navigating.
            if(_character.IsNavgation == false)
                return TaskStatus.Success;
            return TaskStatus.Running;
        }

        public override void OnEnd()
        {

        }

        public override void PreImport()
        {
            
        }

        public override void PreExport()
        {

        }
        
    }
}
