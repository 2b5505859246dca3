/*
 * Turns the events raised by the level, cell and bonus logic delegates into on-screen work:
 * spawning, moving, dropping, swapping, damaging, destroying and goal-collecting of display chips,
 * plus particle and spine effects. Setup must run first, because it subscribes every handler.
 * OnLevelSetup then builds the starting board. Later handlers find a logic chip's display object
 * through DisplayContent, and AddChipObj/RemoveChipObj keep that map in step whenever a display
 * object is replaced or retired. Chip IDs that own an entry in _chipSetControllers are handed to
 * that controller instead of being drawn per chip. GetPos converts between grid positions and
 * world space using CellSize relative to the spawner root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Options;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    /// <summary>
    /// Per-scene singleton that listens to logic delegates and drives every visual response on the
    /// board. It also exposes grid/world conversion and a few animation helpers that effect classes
    /// can call through the singleton.
    /// </summary>
    public class LevelDisplayController : SingletonDestroyOnLoad<LevelDisplayController>, ILevelListener
    {
        /// <summary>
        /// Set in OnLevelSetup to half the board width using integer division, so a board 9 wide
        /// gives 4 and one 8 wide also gives 4.
        /// </summary>
        public int MiddleX;
        public int MiddleY;
        /// <summary>
        /// World-space size of one grid cell, applied in local space under the spawner root by both
        /// GetPos directions and by the half-cell offsets for pipes and collector entries.
        /// </summary>
        public float CellSize = 1.12f;
        private PipesController pipesController = new PipesController();
        /// <summary>
        /// Shared drawing controllers keyed by chip ID, at most one per ID. OnLevelSetup fills it
        /// for foam, jelly and red-carpet chips. The spawn, minus-grade, destroy and conveyor
        /// handlers check it before falling back to per-chip display objects.
        /// </summary>
        private Dictionary<uint, DisplayChipSetController> _chipSetControllers = new Dictionary<uint, DisplayChipSetController>();
        private PromptMessage promptMessage = new PromptMessage();

        public PipesController PipesController
        {
            get { return pipesController; }
        }

        /// <summary>
        /// Subscribes every handler to the three logic delegates. Each += adds one more
        /// subscription, so calling Setup twice would make every handler run twice per event. The
        /// delegate singletons must already exist when this runs.
        /// </summary>
        public void Setup()
        {
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnLevelSetup += OnLevelSetup;
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnLevelStart += OnLevelStart;
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnLevelGoalCollect += OnLevelGoalCollect;
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnStepToBonus += OnStepToBonus;
            SingletonDestroyOnLoad<LevelLogicDelegate>.Inst.OnReshuffle += OnReshuffle;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellChipSpawn += OnCellChipSpawn;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellChipSpawnFromBirthPoint += OnCellChipSpawnFromBirthPoint;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellChipDrop += OnCellChipDrop;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellChipDropEnd += OnCellChipDropEnd;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellChipMinusGrade += OnCellChipMinusGrade;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellChipDestroy += OnCellChipDestroy;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellChipSwap += OnCellChipSwap;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellStateChange += OnCellStateChange;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnPipesDamage += OnPipesDamage;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellUseBooster += OnTriggerBoosters;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnRedCarpetDamage += OnRedCarpetDamage;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusBombFire += OnBonusBombFire;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusBombFireEffect += OnBonusBombFireEffect;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowFire += OnBonusRainbowFire;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowFireWithBonus += OnBonusRainbowFireWithBonus;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowLightning += OnBonusRainbowLightning;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnRainbowLightningWithBonus += OnRainbowLightningWithBonus;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowEndEffect += OnBonusRainbowEndEffect;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowEndEffectWithBonus += OnBonusRainbowEndEffectWithBonus;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusKiteFire += OnBonusKiteFire;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusKiteFireWithBonus += OnBonusKiteFireWithBonus;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusKiteFireEnd += OnBonusKiteFireEnd;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusKiteFly += OnBonusKiteFly;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusKiteEndEffect += OnBonusKiteEndEffect;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusKiteEndEffectWithBonus += OnBonusKiteEndEffectWithBonus;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusHRoketFire += OnBonusHRoketFire;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusHRoketEffect += OnBonusHRoketEffect;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusVRoketFire += OnBonusVRoketFire;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusVRoketEffect += OnBonusVRoketEffect;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusSpawnByMatch += OnBonusSpawnByMatch;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusBombFireWave += OnBonusBombFireWave;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRocketBombCombine += OnBonusRocketBombCombine;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowFireWithRainbow += OnBonusRainbowFireWithRainbow;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRainbowRainbowCombine += OnBonusRainbowRainbowCombine;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusRocketRocket += OnBonusRocketRocket;
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.OnBonusBombBombCombine += OnBonusBombBombCombine;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellConveyorBeltBeginMove += OnCellConveyorBeltBeginMove;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellConveyorBeltEndMove += OnCellConveyorBeltEndMove;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellHenhouseUpdateGrade += OnCellHenhouseUpdateGrade;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellHenhouseBirthChip += OnCellHenhouseBirthChip;
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.onCellSelect += OnCellSelect;
            // Swap tips are initialised only after all subscriptions are in place.
            SingletonDestroyOnLoad<SwapTipsController>.Inst.Initialize();
        }

        /// <summary>
        /// Assumes the chip's display object is a DisplayRedCarpet. The `as` cast gives null for
        /// any other type, and the next call would then throw.
        /// </summary>
        private void OnRedCarpetDamage(ICellChip chip)
        {
            DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
            DisplayRedCarpet redCarpet = displayChip as DisplayRedCarpet;
            redCarpet.PlayHighLightAnim((Vector2)GetPos(chip.Cell));
        }

        /// <summary>
        /// Flies a particle from the step counter to the cell that is turning into a bonus. Its
        /// duration is StepToBonusFrame fixed frames, so 30 frames at a 0.02 s fixed step take 0.6
        /// s. The particle goes back to the pool when the move completes.
        /// </summary>
        private void OnStepToBonus(Cell cell)
        {
            Vector3 stepPos = Match3Game.Instance.GameCtrl.GetStepPos();
            Vector3 cellPos = GetPos(cell.Pos);
            ParticleInstance particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.StepToBonus, EParticleType.Other, LayerMask.NameToLayer("CameraCanvas"), stepPos, SingletonDestroyOnLoad<Spawner>.Inst.Root);
            particle.SetSortLayer(10, "CameraCanvas", null);
            particle.transform.DOMove(cellPos, Match3Config.StepToBonusFrame * Time.fixedDeltaTime, false).onComplete = () =>
            {
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle);
            };
        }

        /// <summary>
        /// Chooses how a collected goal chip is shown, based on its collect config. NoAnim only
        /// plays the sound. Custom hands the target to the display chip. AnimThenFly plays a spine
        /// animation at the chip and then flies. Any other type flies straight away, unless the
        /// chip is being destroyed to spawn a bonus or by a bomb. Those two cases start their own
        /// flights, in OnBonusSpawnByMatch and in the DestroyByBomb branch of OnCellChipDestroy.
        /// </summary>
        private void OnLevelGoalCollect(ICellChip chip, uint chipId, uint num, ICellDestroyParam param = null)
        {
            DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
            // A chip with no display object, or an ID with no chip data, shows nothing, not even
            // the sound.
            if (displayChip == null)
            {
                return;
            }
            PBChip chipData = LevelController.GetChipData(chipId);
            if (chipData == null)
            {
                return;
            }
            PBChipCollect collect = LevelController.GetCollectType(chipData.chip_id);
            // A chip with no collect config falls back to the enum's default value. It is then
            // handled by whichever branch below matches that value.
            ECollectDisplayType displayType = collect == null ? default(ECollectDisplayType) : collect.collect_type;
            if (displayType == ECollectDisplayType.Collect_NoAnim)
            {
                LuaFramework.Util.PlayEffSound("level_collect_goal");
                return;
            }
            Vector3 to = Match3Game.Instance.GameCtrl.GetTargetPos(chipId);
            Vector3 from = displayChip.transform.position;
            if (displayType == ECollectDisplayType.Collect_Custom)
            {
                displayChip.Collect(chipId, (Vector2)to);
                return;
            }
            // If the spine instance cannot be obtained, this branch does nothing. It does not fall
            // through to the plain flight.
            if (displayType == ECollectDisplayType.Collect_AnimThenFly && collect != null)
            {
                SpineInstance t_spine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(collect.anim_prefab, (ESpineType)collect.spine_type, LayerMask.NameToLayer("ChessBoard"), null);
                if (t_spine != null)
                {
                    t_spine.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);
                    t_spine.SetPostion(from);
                    t_spine.SetScale(Vector3.one);
                    t_spine.SetSortLayer((int)chipData.show_layer, "CameraCanvas", null);
                    // Runs once the spine asset has loaded. Only a loaded SpineObj gets its
                    // renderers' sort order set and the bullet animation started.
                    t_spine.AddLoadedCallBack(new SpineInstance.SpineLoadedComplete(spineSystem =>
                    {
                        if (spineSystem.SpineObj != null)
                        {
                            SetLayer(t_spine.gameObject, chipData);
                            // The coroutine overload waits until the animation ends, returns the
                            // spine to the pool, and only then starts the flight.
                            this.Binder.StartCoroutine(PlayCollectAnim(spineSystem, "bullet", chipId, (int)num, from, to));
                        }
                    }));
                }
            }
            else if (param == null || (param.DestroyType != eCellDestroyType.DevoteToSpawnBonus && param.DestroyType != eCellDestroyType.DestroyByBomb))
            {
                // The param is optional. A null param counts as an ordinary collection and flies.
                PlayCollectAnim(from, to, chipId, (int)num);
            }
        }

        /// <summary>
        /// Flies a copy of the chip's first grade resource from `from` to `to` on the canvas, then
        /// destroys it and plays the collect sound. It returns at once for NoAnim chips, so callers
        /// need not check that themselves.
        /// </summary>
        public void PlayCollectAnim(Vector3 from, Vector3 to, uint chipId, int num)
        {
            PBChipCollect collect = LevelController.GetCollectType(chipId);
            ECollectDisplayType displayType = collect == null ? default(ECollectDisplayType) : collect.collect_type;
            if (displayType == ECollectDisplayType.Collect_NoAnim)
            {
                return;
            }
            // Duration grows with distance, ignoring z. A 5-unit flight takes 0.5 s; a 12-unit
            // flight takes 1.2 s.
            float duration = Vector2.Distance(from, to) * 0.1f;
            PBChip chipData = LevelController.GetChipData(chipId);
            // Expects chip data to exist with at least one grade resource. There is no null or
            // length guard here, unlike in OnLevelGoalCollect.
            string resource = chipData.grade_resource[0];
            SpineInstance spine = SingletonDestroyOnLoad<Spawner>.Inst.SpawnToCanvas(resource, from, (int)chipData.show_layer);
            Tweener tweener = spine.transform.DOMove(to, duration, false);
            tweener.SetEase(Ease.InSine);
            // Checks the renderer's material every tween update and switches it to Sprites/Default
            // whenever another shader is in place.
            tweener.onUpdate = () =>
            {
                Material material = spine.SpineObj.GetComponent<Renderer>().material;
                if (material.shader.name != "Sprites/Default")
                {
                    spine.SetShader("Sprites/Default", null);
                }
            };
            tweener.onComplete = () =>
            {
                SingletonDestroyOnLoad<Spawner>.Inst.Destroy(spine, 0f);
                LuaFramework.Util.PlayEffSound("level_collect_goal");
            };
        }

        /// <summary>
        /// Puts every renderer under obj, including obj's own, on the chip's show_layer sorting
        /// order. With no renderers found, nothing changes.
        /// </summary>
        private void SetLayer(GameObject obj, PBChip chipData)
        {
            int sortingOrder = (int)chipData.show_layer;
            Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
            if (renderers != null && renderers.Length > 0)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].sortingOrder = sortingOrder;
                }
            }
        }

        /// <summary>
        /// Plays the named animation once and polls IsEnd every frame. After that it returns the
        /// spine to the pool and starts the standard collect flight with the same endpoints.
        /// </summary>
        private IEnumerator PlayCollectAnim(SpineInstance spineSystem, string anim, uint chipId, int num, Vector3 from, Vector3 to)
        {
            spineSystem.Play(anim, false);
            while (!spineSystem.IsEnd())
            {
                yield return null;
            }
            MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(spineSystem);
            PlayCollectAnim(from, to, chipId, num);
        }

        /// <summary>
        /// Shows matched chips being pulled into the cell where the new bonus appears. Each chip
        /// with a display object is highlighted and taken out of DisplayContent. It moves and
        /// stretches toward the bonus cell, shrinks to nothing, and is destroyed just after its
        /// tweens end. Goal-collectable chips also start a collect flight from the bonus position,
        /// staggered by their order in the match.
        /// </summary>
        private void OnBonusSpawnByMatch(MatchResult result)
        {
            if (result.BonusType == EBonusType.Bonus_Kite)
            {
                LuaFramework.Util.PlayEffSound("bonus_kite_composed");
            }
            else
            {
                LuaFramework.Util.PlayEffSound("bonus_other_composed");
            }
            Position bonusPosition = result.GenerateBonusPos;
            Vector3 bonusWorldPos = GetPos(bonusPosition);
            // Timing: tweens start after 0.1 s and move for 0.35 s. Stretch tweens use 1.8 on the
            // long axis and 1 on the other.
            float delay = 0.1f;
            float duration = 0.35f;
            float normalScale = 1f;
            float stretchScale = 1.8f;
            int index = 0;
            foreach (Position cellPos in result.CellPoss)
            {
                Cell cell = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetCell(cellPos, true);
                // Cells with no match chip or no swap chip are skipped and do not advance index,
                // so the stagger counts only the chips that are actually animated.
                if (!cell.HasMatchChips)
                {
                    continue;
                }
                if (!cell.HasSwapChips)
                {
                    continue;
                }
                ICellChip chip = cell.MatchChip;
                DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
                if (displayChip == null)
                {
                    continue;
                }
                PlayCellHighLightAnim(GetPos(cellPos));
                // The chip leaves DisplayContent immediately, so later events for it no longer
                // find this display object while its exit tweens are still playing.
                SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                // Destroyed after 0.35 + 0.1 + 0.01 = 0.46 s, just after the scale tweens finish
                // at 0.45 s.
                displayChip.Destroy(duration + delay + 0.01f, null);
                ParticleInstance flash = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.ChipCombineBonusFlash, EParticleType.ChipBirthEffect, LayerMask.NameToLayer("ChessBoard"), displayChip.transform.position, displayChip.transform);
                // The flash is parented to the chip and handed back to the pool after 0.45 s,
                // before the chip itself is destroyed.
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(flash, duration + delay, true);
                Tweener moveTween = displayChip.transform.DOMove(bonusWorldPos, duration, false);
                moveTween.SetDelay(delay);
                moveTween.easeType = Ease.InCubic;
                // Collect flights are staggered by 0.05 s per chip. The first starts at 0.1 s and
                // the third at 0.2 s. The collectable flag is worked out now, when the timer is
                // scheduled, and is not rechecked when it fires.
                vp_Timer.In(delay + 0.05f * index, new vp_Timer.ArgCallback(args =>
                {
                    object[] values = (object[])args;
                    ICellChip collectChip = (ICellChip)values[0];
                    if ((bool)values[2])
                    {
                        uint collectChipId = SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.GetCanCollectChipId(collectChip);
                        Vector3 target = Match3Game.Instance.GameCtrl.GetTargetPos(collectChipId);
                        PlayCollectAnim(GetPos(bonusPosition), target, collectChipId, 1);
                    }
                }), new object[] { chip, displayChip, SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsCanCollect(chip) });
                // The bonus cell's own chip keeps normal scale. A chip in the same column
                // stretches vertically, and one in the same row stretches horizontally. Any other
                // chip stretches vertically and also tilts ±30°.
                Vector3 targetScale = Vector3.zero;
                if (cellPos == bonusPosition)
                {
                    targetScale = new Vector3(normalScale, normalScale, 1f);
                }
                else if (bonusPosition.X == cellPos.X)
                {
                    targetScale = new Vector3(normalScale, stretchScale, 1f);
                }
                else if (bonusPosition.Y == cellPos.Y)
                {
                    targetScale = new Vector3(stretchScale, normalScale, 1f);
                }
                else
                {
                    targetScale = new Vector3(normalScale, stretchScale, 1f);
                    float angle = 30f;
                    // The tilt sign follows the diagonal. With the bonus at (2,2), a chip at (3,3)
                    // or (1,1) gets -30°, and a chip at (1,3) or (3,1) gets 30°. The 30° start
                    // value stands only if none of the four conditions holds.
                    if (bonusPosition.X < cellPos.X && bonusPosition.Y < cellPos.Y)
                    {
                        angle = -30f;
                    }
                    if (bonusPosition.X > cellPos.X && bonusPosition.Y < cellPos.Y)
                    {
                        angle = 30f;
                    }
                    if (bonusPosition.X < cellPos.X && bonusPosition.Y > cellPos.Y)
                    {
                        angle = 30f;
                    }
                    if (bonusPosition.X > cellPos.X && bonusPosition.Y > cellPos.Y)
                    {
                        angle = -30f;
                    }
                    displayChip.transform.DORotate(new Vector3(0f, 0f, angle), duration, RotateMode.Fast).SetDelay(delay).SetEase(Ease.InCubic);
                }
                // The two scale tweens run back to back. The stretch takes 0.245 s from 0.1 s. The
                // shrink to zero then takes 0.105 s from 0.345 s, ending at 0.45 s.
                displayChip.transform.DOScale(targetScale, duration * 0.7f).SetDelay(delay).SetEase(Ease.InCubic);
                displayChip.transform.DOScale(Vector3.zero, duration * 0.3f).SetDelay(delay + duration * 0.7f).SetEase(Ease.InCubic);
                index++;
            }
        }

        /// <summary>
        /// Handles selection and press separately. Selecting places one shared selection spine,
        /// stored in DisplayContent.cellSelect, under the cell's top chip. Deselecting hides it. A
        /// press plays the top chip's press animation whatever the selection state.
        /// </summary>
        private void OnCellSelect(Position? position, bool isSelect, bool isPress)
        {
            if (isSelect)
            {
                if (position.HasValue)
                {
                    // The selected cell is used without a null check, so a selected position must
                    // lie on the board.
                    Cell cell = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetCell(position.Value, true);
                    ICellChip toppestChip = cell.GetToppestChip();
                    if (toppestChip != null)
                    {
                        DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(toppestChip);
                        // The marker sits five sort layers below the top chip's root layer. A chip
                        // at root layer 40 puts it at 35.
                        int sortLayer = displayChip.RootSortLayer - 5;
                        if (SingletonDestroyOnLoad<DisplayContent>.Inst.cellSelect == null)
                        {
                            // The marker is spawned only on the first selection. After that it is
                            // re-layered, shown and moved, so there is never more than one.
                            SpineInstance selectSpine = SingletonDestroyOnLoad<Spawner>.Inst.SpawnToChessBoard("cell_select", GetPos(position.Value), sortLayer);
                            SingletonDestroyOnLoad<DisplayContent>.Inst.cellSelect = selectSpine;
                        }
                        else
                        {
                            SingletonDestroyOnLoad<DisplayContent>.Inst.cellSelect.SetSortLayer(sortLayer, null, null);
                            SingletonDestroyOnLoad<DisplayContent>.Inst.cellSelect.gameObject.SetActive(true);
                            SingletonDestroyOnLoad<DisplayContent>.Inst.cellSelect.SetPostion(GetPos(position.Value));
                        }
                    }
                }
            }
            else if (SingletonDestroyOnLoad<DisplayContent>.Inst.cellSelect != null)
            {
                SingletonDestroyOnLoad<DisplayContent>.Inst.cellSelect.gameObject.SetActive(false);
            }
            if (isPress && position.HasValue)
            {
                Cell pressedCell = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetCell(position.Value, true);
                if (pressedCell != null)
                {
                    ICellChip pressedChip = pressedCell.GetToppestChip();
                    if (pressedChip != null)
                    {
                        DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(pressedChip);
                        displayChip.Press((Vector2)GetPos(position.Value));
                    }
                }
            }
        }

        /// <summary>
        /// Subscribed to OnCellUseBooster but draws nothing.
        /// </summary>
        private void OnTriggerBoosters(eBoosterType boosterType, ICell cell1, ICell cell2, bool isSuccess)
        {
        }

        /// <summary>
        /// Assumes the henhouse chip's display object is a DisplayHenhouse. Any other type makes
        /// the cast null and the call throw. The same applies to OnCellHenhouseUpdateGrade.
        /// </summary>
        private void OnCellHenhouseBirthChip(ICellChip henhouseChip, ICellChip newChip, ICellChip replaceChip, int beginFrame, int animFrame)
        {
            DisplayHenhouse henhouse = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(henhouseChip) as DisplayHenhouse;
            henhouse.BirthChip(newChip, replaceChip, beginFrame, animFrame);
        }

        private void OnCellHenhouseUpdateGrade(ICellChip henhouseChip)
        {
            DisplayHenhouse henhouse = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(henhouseChip) as DisplayHenhouse;
            henhouse.UpdateGrade();
        }

        /// <summary>
        /// The three lists are read in parallel by index, so toCells and moveChips need at least as
        /// many entries as fromCells. Every set controller first marks the moving cells as a group.
        /// Then each belt's display moves its own chips, plus any group spines a controller has for
        /// that cell, over the same frames.
        /// </summary>
        private void OnCellConveyorBeltBeginMove(List<ICell> fromCells, List<ICell> toCells, List<List<ICellChip>> moveChips, int beginFrame, int animFrame)
        {
            foreach (KeyValuePair<uint, DisplayChipSetController> pair in _chipSetControllers)
            {
                pair.Value.SetGroup(fromCells);
            }
            for (int i = 0; i < fromCells.Count; i++)
            {
                // Each source cell must carry a conveyor-belt chip with a DisplayConveyorBelt
                // display object, or belt is null here.
                ICellChip beltChip = fromCells[i].GetChip(EChipType.CT_ConveyorBelt);
                DisplayConveyorBelt belt = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(beltChip) as DisplayConveyorBelt;
                belt.Move(fromCells[i], toCells[i], moveChips[i], beginFrame, animFrame);
                foreach (KeyValuePair<uint, DisplayChipSetController> pair in _chipSetControllers)
                {
                    List<SpineInstance> groupSpines = pair.Value.GetGroupSpines(fromCells[i]);
                    if (groupSpines != null)
                    {
                        belt.Move(fromCells[i], toCells[i], groupSpines, beginFrame, animFrame);
                    }
                }
            }
        }

        /// <summary>
        /// Ends the grouping and lets every set controller move its data from the source cells to
        /// the destination cells. This assumes OnCellConveyorBeltBeginMove ran first with the same
        /// cells.
        /// </summary>
        private void OnCellConveyorBeltEndMove(List<ICell> fromCells, List<ICell> toCells)
        {
            foreach (KeyValuePair<uint, DisplayChipSetController> pair in _chipSetControllers)
            {
                pair.Value.CancelGroup();
                pair.Value.OnConveyorMove(fromCells, toCells);
            }
        }

        /// <summary>
        /// Plays the reshuffle and holds the state machine until it ends. Each chip jumps at once,
        /// fully transparent, to its new cell, while a copy of its spine stays at the old spot.
        /// Then, one row at a time from top to bottom, ghosts fade out and the new chips fade in
        /// with a scale pulse. The last step releases the state.
        /// </summary>
        private void OnReshuffle(ReshuffleState state, Cell[] cells, int[,] cellMap)
        {
            // Blocks the reshuffle state from moving on. The final action in the sequence sets it
            // back to true.
            state.enterNextState = false;
            ChessBoard chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
            RectInt rect = chessBoard.ActiveRect;
            Dictionary<Position, GameObject> originalDisplayMap = new Dictionary<Position, GameObject>();
            LTSeq sequence = LeanTween.sequence(true);
            foreach (Cell cell in cells)
            {
                DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(cell.SwapChip);
                GameObject copy = UnityEngine.Object.Instantiate<GameObject>(displayChip.m_spine.SpineObj);
                // The ghost is keyed by the grid position of the chip's current world position.
                // Dictionary.Add throws if two chips round to the same cell.
                Position originalPos = GetPos(displayChip.transform.position);
                copy.transform.position = displayChip.transform.position;
                originalDisplayMap.Add(originalPos, copy);
                displayChip.MoveController.ImmediatelyMoveTo(GetPos(cell.Pos.X, cell.Pos.Y));
                // Alpha is set to 0 so the moved chip is invisible until its row fades it back in.
                Material material = displayChip.m_spine.SpineObj.GetComponent<Renderer>().material;
                Color color = material.color;
                color.a = 0f;
                material.color = color;
            }
            GameObject curveObject = Match3Game.Instance.ReshuffleScaleCurve;
            AnimationCurve curve = curveObject.GetComponent<CurveValue>().curve;
            // The schedule is a 0.1 s lead, then one row action followed by 0.15 s per row. A
            // board with rows 0 to 8 gets 9 row actions, with 0.1 + 9 × 0.15 = 1.45 s of waits.
            sequence.append(0.1f);
            float scale = 2f;
            float during = 0.8f;
            // Rows run from the top (yMax - 1) down to yMin.
            for (int y = rect.yMax - 1; y >= rect.yMin; y--)
            {
                // The row is passed as the action's argument rather than captured. In a C# for
                // loop every closure shares one loop variable, which would otherwise hold its
                // final value when the actions run.
                sequence.append(new Action<object>((object value) =>
                {
                    int row = (int)value;
                    for (int x = rect.xMin; x < rect.xMax; x++)
                    {
                        Cell cell = chessBoard.GetCell(x, row, true);
                        if (cell == null || !cell.HasReshulffleChip)
                        {
                            continue;
                        }
                        DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(cell.SwapChip);
                        // Where a ghost was left at this position, the chip arriving there fades
                        // in and scales while the ghost scales and fades out over half the time.
                        // The ghost is destroyed after 0.8 s.
                        if (originalDisplayMap.ContainsKey(new Position(x, row)))
                        {
                            // Running tweens on the chip are killed first so they do not fight the
                            // new scale.
                            displayChip.transform.DOKill(false);
                            Renderer renderer = displayChip.m_spine.SpineObj.GetComponent<Renderer>();
                            displayChip.transform.DOScale(scale, during).SetEase(curve);
                            renderer.material.DOFade(1f, during / 2f);
                            GameObject original = originalDisplayMap[new Position(x, row)];
                            original.transform.DOScale(scale, during / 2f);
                            original.GetComponent<Renderer>().material.DOFade(0f, during / 2f);
                            UnityEngine.Object.Destroy(original, during);
                        }
                        else if (!cell.HasFlag(eCellFlag.BlockSwap))
                        {
                            displayChip.transform.DOScale(scale, during).SetEase(curve);
                        }
                    }
                }), y);
                sequence.append(0.15f);
            }
            sequence.append(new System.Action(() =>
            {
                state.enterNextState = true;
            }));
        }

        /// <summary>
        /// Returns the cell background object that DisplayCell holds for the position.
        /// </summary>
        public GameObject GetCell(Position pos)
        {
            return SingletonDestroyOnLoad<DisplayCell>.Inst.GetCell(pos);
        }

        public Vector3 GetPos(ICell cell)
        {
            return GetPos(cell.Pos);
        }

        public Vector3 GetPos(Position pos)
        {
            return GetPos(pos.X, pos.Y);
        }

        /// <summary>
        /// Maps grid coordinates to world space: local (x × CellSize, y × CellSize, 0) under the
        /// spawner root. With the default 1.12, (3,2) maps to local (3.36, 2.24). Fractional inputs
        /// give in-between points such as cell edges.
        /// </summary>
        public Vector3 GetPos(float x, float y)
        {
            return SingletonDestroyOnLoad<Spawner>.Inst.Root.TransformPoint(x * CellSize, y * CellSize, 0f);
        }

        /// <summary>
        /// Inverse of GetPos(float, float). The world point goes into root-local space, is divided
        /// by CellSize, and is rounded to the nearest cell, ignoring z. Local (3.4, 2.2) becomes
        /// (3.04, 1.96), which rounds to (3,2).
        /// </summary>
        public Position GetPos(Vector3 pos)
        {
            Vector3 local = SingletonDestroyOnLoad<Spawner>.Inst.Root.InverseTransformPoint(pos) / CellSize;
            Vector2Int rounded = Vector2Int.RoundToInt(local);
            return new Position(rounded.x, rounded.y);
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        /// <summary>
        /// Builds every display object for a new level. First it sets the board middle and
        /// initialises cell and hero-power displays. Then, for each cell, it spawns the chips that
        /// cell owns: special cases for mailbox, gnome, foam, jelly and red-carpet chips, and a
        /// generic path for the rest. Last it adds collector entries, portal pairs with idle
        /// effects, and wall pipes on the cell's sides.
        /// </summary>
        private void OnLevelSetup(Level level)
        {
            Cell[] cells = level.ChessBoard.Cells;
            MiddleX = level.ChessBoard.Data.width / 2;
            MiddleY = level.ChessBoard.Data.height / 2;
            SingletonDestroyOnLoad<DisplayCell>.Inst.Initialize(cells);
            SingletonDestroyOnLoad<DisplayHeroPower>.Inst.Initialize(level.HeroPower);
            for (int cellIndex = 0; cellIndex < cells.Length; cellIndex++)
            {
                Cell cell = cells[cellIndex];
                ICellChip[] chips = cell.Chips;
                for (int chipIndex = 0; chipIndex < chips.Length; chipIndex++)
                {
                    // A chip covering several cells is listed in each of them. It is spawned only
                    // from the cell it belongs to, so it appears once.
                    if (chips[chipIndex].Cell != cell)
                    {
                        continue;
                    }
                    ICellChip chip = chips[chipIndex];
                    uint chipId = chip.ChipId;
                    EChipType chipType = chip.ChipType;
                    DisplayChip displayChip = null;
                    // Only a mailbox with a cap gets the explicit "mailbox" resource. A mailbox
                    // without a cap takes the generic path at the end.
                    if (chipType == EChipType.CT_Mailbox && (chip as ChipMailbox).hasCap)
                    {
                        displayChip = SingletonDestroyOnLoad<Spawner>.Inst.SpawnChip(chip, "mailbox");
                    }
                    else if (chipType == EChipType.CT_Gnomes)
                    {
                        string resource = string.Empty;
                        ChipGnomes gnomes = chip as ChipGnomes;
                        // Only the head gnome spawns the whole group. The first piece uses
                        // grade_resource[0], the last uses [1], and the ones between use [2]. A
                        // group of four uses [0], [2], [2], [1]; a group of one uses only [0].
                        // These pieces are registered and placed here directly, and Spawn is not
                        // called for them.
                        if (gnomes.IsHead)
                        {
                            List<ChipGnomes> group = gnomes.GetGroupGnomes();
                            for (int i = 0; i < group.Count; i++)
                            {
                                if (i == 0)
                                {
                                    resource = group[i].Data.grade_resource[0];
                                }
                                else if (i == group.Count - 1)
                                {
                                    resource = group[i].Data.grade_resource[1];
                                }
                                else
                                {
                                    resource = group[i].Data.grade_resource[2];
                                }
                                DisplayChip gnomeDisplay = SingletonDestroyOnLoad<Spawner>.Inst.SpawnChip(group[i], resource);
                                if (gnomeDisplay != null)
                                {
                                    SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(group[i], gnomeDisplay);
                                    gnomeDisplay.MoveController.ImmediatelyMoveTo(GetPos(group[i].Cell));
                                }
                            }
                        }
                    }
                    else if (chipType == EChipType.CT_Foam)
                    {
                        // Foam and jelly have no per-chip display object. The first chip with a
                        // given ID creates that ID's controller, and each matching chip is then
                        // reported to it.
                        if (!_chipSetControllers.ContainsKey(chipId))
                        {
                            _chipSetControllers.Add(chipId, new DisplayFoamSetController(level, chipId));
                        }
                        _chipSetControllers[chipId].OnCellChipSpawn(cell, chip, null);
                    }
                    else if (chipType == EChipType.CT_Jelly)
                    {
                        if (!_chipSetControllers.ContainsKey(chipId))
                        {
                            _chipSetControllers.Add(chipId, new DisplayJellySetController(level, chipId));
                        }
                        _chipSetControllers[chipId].OnCellChipSpawn(cell, chip, null);
                    }
                    else if (chipType == EChipType.CT_RedCarpetPath)
                    {
                        ChipRedCarpetPath carpet = chip as ChipRedCarpetPath;
                        // Carpet cells alternate between two resources by index parity. Indexes 0
                        // and 2 use grade_resource[0]; indexes 1 and 3 use [1].
                        displayChip = SingletonDestroyOnLoad<Spawner>.Inst.SpawnChip(chip, carpet.Data.grade_resource[carpet.index % 2]);
                        uint controllerKey = chipId;
                        if (!_chipSetControllers.ContainsKey(controllerKey))
                        {
                            _chipSetControllers.Add(controllerKey, new DisplayRedCarpetSetController(level, chipId));
                        }
                        // The carpet controller draws two sort layers above the carpet chip's root
                        // layer.
                        _chipSetControllers[controllerKey].OnCellChipSpawn(cell, chip, displayChip.RootSortLayer + 2);
                        Cell rightCell = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetCell(cell.Pos.Right, true);
                        Cell upCell = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetCell(cell.Pos.Up, true);
                        // Where the right or upper neighbour carries carpet from a different
                        // group, a boundary line is drawn on the shared edge. The right line sits
                        // at root layer + 2. The upper line is rotated 90° and sits at + 6. Both
                        // are stored in DisplayContent under their world position's string.
                        if (rightCell != null)
                        {
                            ICellChip rightCarpet = rightCell.GetChip(EChipType.CT_RedCarpetPath);
                            if (rightCarpet != null && (rightCarpet as ChipRedCarpetPath).groupIdx != carpet.groupIdx)
                            {
                                Vector3 linePos = GetPos(cell.Pos.RightSide.x, cell.Pos.RightSide.y);
                                SpineInstance line = SingletonDestroyOnLoad<Spawner>.Inst.SpawnToChessBoard("redcarpet_line_1", linePos, displayChip.RootSortLayer + 2);
                                SingletonDestroyOnLoad<DisplayContent>.Inst.Add(linePos.ToString(), line);
                            }
                        }
                        if (upCell != null)
                        {
                            ICellChip upCarpet = upCell.GetChip(EChipType.CT_RedCarpetPath);
                            if (upCarpet != null && (upCarpet as ChipRedCarpetPath).groupIdx != carpet.groupIdx)
                            {
                                Vector3 linePos = GetPos(cell.Pos.UpSide.x, cell.Pos.UpSide.y);
                                SpineInstance line = SingletonDestroyOnLoad<Spawner>.Inst.SpawnToChessBoard("redcarpet_line_1", linePos, displayChip.RootSortLayer + 6);
                                line.SetRotation(Quaternion.Euler(0f, 0f, 90f));
                                SingletonDestroyOnLoad<DisplayContent>.Inst.Add(linePos.ToString(), line);
                            }
                        }
                    }
                    else
                    {
                        displayChip = SingletonDestroyOnLoad<Spawner>.Inst.SpawnChip(chip, string.Empty);
                    }
                    // Only the mailbox, red-carpet and generic paths reach here. Gnome, foam and
                    // jelly leave displayChip null.
                    if (displayChip != null)
                    {
                        displayChip.Spawn();
                        SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(chip, displayChip);
                        Vector3 center = GetPos(cell);
                        // A multi-cell chip is centred on the average of all its cells' world
                        // positions. For a 2×2 chip at (0,0) covering (1,0), (0,1) and (1,1), the
                        // average is GetPos(0.5, 0.5).
                        if (chip.AdditionalCells != null && chip.AdditionalCells.Length > 0)
                        {
                            for (int i = 0; i < chip.AdditionalCells.Length; i++)
                            {
                                center += GetPos(chip.AdditionalCells[i]);
                            }
                            center /= chip.AdditionalCells.Length + 1;
                        }
                        displayChip.MoveController.ImmediatelyMoveTo(center);
                    }
                }
                // Collector entries are drawn half a cell toward the cell's gravity side
                // (IsImageCenter true).
                if (cell.Collector != null)
                {
                    SpawnChipToChessBoard(EChipType.CT_CollectionEntry, cell.Gravity, cell.Pos, true);
                }
                // Each portal spawns its entry on this cell and its exit on the destination cell,
                // each rotated to its own cell's gravity. Each idle effect copies the rotation of
                // its portal sprite.
                if (cell.Portal != null)
                {
                    DisplayChip portalIn = SpawnChipToChessBoard(EChipType.CT_PortalIn, cell.Gravity, cell.Pos, false);
                    ParticleInstance inEffect = MonoBehaviourSingle<ParticleManager>.instance.GetParticleInstance(Match3Config.PortalInIdleEffect, EParticleType.Other, LayerMask.NameToLayer("ChessBoard"), GetPos(cell.Pos), SingletonDestroyOnLoad<Spawner>.Inst.Root);
                    inEffect.transform.rotation = portalIn.transform.rotation;
                    Cell destCell = level.ChessBoard.GetCell(cell.Portal.DestPos, true);
                    DisplayChip portalOut = SpawnChipToChessBoard(EChipType.CT_PortalOut, destCell.Gravity, cell.Portal.DestPos, false);
                    ParticleInstance outEffect = MonoBehaviourSingle<ParticleManager>.instance.GetParticleInstance(Match3Config.PortalOutIdleEffect, EParticleType.Other, LayerMask.NameToLayer("ChessBoard"), GetPos(cell.Portal.DestPos), SingletonDestroyOnLoad<Spawner>.Inst.Root);
                    outEffect.transform.rotation = portalOut.transform.rotation;
                }
                // Wall pipes are read in the order up, right, down, left. Each sits half a cell
                // out from the centre toward its side. Up and down pipes stay at 0°; left and
                // right pipes turn 90°. With CellSize 1.12, a right pipe sits at cell centre +
                // (0.56, 0, 0).
                if (cell.HasWall)
                {
                    Vector3 cellPos = GetPos(cell);
                    ChipPipes[] pipes = new ChipPipes[] { cell.PipesUp, cell.PipesRight, cell.PipesDown, cell.PipesLeft };
                    float[] angles = new float[] { 0f, 90f, 0f, 90f };
                    Vector3[] directions = new Vector3[] { Vector3.up, Vector3.right, Vector3.down, Vector3.left };
                    for (int i = 0; i < pipes.Length; i++)
                    {
                        ChipPipes pipe = pipes[i];
                        float angle = angles[i];
                        Vector3 direction = directions[i];
                        if (pipe == null)
                        {
                            continue;
                        }
                        DisplayChip pipeDisplay = SingletonDestroyOnLoad<Spawner>.Inst.SpawnChip(pipe, string.Empty);
                        if (pipeDisplay != null)
                        {
                            pipeDisplay.Spawn();
                            Vector3 pipePos = cellPos + direction * CellSize / 2f;
                            SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(pipe, pipeDisplay);
                            pipeDisplay.MoveController.ImmediatelyMoveTo(pipePos);
                            pipeDisplay.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
                        }
                    }
                }
            }
        }

        private void OnLevelStart(Level level)
        {
        }

        /// <summary>
        /// Chips owned by a set controller go only to that controller. Otherwise a chip turning
        /// into a bonus appears after 0.25 s on vp_Timer, a chip from a combine after 0.15 s on
        /// LeanTween, and all others at once.
        /// </summary>
        private void OnCellChipSpawn(ICell cell, ICellChip chip, eSpawnType eSpawn)
        {
            if (_chipSetControllers.ContainsKey(chip.ChipId))
            {
                _chipSetControllers[chip.ChipId].OnCellChipSpawn(cell, chip, null);
                return;
            }
            if (eSpawn == eSpawnType.TurnIntoBonus)
            {
                vp_Timer.In(0.25f, new vp_Timer.ArgCallback(args =>
                {
                    object[] values = (object[])args;
                    SpawnChip((ICell)values[0], (ICellChip)values[1]);
                }), new object[] { cell, chip });
            }
            else if (eSpawn == eSpawnType.CombineToBonus)
            {
                LeanTween.delayedCall(0.15f, new Action<object>((object args) =>
                {
                    object[] values = (object[])args;
                    SpawnChip((ICell)values[0], (ICellChip)values[1]);
                })).setOnCompleteParam(new object[] { cell, chip });
            }
            else
            {
                SpawnChip(cell, chip);
            }
        }

        /// <summary>
        /// Shared spawn step. It registers the display object in DisplayContent, snaps it to the
        /// cell centre and only then plays Spawn. If the spawner returns nothing, the chip simply
        /// has no display object.
        /// </summary>
        private void SpawnChip(ICell cell, ICellChip chip)
        {
            DisplayChip displayChip = SingletonDestroyOnLoad<Spawner>.Inst.SpawnChip(chip, string.Empty);
            if (displayChip == null)
            {
                return;
            }
            SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(chip, displayChip);
            Vector3 pos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(cell);
            displayChip.MoveController.ImmediatelyMoveTo(pos);
            displayChip.Spawn();
        }

        /// <summary>
        /// A new chip enters from one cell upstream, against the cell's gravity. The default is the
        /// cell above, for bottom gravity. Left gravity uses the cell to the right, right gravity
        /// the left, and top gravity the cell below. For (3,8) with bottom gravity the chip starts
        /// at (3,9).
        /// </summary>
        private void OnCellChipSpawnFromBirthPoint(ICell cell, ICellChip chip, IMoveProgress moveProgress)
        {
            DisplayChip displayChip = SingletonDestroyOnLoad<Spawner>.Inst.SpawnChip(chip, string.Empty);
            if (displayChip == null)
            {
                return;
            }
            SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(chip, displayChip);
            Position cellPos = cell.Pos;
            Position birthPos = cellPos.Up;
            switch (cell.Gravity)
            {
                case ESide.Side_Left:
                    birthPos = cellPos.Right;
                    break;
                case ESide.Side_Right:
                    birthPos = cellPos.Left;
                    break;
                case ESide.Side_Top:
                    birthPos = cellPos.Down;
                    break;
            }
            Vector3 from = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(birthPos);
            Vector3 to = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(cell);
            DisplayObjectActionQueue queue = displayChip.AccquireActionQueue(true, false);
            // With move progress, the chip starts at the birth position and its queued move
            // follows the logic's progress. Without it, the chip is placed directly on the cell.
            if (moveProgress != null)
            {
                displayChip.MoveController.ImmediatelyMoveTo(from);
                queue.PushMove(moveProgress, from, to);
            }
            else
            {
                displayChip.MoveController.ImmediatelyMoveTo(to);
            }
            displayChip.SpawnFromBirthPoint();
        }

        /// <summary>
        /// Animates each chip falling from its previous cell into this one. If the previous cell
        /// has a portal, the chip first moves one full cell past it in gravity's direction. A
        /// CrossPortal component on the chip then teleports it to the exit side and moves it into
        /// the destination cell. Chips with no display object are skipped.
        /// </summary>
        private void OnCellChipDrop(ICell cell, ICellChip[] chips, int beginFrame, int animFrame, IMoveProgress moveProgress)
        {
            for (int i = 0; i < chips.Length; i++)
            {
                ICellChip chip = chips[i];
                ICell lastCell = chip.LastCell;
                DisplayChip chipScript = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
                if (chipScript != null)
                {
                    Vector3 toPos = GetPos(cell);
                    // A chip with no previous cell starts at its target, so its move covers no
                    // distance.
                    Vector3 fromPos = lastCell != null ? GetPos(lastCell) : toPos;
                    CrossPortal crossPortal = null;
                    if (lastCell != null && lastCell.Portal != null)
                    {
                        Cell outCell = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetCell(lastCell.Portal.DestPos, true);
                        Vector2 direction = GravityHelper.GetVector(lastCell.Gravity);
                        // The entry point is half a cell from the previous cell toward its
                        // gravity, and the exit point is half a cell from the destination against
                        // the exit cell's gravity. If GravityHelper gives (0,-1) for a previous
                        // cell at (2,5), the entry point is (2,4.5).
                        Vector2 inPoint = lastCell.Pos + direction * 0.5f;
                        Vector2 outPoint = lastCell.Portal.DestPos - GravityHelper.GetVector(outCell.Gravity) * 0.5f;
                        crossPortal = chipScript.GetComponent<CrossPortal>();
                        // The component is added and wired only when it is missing or disabled.
                        // While it stays enabled, later drops reuse the callbacks bound here, with
                        // this call's moveProgress and exit cell.
                        if (crossPortal == null || !crossPortal.enabled)
                        {
                            crossPortal = chipScript.gameObject.AddComponent<CrossPortal>();
                            crossPortal.enabled = true;
                            crossPortal.Direction = direction;
                            crossPortal.InPosition = GetPos(inPoint.x, inPoint.y);
                            crossPortal.OutPosition = GetPos(outPoint.x, outPoint.y);
                            crossPortal.OnEnter = () =>
                            {
                                ParticleInstance effect = MonoBehaviourSingle<ParticleManager>.instance.GetParticleInstance(Match3Config.PortalInFireEffect, EParticleType.Other, LayerMask.NameToLayer("ChessBoard"), crossPortal.InPosition, SingletonDestroyOnLoad<Spawner>.Inst.Root);
                                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, 2.5f, false);
                                chipScript.MoveController.ImmediatelyMoveTo(crossPortal.OutPosition);
                                DisplayObjectActionQueue queue = chipScript.AccquireActionQueue(true, false);
                                queue.RunMove(moveProgress, crossPortal.OutPosition, GetPos(outCell.Pos));
                            };
                            crossPortal.OnExit = () =>
                            {
                                ParticleInstance effect = MonoBehaviourSingle<ParticleManager>.instance.GetParticleInstance(Match3Config.PortalOutFireEffect, EParticleType.Other, LayerMask.NameToLayer("ChessBoard"), crossPortal.OutPosition, SingletonDestroyOnLoad<Spawner>.Inst.Root);
                                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, 2.5f, false);
                            };
                        }
                        // The pre-portal move aims one whole cell beyond the previous cell, so the
                        // chip crosses the entry point where OnEnter fires.
                        Vector2 nextPoint = lastCell.Pos + direction;
                        // If the chip has already passed through the portal, the move resumes from
                        // the exit point instead.
                        if (!crossPortal.IsEntered)
                        {
                            DisplayObjectActionQueue queue = chipScript.AccquireActionQueue(true, false);
                            queue.RunMove(moveProgress, fromPos, GetPos(nextPoint.x, nextPoint.y));
                        }
                        else
                        {
                            DisplayObjectActionQueue queue = chipScript.AccquireActionQueue(true, false);
                            queue.RunMove(moveProgress, crossPortal.OutPosition, GetPos(outCell.Pos));
                        }
                    }
                    else
                    {
                        DisplayObjectActionQueue queue = chipScript.AccquireActionQueue(true, false);
                        queue.RunMove(moveProgress, fromPos, toPos);
                    }
                    // The chip's own drop animation receives the previous and target positions,
                    // apart from the queued move.
                    chipScript.Drop((Vector2)fromPos, (Vector2)toPos);
                }
            }
        }

        /// <summary>
        /// Finishes a fall. The sound plays once per call, not per chip. Each displayed chip is
        /// then re-layered, snapped to the cell, set to idle if it is a bonus, and given a landing
        /// punch along gravity after its other tweens are killed.
        /// </summary>
        private void OnCellChipDropEnd(ICell cell, ICellChip[] chip, int endFrame)
        {
            LuaFramework.Util.PlayEffSound("chip_hit_bottom");
            for (int i = 0; i < chip.Length; i++)
            {
                DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip[i]);
                if (displayChip != null)
                {
                    // Chips with a positive show_layer get show_layer + X × Y. At (3,4) with
                    // show_layer 10 the result is 22, while any cell in row 0 or column 0 adds
                    // nothing.
                    if (displayChip.ChipOwner.Cell != null && displayChip.ChipOwner.Data.show_layer > 0u)
                    {
                        int layerOffset = displayChip.ChipOwner.Cell.Pos.X * displayChip.ChipOwner.Cell.Pos.Y;
                        displayChip.SetLayer((int)displayChip.ChipOwner.Data.show_layer + layerOffset, null);
                    }
                    Vector3 pos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(cell);
                    displayChip.MoveController.ImmediatelyMoveTo(pos);
                    if (chip[i] is ChipBonus)
                    {
                        displayChip.AnimController.DoAnim("idle", true, null);
                    }
                    // Killing tweens first stops an unfinished move tween from fighting the punch.
                    displayChip.transform.DOKill(false);
                    Vector3 gravity = GravityHelper.GetVector(chip[i].Cell.Gravity);
                    Vector3 punch = gravity * Match3Config.ChipLandPunchDistance;
                    displayChip.transform.DOPunchPosition(punch, Match3Config.ChipLandPunchTime, Match3Config.ChipLandPunchVibrato, 1f, false);
                }
            }
        }

        /// <summary>
        /// Builds a rotation punch tween from a value array. There are vibrato × duration steps (at
        /// least 1) plus two. Step lengths grow linearly and are scaled to fill duration, then step
        /// 1 is stretched by |final| / |punch|. Targets alternate sign around -final, shrinking by
        /// |punch| / steps each time, and end at -final. Punch must be non-zero because its
        /// magnitude is the divisor for finalRatio.
        /// </summary>
        public static Tweener DOPunchRotation(Transform target, Vector3 final, Vector3 punch, float duration, int vibrato)
        {
            // With vibrato 10 and duration 0.5 this gives 5 + 2 = 7 steps. With vibrato 1 and
            // duration 0.5, the 0 is raised to 1, giving 3 steps.
            int totalIterations = (int)(vibrato * duration);
            if (totalIterations < 1)
            {
                totalIterations = 1;
            }
            totalIterations += 2;
            float punchMagnitude = punch.magnitude;
            float finalMagnitude = final.magnitude;
            float finalRatio = finalMagnitude / punchMagnitude;
            Vector3[] values = new Vector3[totalIterations];
            float[] durations = new float[totalIterations];
            float decay = punchMagnitude / totalIterations;
            float totalDuration = 0f;
            // Raw step lengths are duration × (i + 1) / n. For 7 steps they add up to 4 ×
            // duration, so the scale of 1/4 makes step i last duration × (i + 1) / 28.
            for (int i = 0; i < totalIterations; i++)
            {
                float fraction = (i + 1) / (float)totalIterations;
                float stepDuration = duration * fraction;
                totalDuration += stepDuration;
                durations[i] = stepDuration;
            }
            float durationScale = duration / totalDuration;
            for (int i = 0; i < totalIterations; i++)
            {
                durations[i] *= durationScale;
            }
            // Step 1 is lengthened in proportion to final. With final half the size of punch it
            // lasts 1.5 times as long, so the total goes past duration whenever final is non-zero.
            durations[1] = durations[1] * finalRatio + durations[1];
            values[0] = punch;
            punchMagnitude -= decay;
            // The first swing back goes past -final by the punch clamped to its reduced magnitude.
            // For |punch| 14 over 7 steps, the decay is 2, so this swing is clamped to 12.
            values[1] = -final - Vector3.ClampMagnitude(punch, punchMagnitude);
            punchMagnitude -= decay;
            // Odd indexes swing on the negative side and even ones on the positive side, each 2
            // smaller in the example above. The final entry settles on -final.
            for (int i = 2; i < totalIterations - 1; i++)
            {
                if (i % 2 != 0)
                {
                    values[i] = -final - Vector3.ClampMagnitude(punch, punchMagnitude);
                }
                else
                {
                    values[i] = -final + Vector3.ClampMagnitude(punch, punchMagnitude);
                }
                punchMagnitude -= decay;
            }
            values[totalIterations - 1] = -final;
            // The tween reads localEulerAngles and writes localRotation from the interpolated
            // Euler vector.
            TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> tween = DOTween.ToArray(() => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), values, durations);
            return DG.Tweening.Core.Extensions.SetSpecialStartupMode(DG.Tweening.Core.Extensions.NoFrom(tween), SpecialStartupMode.SetPunch);
        }

        /// <summary>
        /// A successful swap of two bonuses goes to SwapEffectController. Other successful swaps
        /// move each cell's swappable chips to the other cell over animFrame and send two swap
        /// particles across. A failed swap that was not blocked moves the chips over and back, each
        /// half taking animFrame / 2 frames. A blocked failure shows nothing.
        /// </summary>
        private void OnCellChipSwap(ICell cell1, ICell cell2, bool isSuccess, int beginFrame, int animFrame, bool isSwapBlocked)
        {
            if (isSuccess)
            {
                ICellChip[] chips1 = cell1.CouldSwapChips;
                ICellChip[] chips2 = cell2.CouldSwapChips;
                if (chips1 != null && chips1.Length > 0 && chips2 != null && chips2.Length > 0 && chips1[0].ChipType == EChipType.CT_Bonus && chips2[0].ChipType == EChipType.CT_Bonus)
                {
                    SingletonDestroyOnLoad<SwapEffectController>.Inst.DoSwap(cell1, chips1, cell2, chips2, beginFrame, animFrame);
                }
                else
                {
                    // In the success branch both arrays are read without a null check, so a
                    // successful swap must supply them.
                    for (int i = 0; i < chips1.Length; i++)
                    {
                        DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips1[i]);
                        if (displayChip != null)
                        {
                            DisplayObjectActionQueue queue = displayChip.AccquireActionQueue(true, false);
                            queue.RunMove(animFrame, GetPos(cell2));
                            displayChip.Swap((Vector2)GetPos(cell1), GetPos(cell2), true);
                        }
                    }
                    for (int i = 0; i < chips2.Length; i++)
                    {
                        DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips2[i]);
                        if (displayChip != null)
                        {
                            DisplayObjectActionQueue queue = displayChip.AccquireActionQueue(true, false);
                            queue.RunMove(animFrame, GetPos(cell1));
                            displayChip.Swap((Vector2)GetPos(cell2), GetPos(cell1), true);
                        }
                    }
                    ParticleInstance effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.SwapEffect, EParticleType.Other, LayerMask.NameToLayer("MatchEffect"), GetPos(cell1.Pos), SingletonDestroyOnLoad<Spawner>.Inst.Root);
                    // Particle travel time matches the chip move: 12 frames at a 0.02 s fixed step
                    // take 0.24 s. Each particle returns to the pool after 1 s.
                    effect.transform.DOMove(GetPos(cell2), animFrame * Time.fixedDeltaTime, false);
                    MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, 1f, true);
                    effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.SwapEffect, EParticleType.Other, LayerMask.NameToLayer("MatchEffect"), GetPos(cell2.Pos), SingletonDestroyOnLoad<Spawner>.Inst.Root);
                    effect.transform.DOMove(GetPos(cell1), animFrame * Time.fixedDeltaTime, false);
                    MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, 1f, true);
                }
                LuaFramework.Util.PlayEffSound("chips_swap");
            }
            else if (!isSwapBlocked)
            {
                LuaFramework.Util.PlayEffSound("chips_swap");
                ICellChip[] chips1 = cell1.CouldSwapChips;
                for (int i = 0; i < chips1.Length; i++)
                {
                    DisplayChip chipScript1 = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips1[i]);
                    if (chipScript1 != null)
                    {
                        DisplayObjectActionQueue queue = chipScript1.AccquireActionQueue(true, false);
                        // Integer halves: an animFrame of 15 gives 7 frames out and 7 back, one
                        // frame shorter than the successful swap.
                        queue.RunMove(animFrame / 2, GetPos(cell2));
                        // The swap animation turns around at the far cell. The queued action
                        // replays it in the return direction, and the call below starts the
                        // outbound one.
                        queue.PushAction(() =>
                        {
                            chipScript1.Swap((Vector2)GetPos(cell2), GetPos(cell1), false);
                        });
                        queue.PushMove(animFrame / 2, GetPos(cell1));
                        chipScript1.Swap((Vector2)GetPos(cell1), GetPos(cell2), false);
                    }
                }
                ICellChip[] chips2 = cell2.CouldSwapChips;
                for (int i = 0; i < chips2.Length; i++)
                {
                    DisplayChip chipScript2 = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips2[i]);
                    if (chipScript2 != null)
                    {
                        DisplayObjectActionQueue queue = chipScript2.AccquireActionQueue(true, false);
                        queue.RunMove(animFrame / 2, GetPos(cell1));
                        queue.PushAction(() =>
                        {
                            chipScript2.Swap((Vector2)GetPos(cell1), GetPos(cell2), false);
                        });
                        queue.PushMove(animFrame / 2, GetPos(cell2));
                        chipScript2.Swap((Vector2)GetPos(cell2), GetPos(cell1), false);
                    }
                }
                ParticleInstance effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.SwapEffect, EParticleType.Other, LayerMask.NameToLayer("MatchEffect"), GetPos(cell1.Pos), SingletonDestroyOnLoad<Spawner>.Inst.Root);
                effect.transform.DOMove(GetPos(cell2), animFrame * Time.fixedDeltaTime, false);
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, 1f, true);
                effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.SwapEffect, EParticleType.Other, LayerMask.NameToLayer("MatchEffect"), GetPos(cell2.Pos), SingletonDestroyOnLoad<Spawner>.Inst.Root);
                effect.transform.DOMove(GetPos(cell1), animFrame * Time.fixedDeltaTime, false);
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, 1f, true);
            }
        }

        /// <summary>
        /// Set-controller chips are downgraded by their controller. Otherwise the display chip's
        /// Damage result may be a new element, which then replaces the old one in DisplayContent so
        /// later events reach the right object.
        /// </summary>
        private void OnCellChipMinusGrade(ICell cell, ICellChip chip, ICellDestroyParam param)
        {
            if (_chipSetControllers.ContainsKey(chip.ChipId))
            {
                _chipSetControllers[chip.ChipId].OnCellChipMinusGrade(cell, chip, param);
                return;
            }
            DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
            if (displayChip == null)
            {
                return;
            }
            DisplayElement damaged = displayChip.Damage();
            if (damaged != displayChip)
            {
                SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(chip, damaged as DisplayChip);
            }
        }

        /// <summary>
        /// Chooses the destroy visuals by destroy type. Set-controller chips are reported to their
        /// controller first. Red carpet then also continues here, because it has its own display
        /// object as well. Most types remove the chip from DisplayContent and destroy it after 0.5
        /// s. Rocket, kite and rainbow hits add a highlight, and rockets add ripples. Bombs may
        /// turn the chip into a delayed collect flight. TriggerBonus, Slient and matchable
        /// DevoteToSpawnBonus chips stay registered.
        /// </summary>
        private void OnCellChipDestroy(ICell cell, ICellChip chip, ICellDestroyParam param)
        {
            if (_chipSetControllers.ContainsKey(chip.ChipId))
            {
                _chipSetControllers[chip.ChipId].OnCellChipDestroy(cell, chip, param);
                if (chip.ChipType != EChipType.CT_RedCarpetPath)
                {
                    return;
                }
            }
            DisplayChip chipScript = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
            if (chipScript == null)
            {
                return;
            }
            switch (param.DestroyType)
            {
                case eCellDestroyType.Matching:
                case eCellDestroyType.MatchingCascade:
                case eCellDestroyType.MatchingCascadeKiteFly:
                case eCellDestroyType.MatchingSpread:
                case eCellDestroyType.DestroyByKiteFly:
                case eCellDestroyType.ReplaceByRainbow:
                case eCellDestroyType.CombineToBonus:
                case eCellDestroyType.Settlement:
                case eCellDestroyType.Collect:
                case eCellDestroyType.DestroyByHammer:
                case eCellDestroyType.Other:
                    SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                    chipScript.Destroy(0.5f, param);
                    break;
                case eCellDestroyType.DestroyByKite:
                case eCellDestroyType.DestroyByHRocket:
                case eCellDestroyType.DestroyByVRocket:
                case eCellDestroyType.DestroyByRainbow:
                    // Rocket, kite and rainbow destruction highlight the cell first. Only the two
                    // rocket types add ripples.
                    PlayCellHighLightAnim(GetPos(cell.Pos));
                    if (param.DestroyType == eCellDestroyType.DestroyByHRocket)
                    {
                        // For a horizontal rocket, chips in the rows above and below ripple with
                        // the bomb curve after 0.1 s. Their centre is two cells away, so the push
                        // points back toward the rocket's row.
                        List<DisplayChip> upChips = RocketEffect.GetSwapChips(cell.Pos.Up);
                        List<DisplayChip> downChips = RocketEffect.GetSwapChips(cell.Pos.Down);
                        if (upChips != null)
                        {
                            foreach (DisplayChip upChip in upChips)
                            {
                                PlayAffectByWaveAnim(upChip, cell.Pos.Up.Up, cell.Pos.Up, 0.6f, 0.3f, Match3Game.Instance.BombWaveCurve).SetDelay(0.1f);
                            }
                        }
                        if (downChips != null)
                        {
                            foreach (DisplayChip downChip in downChips)
                            {
                                PlayAffectByWaveAnim(downChip, cell.Pos.Down.Down, cell.Pos.Down, 0.6f, 0.3f, Match3Game.Instance.BombWaveCurve).SetDelay(0.1f);
                            }
                        }
                        // The destroyed chip's own ripple uses a neighbour as centre. For a cell
                        // right of the rocket the centre is its right neighbour, so the push
                        // points left, toward the rocket. The vertical case below mirrors this
                        // with Up and Down.
                        Position wavePos = cell.Pos.X > param.BonusPos.X ? cell.Pos.Right : cell.Pos.Left;
                        PlayAffectByWaveAnim(chipScript, wavePos, cell.Pos, 0.8f, 0.4f, Match3Game.Instance.RocketWaveCurve);
                    }
                    else if (param.DestroyType == eCellDestroyType.DestroyByVRocket)
                    {
                        List<DisplayChip> leftChips = RocketEffect.GetSwapChips(cell.Pos.Left);
                        List<DisplayChip> rightChips = RocketEffect.GetSwapChips(cell.Pos.Right);
                        if (leftChips != null)
                        {
                            foreach (DisplayChip leftChip in leftChips)
                            {
                                PlayAffectByWaveAnim(leftChip, cell.Pos.Left.Left, cell.Pos.Left, 0.6f, 0.3f, Match3Game.Instance.BombWaveCurve).SetDelay(0.1f);
                            }
                        }
                        if (rightChips != null)
                        {
                            foreach (DisplayChip rightChip in rightChips)
                            {
                                PlayAffectByWaveAnim(rightChip, cell.Pos.Right.Right, cell.Pos.Right, 0.6f, 0.3f, Match3Game.Instance.BombWaveCurve).SetDelay(0.1f);
                            }
                        }
                        Position wavePos = cell.Pos.Y > param.BonusPos.Y ? cell.Pos.Down : cell.Pos.Up;
                        PlayAffectByWaveAnim(chipScript, wavePos, cell.Pos, 0.8f, 0.4f, Match3Game.Instance.RocketWaveCurve);
                    }
                    SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                    chipScript.Destroy(0.5f, param);
                    break;
                case eCellDestroyType.DestroyByFrontBooster:
                    SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                    chipScript.Destroy(0f, param);
                    break;
                case eCellDestroyType.DestroyByBomb:
                    SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                    // Chips that are not goal-collectable, or that cannot match, are destroyed
                    // normally. The rest wait BombWaveFrame in a fresh action queue, then fly to
                    // the goal from the cell and are destroyed at once. OnLevelGoalCollect skips
                    // DestroyByBomb for this reason.
                    if (!SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsCanCollect(chip) || !chip.CouldMatch)
                    {
                        chipScript.Destroy(0.5f, param);
                    }
                    else
                    {
                        DisplayObjectActionQueue queue = chipScript.AccquireActionQueue(false, true);
                        queue.PushDelayAction(Match3Config.BombWaveFrame, () =>
                        {
                            Vector3 from = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(cell);
                            uint collectChipId = SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.GetCanCollectChipId(chip);
                            Vector3 to = Match3Game.Instance.GameCtrl.GetTargetPos(collectChipId);
                            PlayCollectAnim(from, to, collectChipId, 1);
                            chipScript.Destroy(0f, param);
                        });
                    }
                    break;
                // The bonus that fired only gets a highlight. Its display object stays registered.
                case eCellDestroyType.TriggerBonus:
                    PlayCellHighLightAnim(GetPos(cell.Pos));
                    break;
                case eCellDestroyType.Slient:
                    break;
                case eCellDestroyType.DevoteToSpawnBonus:
                    // Matchable chips are left in place for OnBonusSpawnByMatch, which removes and
                    // destroys them. Only non-matchable chips are destroyed here.
                    if (!chip.CouldMatch)
                    {
                        SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                        chipScript.Destroy(0.5f, param);
                    }
                    break;
                // Same replacement rule as OnCellChipMinusGrade, but for chips that reach this
                // handler.
                case eCellDestroyType.OnlyDamage:
                    DisplayElement damaged = chipScript.Damage();
                    if (damaged != chipScript)
                    {
                        SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                        SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(chip, damaged as DisplayChip);
                    }
                    break;
                default:
                    SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
                    chipScript.Destroy(0.5f, param);
                    break;
            }
        }

        /// <summary>
        /// If Damage produces a new element for the pipe, that element is placed at the pipe's
        /// Point (in grid units), rotated by its Euler angle, and swapped in for the old one in
        /// DisplayContent.
        /// </summary>
        private void OnPipesDamage(ChipPipes pipes)
        {
            DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(pipes);
            if (displayChip == null)
            {
                return;
            }
            DisplayElement damaged = displayChip.Damage();
            if (damaged != displayChip)
            {
                Vector2 point = pipes.Point;
                point = GetPos(point.x, point.y);
                damaged.MoveController.ImmediatelyMoveTo(point);
                SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(pipes);
                SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(pipes, damaged as DisplayChip);
                damaged.transform.localRotation = Quaternion.Euler(0f, 0f, pipes.Euler);
            }
        }

        private void OnCellStateChange(ICell cell)
        {
        }

        /// <summary>
        /// The bomb, kite, rainbow and rocket-rocket handlers below pass their arguments on to the
        /// static effect classes, which do the drawing.
        /// </summary>
        private void OnBonusBombFire(Position pos, ICellChip chip, ICell[] affectCells, bool isBigExplode)
        {
            BombEffect.OnFire(pos, chip, affectCells, isBigExplode);
        }

        private void OnBonusBombFireEffect(Position pos, ICell[] affectCells, bool isBigExplode)
        {
            BombEffect.OnFireEffect(pos, affectCells, isBigExplode);
        }

        /// <summary>
        /// A rocket end is given a world position only when the first destroyable chip in that end
        /// cell blocks damage. Otherwise that end stays null. The other three rocket handlers below
        /// apply the same test to their own ends.
        /// </summary>
        private void OnBonusVRoketFire(Position pos, ICellChip chip, Position posTop, Position posBottom)
        {
            ChessBoard chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
            Cell topCell = chessBoard.GetCell(posTop, true);
            Cell bottomCell = chessBoard.GetCell(posBottom, true);
            Vector3? topBlockPos = null;
            Vector3? bottomBlockPos = null;
            if (topCell != null && topCell.FirstDestroyableChip != null && topCell.FirstDestroyableChip.CouldBlockDamageThrough)
            {
                topBlockPos = GetPos(posTop);
            }
            if (bottomCell != null && bottomCell.FirstDestroyableChip != null && bottomCell.FirstDestroyableChip.CouldBlockDamageThrough)
            {
                bottomBlockPos = GetPos(posBottom);
            }
            RocketEffect.OnFireVRocket(pos, chip, topBlockPos, bottomBlockPos);
        }

        private void OnBonusVRoketEffect(Position pos, Position posTop, Position posBottom)
        {
            ChessBoard chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
            Cell topCell = chessBoard.GetCell(posTop, true);
            Cell bottomCell = chessBoard.GetCell(posBottom, true);
            Vector3? topBlockPos = null;
            Vector3? bottomBlockPos = null;
            if (topCell != null && topCell.FirstDestroyableChip != null && topCell.FirstDestroyableChip.CouldBlockDamageThrough)
            {
                topBlockPos = GetPos(posTop);
            }
            if (bottomCell != null && bottomCell.FirstDestroyableChip != null && bottomCell.FirstDestroyableChip.CouldBlockDamageThrough)
            {
                bottomBlockPos = GetPos(posBottom);
            }
            RocketEffect.OnVRocketEffect(pos, topBlockPos, bottomBlockPos);
        }

        private void OnBonusHRoketFire(Position pos, ICellChip chip, Position posLeft, Position posRight)
        {
            ChessBoard chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
            Cell leftCell = chessBoard.GetCell(posLeft, true);
            Cell rightCell = chessBoard.GetCell(posRight, true);
            Vector3? leftBlockPos = null;
            Vector3? rightBlockPos = null;
            if (leftCell != null && leftCell.FirstDestroyableChip != null && leftCell.FirstDestroyableChip.CouldBlockDamageThrough)
            {
                leftBlockPos = GetPos(posLeft);
            }
            if (rightCell != null && rightCell.FirstDestroyableChip != null && rightCell.FirstDestroyableChip.CouldBlockDamageThrough)
            {
                rightBlockPos = GetPos(posRight);
            }
            RocketEffect.OnFireHRocket(pos, chip, leftBlockPos, rightBlockPos);
        }

        private void OnBonusHRoketEffect(Position pos, Position posLeft, Position posRight)
        {
            ChessBoard chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
            Cell leftCell = chessBoard.GetCell(posLeft, true);
            Cell rightCell = chessBoard.GetCell(posRight, true);
            Vector3? leftBlockPos = null;
            Vector3? rightBlockPos = null;
            if (leftCell != null && leftCell.FirstDestroyableChip != null && leftCell.FirstDestroyableChip.CouldBlockDamageThrough)
            {
                leftBlockPos = GetPos(posLeft);
            }
            if (rightCell != null && rightCell.FirstDestroyableChip != null && rightCell.FirstDestroyableChip.CouldBlockDamageThrough)
            {
                rightBlockPos = GetPos(posRight);
            }
            RocketEffect.OnHRocketEffect(pos, leftBlockPos, rightBlockPos);
        }

        private void OnBonusKiteFire(Position pos, ICellChip chip1, ICellChip chip2)
        {
            KiteEffect.OnFire(pos, chip1, chip2);
        }

        private void OnBonusKiteFireWithBonus(Position pos, ICellChip chip1, ICellChip chip2)
        {
            KiteEffect.OnFire(pos, chip1, chip2);
        }

        private void OnBonusKiteFireEnd(Position pos, ICellChip chip1, ICellChip chip2)
        {
            KiteEffect.OnFireEnd(pos, chip1, chip2);
        }

        private void OnBonusKiteFly(Position pos, ICell targetCell, EBonusType bonusType, int flyFrame)
        {
            KiteEffect.OnKiteKiteFly(pos, targetCell, flyFrame);
        }

        private void OnBonusKiteEndEffect(Position pos, ICell targetCell)
        {
            KiteEffect.OnEndEffect(pos, targetCell);
        }

        private void OnBonusKiteEndEffectWithBonus(Position pos, ICell targetCell, EBonusType bonusType)
        {
            KiteEffect.OnEndEffectWithBonus(pos, targetCell, bonusType);
        }

        private void OnBonusRainbowFire(Position pos, ICellChip chip)
        {
            RainbowEffect.OnFire(pos, chip);
        }

        private void OnBonusRainbowFireWithBonus(Position pos, ICellChip chip)
        {
            RainbowEffect.OnFireWithBonus(pos, chip);
        }

        private void OnBonusRainbowRainbowCombine(Position pos, ICellChip chip1, ICellChip chip2, ICell cell0, ICell cell1)
        {
            RainbowEffect.OnFireWithRainbow(pos, chip1, chip2, cell0, cell1);
        }

        /// <summary>
        /// Subscribed but draws nothing. Combining two rainbows is drawn through
        /// OnBonusRainbowRainbowCombine.
        /// </summary>
        private void OnBonusRainbowFireWithRainbow(Position pos, ICellChip chip)
        {
        }

        private void OnBonusRainbowLightning(Position pos, ICellChip chip, ICell targetCell, int animFrame)
        {
            RainbowEffect.OnLightning(pos, chip, targetCell, animFrame);
        }

        private void OnRainbowLightningWithBonus(Position pos, ICellChip chip, ICell targetCell, int animFrame, EBonusType bonusType)
        {
            RainbowEffect.OnLightningWithBonus(pos, chip, targetCell, animFrame, bonusType);
        }

        private void OnBonusRainbowEndEffect(Position pos, ICellChip chip, ICell[] affectCells, int animFrame)
        {
            RainbowEffect.OnEndEffect(pos, chip, affectCells, animFrame);
        }

        private void OnBonusRainbowEndEffectWithBonus(Position pos, ICellChip chip, ICell[] affectCells, int animFrame)
        {
            RainbowEffect.OnEndEffectWithBonus(pos, chip, affectCells, animFrame);
        }

        /// <summary>
        /// Plays the combine effect at the cell and returns it to the pool after 2 s. Both combined
        /// chips then play a one-shot "fire" animation in fresh action queues. Both chips must have
        /// display objects.
        /// </summary>
        private void OnBonusRocketBombCombine(Position pos, ICellChip chip1, ICellChip chip2)
        {
            Vector3 worldPos = GetPos(pos);
            ParticleInstance effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.BombRocketCombineEffect, EParticleType.BombEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
            effect.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);
            effect.SetPostion(worldPos);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effect, 2f, false);
            DisplayChip displayChip1 = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip1);
            DisplayObjectActionQueue queue1 = displayChip1.AccquireActionQueue(false, true);
            queue1.RunAnim("fire", false, null);
            DisplayChip displayChip2 = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip2);
            DisplayObjectActionQueue queue2 = displayChip2.AccquireActionQueue(false, true);
            queue2.RunAnim("fire", false, null);
        }

        /// <summary>
        /// Pushes every displayed swappable chip in the cell away from the bomb and back, then
        /// highlights the cell. Chips without a loaded spine are skipped. A null cell returns
        /// before any highlight.
        /// </summary>
        private void OnBonusBombFireWave(ICell cell, Position bombPosition)
        {
            if (cell == null)
            {
                return;
            }
            ICellChip[] chips = cell.CouldSwapChips;
            if (chips != null)
            {
                foreach (ICellChip chip in chips)
                {
                    DisplayChip displayChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
                    if (displayChip == null || displayChip.m_spine.SpineObj == null)
                    {
                        continue;
                    }
                    PlayAffectByWaveAnim(displayChip, bombPosition, cell.Pos, 1f, 0.8f, Match3Game.Instance.BombWaveCurve);
                    Transform spineTransform = displayChip.m_spine.SpineObj.transform;
                    Vector3 bombPos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(bombPosition);
                    Vector3 cellPos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(cell);
                    Vector3 direction = (cellPos - bombPos).normalized;
                    float distance = Vector2.Distance(cellPos, bombPos);
                    // The push shrinks with distance. For a neighbour cell at 1.12 units it is 0.8
                    // / 1.12 ≈ 0.71 units, and for a cell two away it is about 0.36.
                    Vector3 pushPos = cellPos + direction * 0.8f / distance;
                    pushPos = displayChip.transform.InverseTransformPoint(pushPos);
                    cellPos = Vector3.zero;
                    GameObject curveObject = Match3Game.Instance.BombWaveCurve;
                    AnimationCurve curve = curveObject.GetComponent<CurveValue>().curve;
                    Vector3[] path = new Vector3[] { spineTransform.localPosition, pushPos, cellPos };
                    // This path starts on the same spine transform, with the same values, right
                    // after PlayAffectByWaveAnim above.
                    spineTransform.DOLocalPath(path, 1f, PathType.Linear, PathMode.Ignore, 10, null).SetEase(curve);
                }
            }
            PlayCellHighLightAnim(GetPos(cell.Pos));
        }

        private void OnBonusRocketRocket(Position pos, ICellChip chip1, ICellChip chip2, Position posLeft, Position posRight, Position posTop, Position posBottom)
        {
            RocketEffect.OnRocketRocketEffect(pos, chip1, chip2, posLeft, posRight, posTop, posBottom);
        }

        private void OnBonusBombBombCombine(Position pos, ICellChip chip1, ICellChip chip2)
        {
            BombEffect.OnBombBombEffect(pos, chip1, chip2);
        }

        /// <summary>
        /// Spawns a board decoration that has no board chip of its own. A new ChipBase is built
        /// from the type's data to serve as its DisplayContent key. The display is rotated to the
        /// gravity side and can be shifted half a cell toward it. Returns null when the spawner
        /// yields nothing.
        /// </summary>
        public DisplayChip SpawnChipToChessBoard(EChipType chipType, ESide gravity, Position cellPosition, bool IsImageCenter)
        {
            PBChip chipData = LevelController.GetChipByType(chipType);
            ChipBase chip = new ChipBase(chipData, 1);
            DisplayChip displayChip = SingletonDestroyOnLoad<Spawner>.Inst.SpawnChip(chip, string.Empty);
            if (displayChip != null)
            {
                displayChip.Spawn();
                Vector3 pos = GetPos(cellPosition);
                float angle = 0f;
                // Rotation by gravity: top 180°, right 90°, bottom 0°, left -90°. Any other side
                // keeps 0°.
                switch (gravity)
                {
                    case ESide.Side_Top:
                        angle = 180f;
                        break;
                    case ESide.Side_Right:
                        angle = 90f;
                        break;
                    case ESide.Side_Bottom:
                        angle = 0f;
                        break;
                    case ESide.Side_Left:
                        angle = -90f;
                        break;
                }
                // The shift is half a cell along world axes toward the gravity side. For right
                // gravity with CellSize 1.12 it adds (0.56, 0, 0).
                if (IsImageCenter)
                {
                    switch (gravity)
                    {
                        case ESide.Side_Top:
                            pos += Vector3.up * CellSize * 0.5f;
                            break;
                        case ESide.Side_Right:
                            pos += Vector3.right * CellSize * 0.5f;
                            break;
                        case ESide.Side_Bottom:
                            pos += Vector3.down * CellSize * 0.5f;
                            break;
                        case ESide.Side_Left:
                            pos += Vector3.left * CellSize * 0.5f;
                            break;
                    }
                }
                SingletonDestroyOnLoad<DisplayContent>.Inst.AddChipObj(chip, displayChip);
                displayChip.MoveController.ImmediatelyMoveTo(pos);
                displayChip.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
            }
            return displayChip;
        }

        /// <summary>
        /// A positive show_layer gets X × Y added, so show_layer 20 at (2,3) gives 26. A zero
        /// show_layer is returned unchanged.
        /// </summary>
        public int GetSortLayer(ICellChip chip, Position position)
        {
            if (chip.Data.show_layer > 0u)
            {
                int offset = position.X * position.Y;
                return (int)chip.Data.show_layer + offset;
            }
            return (int)chip.Data.show_layer;
        }

        /// <summary>
        /// Fractional version for in-between positions. The product is rounded up, so (1.5, 2.5)
        /// adds ceil(3.75) = 4.
        /// </summary>
        public int GetSortLayer(ICellChip chip, float x, float y)
        {
            if (chip.Data.show_layer > 0u)
            {
                int offset = Mathf.CeilToInt(x * y);
                return (int)chip.Data.show_layer + offset;
            }
            return (int)chip.Data.show_layer;
        }

        /// <summary>
        /// Shows a one-second cell highlight. When the spine loads, it is set to layer 5 on
        /// ChessBoard, made fully transparent, faded in over 1 s along its CurveValue curve, and
        /// returned to the pool after 1 s. The position is set on the returned instance straight
        /// after the request.
        /// </summary>
        public void PlayCellHighLightAnim(Vector3 pos)
        {
            SpineInstance highLight = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance("cell_high_light", ESpineType.Other, LayerMask.NameToLayer("ChessBoard"), new SpineInstance.SpineLoadedComplete(spineSystem =>
            {
                spineSystem.SetSortLayer(5, "ChessBoard", null);
                GameObject spineObj = spineSystem.SpineObj;
                Renderer renderer = spineObj.GetComponent<Renderer>();
                CurveValue curveValue = spineObj.GetComponent<CurveValue>();
                renderer.material.color = new Color(1f, 1f, 1f, 0f);
                renderer.material.DOKill(false);
                renderer.material.DOFade(1f, 1f).SetEase(curveValue.curve);
                MonoBehaviourSingle<SpineManager>.instance.AddCache(spineSystem, 1f, true);
            }));
            highLight.SetPostion(pos);
        }

        /// <summary>
        /// Turns the CurveValue on a GameObject into an AnimationCurve. A missing object or
        /// component leaves the curve null, and the tween then keeps its default ease.
        /// </summary>
        public Tweener PlayAffectByWaveAnim(DisplayChip chipScript, Position center, Position targetPos, float during = 1f, float strength = 0.8f, GameObject goCurve = null)
        {
            AnimationCurve curve = null;
            if (goCurve != null)
            {
                CurveValue curveValue = goCurve.GetComponent<CurveValue>();
                if (curveValue != null)
                {
                    curve = curveValue.curve;
                }
            }
            return PlayAffectByWaveAnim(chipScript, center, targetPos, during, strength, curve);
        }

        /// <summary>
        /// Ripple: the spine moves from its current local position to a push point, then back to
        /// local zero, on a linear path. The push point lies along the line from center to target,
        /// strength / distance past the target, so farther cells move less. With strength 0.8 one
        /// cell away it moves 0.71 units. Center must differ from target, because the distance is a
        /// divisor.
        /// </summary>
        public Tweener PlayAffectByWaveAnim(DisplayChip chipScript, Position center, Position targetPos, float during = 1f, float strength = 0.8f, AnimationCurve curve = null)
        {
            Transform spineTransform = chipScript.m_spine.SpineObj.transform;
            Vector3 centerPos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(center);
            Vector3 targetWorldPos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(targetPos);
            Vector3 direction = (targetWorldPos - centerPos).normalized;
            float distance = Vector2.Distance(targetWorldPos, centerPos);
            Vector3 pushPos = targetWorldPos + direction * strength / distance;
            // The push point is turned into the display chip's local space, while the path runs on
            // the spine's own transform.
            pushPos = chipScript.transform.InverseTransformPoint(pushPos);
            targetWorldPos = Vector3.zero;
            Vector3[] path = new Vector3[] { spineTransform.localPosition, pushPos, targetWorldPos };
            TweenerCore<Vector3, DG.Tweening.Plugins.Core.PathCore.Path, PathOptions> tween = spineTransform.DOLocalPath(path, during, PathType.Linear, PathMode.Ignore, 10, null);
            if (curve != null)
            {
                tween.SetEase(curve);
            }
            return tween;
        }
    }
}
