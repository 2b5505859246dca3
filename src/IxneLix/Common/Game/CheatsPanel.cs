/*
 * Debug panel that shows the current editor level's folder, name and id, and handles buttons for
 * returning to the level editor, changing game speed, restarting the scene, replacing the chip at
 * the selected cell and forcing a reshuffle. The level label refreshes when the panel is enabled
 * and whenever a level change succeeds, through the event registered in Awake and removed in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using MatchGame.MatchEditor;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class CheatsPanel : MonoBehaviour
    {
        public Text SpeedText;
        public Text LevelNameText;

        /// <summary>
        /// Time scale steps, where index 6 is normal speed. Example: speed up from index 6 moves to
        /// 2x, and at index 11 (100x) it stays at 100x.
        /// </summary>
        private float[] _speedFactor = new float[] { 0.01f, 0.05f, 0.1f, 0.2f, 0.3f, 0.5f, 1, 2, 3, 10, 30, 100, };
        private int _curSpeedFactorIdx = 6;



        private void Awake()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent(ClientEvent.EventID.CHANGE_LEVEL_SUCCEED, RefushData);
        }


        private void OnDestroy()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent(ClientEvent.EventID.CHANGE_LEVEL_SUCCEED, RefushData, true);
        }

        void RefushData(ClientEvent p_event)
        {
            LevelData data = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
            string showFolder = data.Folder;
            // Only the last folder segment is shown. For example, "Levels/World1/" loses its
            // trailing slash to become "Levels/World1", then keeps "World1"; a folder without a
            // slash is shown whole.
            if (!string.IsNullOrEmpty(showFolder))
            {
                if (showFolder.EndsWith("/"))
                {
                    showFolder = showFolder.Substring(0, showFolder.Length - 1);
                }
                int index = showFolder.LastIndexOf("/");
                if (index > -1 && index < showFolder.Length - 1)
                {
                    showFolder = showFolder.Substring(index + 1);
                }
            }
            LevelNameText.text = string.Format("{0}/{1}-{2}", showFolder, data.level_name, data.LevelId);
        }

        private void OnEnable()
        {
            RefushData(null);
        }


        public void OnClickEditor()
        {
            gameObject.SetActive(false);
            // The time scale is reset to 1 before leaving, so the editor scene does not inherit a
            // cheat speed.
            Time.timeScale = 1.0f;

            // Profile data is cleared before the editor scene is loaded, and the pause and game
            // panels are then shown again.
            SingletonBase<GlobalProfileData>.GetInstance().ClearData();
            SceneManager.LoadScene("LevelEditor_playrix");
                        
            AppFacade.Instance.PanelResManager.ShowPanel("p_pausePanel", 0, null);
            AppFacade.Instance.PanelResManager.ShowPanel("p_gamePanel", 0, null);
        }

        public void OnClickSpeedUp()
        {
            _curSpeedFactorIdx = Mathf.Min(_speedFactor.Length - 1, _curSpeedFactorIdx + 1);
            _curSpeedFactorIdx = _curSpeedFactorIdx % _speedFactor.Length;
            float factor = _speedFactor[_curSpeedFactorIdx];
            Time.timeScale = factor;
            SpeedText.text = string.Format("{0:0.00X}", factor);
        }

        public void OnClickSpeedDown()
        {
            // Speed down stops at index 0 (0.01x); both buttons write the new factor straight to
            // Time.timeScale and the label.
            _curSpeedFactorIdx = Mathf.Max(0, _curSpeedFactorIdx - 1);
            _curSpeedFactorIdx = _curSpeedFactorIdx % _speedFactor.Length;
            float factor = _speedFactor[_curSpeedFactorIdx];
            Time.timeScale = factor;
            SpeedText.text = string.Format("{0:0.00}X", factor);
        }

        public void OnClickAddLevel()
        {
        }

        public void OnClickMinusLevel()
        {
        }

        public void OnClickRestart()
        {

            // Restarting reloads the active scene by name.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Replaces the chip at the first selected board position: a chip in the same group is
        /// destroyed as a Matching destroy, the new chip is spawned, the selection is cleared and
        /// an MR_Replace replay record is written with the cell coordinates and chip id. Returns
        /// early if the id has no config, nothing is selected or the cell lookup fails.
        /// </summary>
        public void OnClickChip(uint chipId)
        {
            var chipCfg = LevelController.GetChipData(chipId);
            if (chipCfg == null)
                return;

            var chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
            if (!chessBoard.SelectedPos1.HasValue)
                return;

            var cell = chessBoard.GetCell(chessBoard.SelectedPos1.Value, true);
            if (cell == null)
                return;

            var chip = cell.GetChip(chipCfg.group_index);
            if (chip != null)
            {
                chip.Destroy(new CellDestroyParam(eCellDestroyType.Matching));
            }
            var chip2 = cell.SpawnChip(chipCfg, 0, eSpawnType.Default);

            chessBoard.ClearSelectedPos(false);

            SingletonDestroyOnLoad<ReplayWriter>.Inst.AddRecord(FrameSchedule.Inst.FrameCount, EMatch3RecordType.MR_Replace, (uint)cell.Pos.X, (uint)cell.Pos.Y, 0, 0, chipCfg.chip_id);
        }

        public void OnClickReshuffle()
        {
            // Does nothing while the game is already reshuffling.
            if (SingletonDestroyOnLoad<FSMManager>.Inst.GameStateMachine.GetCurrentStateType() != GameStateMachine.eStateType.Reshuffle)
            {
                // ForceReshuffle is set only around the Enter call, so the reshuffle state sees it
                // during entry and later reshuffles run without it.
                ReshuffleState.ForceReshuffle = true;
                SingletonDestroyOnLoad<FSMManager>.Inst.GameStateMachine.Enter(GameStateMachine.eStateType.Reshuffle);
                ReshuffleState.ForceReshuffle = false;
            }
        }
    }
}
