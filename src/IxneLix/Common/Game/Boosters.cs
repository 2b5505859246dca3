/*
 * Applies booster products to a level. Each product's items are looked up in BoostersConfigManager
 * and, by their configured type, spawn chips on chessBoard cells, add moves to the current level
 * goal, or register an enhancement on the board. UseFrontBoosters applies every product given to
 * the constructor. AddSteps applies one product per call and counts the calls, so the next call
 * can fetch a different product, and items applied that way are also tallied in LevelController's
 * AddBoosters table.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class Boosters : PBDataHandler<List<PBBoostersProduct>>
    {
        ChessBoard chessBoard;

        public Boosters(List<PBBoostersProduct> data, ChessBoard chessBoard) : base(data)
        {
            this.chessBoard = chessBoard;
        }

        /// <summary>
        /// Number of AddSteps(product) calls so far; it starts at 0 and selects which add-steps
        /// product the parameterless AddSteps fetches.
        /// </summary>
        public int addStepsTimes { get; private set; }

        /// <summary>
        /// Returns false if no booster used.
        /// </summary>
        /// <returns></returns>
        public bool UseFrontBoosters()
        {
            // Null or empty data means nothing is applied; otherwise true is returned after every
            // product is processed, even when an item found no cells to act on.
            if (Data == null || Data.Count == 0)
            {
                return false;
            }
            foreach (var booster in Data)
            {
                UseBoosters(booster, eUseBoosterType.FrontBooster);
            }
            return true;
        }

        public void UseInLevelBoosters(int boostersId)
        {

        }

        public void AddSteps()
        {
            // The lookup is keyed by how many times steps were already added, so the first
            // purchase uses key 0 and the second uses key 1.
            var product = BoostersConfigManager.Instance.GetAddStepsProducts(addStepsTimes);
            AddSteps(product);
        }

        public void AddSteps(PBBoostersProduct product)
        {
            UseBoosters(product, eUseBoosterType.AddStep);
            addStepsTimes++;
        }

        void UseBoosters(PBBoostersProduct product, eUseBoosterType type)
        {
            for (int i = 0; i < product.items.Count; i++)
            {
                var boosterItem = product.items[i];
                var boosterItemConfig = BoostersConfigManager.Instance.GetItem(boosterItem.item_id);
                if (boosterItemConfig.type == EBoostersType.Bonus)
                {
                    // Candidate cells come from the board, given the item's number and whether
                    // this is an add-step use; an empty result means this item spawns nothing.
                    var cells = chessBoard.GetFrontBoosterVaildCells(boosterItem.number, type == eUseBoosterType.AddStep);
                    if (cells.Count > 0)
                    {
                        foreach (var cell in cells)
                        {
                            var chipId = (uint)boosterItemConfig.chip_id;
                            // Destroyable chips are cleared first so the spawned chip takes over
                            // the cell.
                            if (cell.HasDestroyableChips)
                            {
                                cell.Destroy(new CellDestroyParam(eCellDestroyType.DestroyByFrontBooster, false), null);
                            }
                            cell.SpawnChip(LevelController.GetChipData(chipId), 0, eSpawnType.Default);
                            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellUseBooster(eBoosterType.Front_RocketBomb, cell, null, true);
                        }
                    }
                }
                else if(boosterItemConfig.type == EBoostersType.AddStep)
                {
                    SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.AddSteps((uint)(boosterItem.number));
                    SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellUseBooster(eBoosterType.Front_Add3Steps, null, null, true);
                }
                else if(boosterItemConfig.type == EBoostersType.Enhance_bonus_effect)
                {
                    int rocketId = boosterItemConfig.chip_id;
                    chessBoard.AddEnhance(rocketId, boosterItem.number);
                }


                // Add-step uses accumulate each item's number under its item id string; for
                // example, two uses of item 5 with number 3 leave "5" at 6.
                if (type == eUseBoosterType.AddStep)
                {
                    if (!SingletonDestroyOnLoad<LevelController>.Inst.AddBoosters.ContainsKey(boosterItem.item_id.ToString()))
                    {
                        SingletonDestroyOnLoad<LevelController>.Inst.AddBoosters.Add(boosterItem.item_id.ToString(), boosterItem.number);
                    }
                    else
                    {
                        SingletonDestroyOnLoad<LevelController>.Inst.AddBoosters[boosterItem.item_id.ToString()] += boosterItem.number;
                    }
                }
            }
        }

        public enum eUseBoosterType
        {
            FrontBooster,
            AddStep
        }
    }
}
