/*
 * Shows an idle hint by animating a possible move once the board has been stable for a while. A
 * per-frame Tick drives a small state machine: the level's wait-state event starts a countdown,
 * after which a hint is fetched. The chip to move then bounces toward its target while the other
 * involved pieces wobble, for a set duration, followed by a pause and another round. Any swap,
 * leaving the wait state or disabling the hint returns to InActive, which kills the tweens and
 * snaps the chips back. Initialize must run first to hook these events and the tick.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game.Display
{
	public class SwapTipsController : SingletonDestroyOnLoad<SwapTipsController> 
	{
	    /// <summary>
	    /// Chips that slide toward _chipToPos during a hint; _swapChips holds the chips that
	    /// rotate.
	    /// </summary>
	    List<DisplayChip>  _chips = new List<DisplayChip>();
		List<DisplayChip>  _swapChips = new List<DisplayChip>();
		Vector3            _chipToPos = new Vector3();
		SwapTips.Result    _result;
		
		eState    _state;
		float     _waitTime;
		float     _processingTime;       
		float     _intervalTime;
		bool      _paused;
	    
	    public void Enable(bool enable)
		{
			// Disabling stops any hint at once. Enabling only clears the pause flag and does not
			// change the state.
			_paused = !enable;
	        if (_paused)
	        {
	            StartStateInActive();
	        }
	    }

		public void Initialize()
		{
		    SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnWaitStateEnter += OnWaitStateEnter;
		    SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnWaitStateExit += OnWaitStateExit;
		    SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellChipSwap += OnCellChipSwap;
			FrameSchedule.Inst.RegisterDisplayAction(Tick);
			_state = eState.InActive;
		}

	    private void OnWaitStateEnter()
	    {
	        _state = eState.Wait;
			_waitTime = Match3Config.SwapTipWaitTimeAfterStable;
	    }

	    private void OnWaitStateExit()
	    {
	        StartStateInActive();
	    }

	    private void OnCellChipSwap(ICell cell1, ICell cell2, bool isSuccess, int beginFrame, int animFrame, bool isSwapBlocked)
	    {
	        StartStateInActive();
	    }

	    private void StartStateInActive()
		{
	        // Killing the tweens leaves transforms wherever the animation stopped. The loops below
	        // therefore put each moved chip back on its cell's position and reset each wobbling
	        // chip's rotation before the lists are cleared.
	        DOTween.Kill("swapTip");
			_state = eState.InActive;
			
			if(_chips.Count > 0)
			{
				for(int i = 0; i < _chips.Count; i++)
				{
					if(_chips[i] != null && _chips[i].ChipOwner.Cell != null)
					{
						var pos = LevelDisplayController.Inst.GetPos(_chips[i].ChipOwner.Cell);
						_chips[i].transform.position = pos;
					}
				}

				_chips.Clear();
			}

			if(_swapChips.Count>0)
			{
				for (int i = 0; i < _swapChips.Count; i++)
				{
					if (_swapChips[i] != null)
					{
						_swapChips[i].transform.rotation = Quaternion.identity;
					}
				}
				_swapChips.Clear();
			}
		}

		private void TickStateWait()
		{
	        if (_paused)
	        {
	            return;
	        }

			_waitTime -= Time.deltaTime;
			// When no hint is found, the countdown restarts with the full wait time, so the query
			// is retried at that interval rather than every frame.
			if(_waitTime < 0.0f)
			{
				if(!GetSwapTips())
				{
					_state = eState.Wait;
					_waitTime = Match3Config.SwapTipWaitTimeAfterStable;
				}
				else
				{
					StartStateProcessing();
				}
			}
		}
		
		private bool GetSwapTips()
		{
			var result = LevelController.Inst.SwapTips.GetSwapTipsResult(2);
			if(result == null) 
			{
				return false;
			}
			
			_swapChips.Clear();
			for(int i = 0; i < result.RotCells.Count; i++)
			{
				AddDisplayChip(result.RotCells[i], _swapChips);
			}
			
			_chips.Clear();
			if(result.OriginCell != null  && result.SwapTargetCell != null)
			{
				AddDisplayChip(result.OriginCell, _chips);
				_chipToPos = LevelDisplayController.Inst.GetPos(result.SwapTargetCell);
			}
			
			return true;
			
		}

		private void AddDisplayChip(ICell cell, List<DisplayChip> list)
		{
			// Collects display objects from the first destroyable chip onward and stops after the
			// first bonus or color chip it adds, so chips reached before it are included too.
			// Chips without a display object are skipped and do not end the walk.
			for (var node = cell.FirstDestroyableChipNode;node!=null;node = node.Next)
			{
				var chip = node.Value;
				var displayChip = DisplayContent.Inst.GetChipObj(chip);
				if (displayChip != null)
				{
					list.Add(displayChip);
					if (chip.Data.chip_type == EChipType.CT_Bonus || chip.Data.chip_type == EChipType.CT_Color)
					{
						break;
					}
				}
			}
		}

		private void StartStateProcessing()
		{
			_state = eState.Processing;
			_processingTime = 0;
			if (_chips.Count > 0)
			{
				for (var i = 0; i < _chips.Count; i++)
				{
					PlayMoveAnim(_chips[i]);
				}
			}

			if (_swapChips.Count > 0)
			{
				for (var i = 0; i < _swapChips.Count; i++)
				{
					PlayRotateAnim(_swapChips[i]);
				}
			}
		}

	    private void PlayMoveAnim(DisplayChip chip)
	    {
	        var pos = LevelDisplayController.Inst.GetPos(chip.ChipOwner.Cell);
	        // Targets a point a quarter of the way from the chip's cell toward the swap target,
	        // e.g. a cell at (0,0) and a target at (4,0) give (1,0).
	        var endPos = (_chipToPos - pos) / 4 + pos;
	        // The two yoyo loops go out and back in 2.4 seconds. OnComplete starts another round
	        // only while still Processing, so after the state changes the current round finishes
	        // and the chip stops at its start.
	        chip.transform.DOMove(endPos, 1.2f).SetEase(Ease.OutBounce, 0.2f, 0.2f)
	            .SetLoops(2, LoopType.Yoyo).SetId("swapTip")
	            .OnComplete(() =>
	            {
	                if (_state == eState.Processing)
	                {
	                    PlayMoveAnim(chip);
	                }
	            });
	    }

	    private void PlayRotateAnim(DisplayChip chip)
	    {
            // Tilts the chip 10 degrees about z and back in one second, repeating under the same
            // Processing check as PlayMoveAnim.
            chip.transform.DORotate(new Vector3(0f, 0f, 10f), 0.5f, RotateMode.Fast).SetEase(Ease.InOutSine)
                .SetLoops(2, LoopType.Yoyo).SetId("swapTip")
                .OnComplete(() =>
                {
                    if (_state == eState.Processing)
                    {
                        PlayRotateAnim(chip);
                    }
                });
	    }

	    private void TickStateProcessing()
		{
			// This tick does not check _paused, so a running hint still times out and enters
			// Interval while paused.
			_processingTime += Time.deltaTime;
            if (_processingTime > Match3Config.SwapTipDuration)
			{
				StartStateInterval();
			}
		}
		
		private void StartStateInterval()
		{
			_state = eState.Interval;
			_intervalTime = 0;
		}
		
		private void TickStateInterval()
		{
	        if (_paused)
	        {
	            return;
	        }

	        _intervalTime += Time.deltaTime;
			if(_intervalTime > Match3Config.SwapTipIntervalTime)
			{
				StartStateProcessing();
			}
		}
		
		private void Tick()
		{
			switch(_state)
			{
			case eState.InActive:
				break;
			case eState.Interval:
				TickStateInterval();
				break;
			case eState.Processing:
				TickStateProcessing();
				break;
			case eState.Wait:
				TickStateWait();
				break;
			}
		}
		
		private enum eState
		{
			InActive = 0,
			Wait,
			Processing,
			Interval,
		}
	}
}
