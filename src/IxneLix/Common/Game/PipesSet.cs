/*
 * Links pipe chips into flows from water sources toward flowerbeds. InitPipesLink first marks
 * sources, then walks upstream from each flowerbed's first pipes, recording each pipe's upstream
 * neighbors in prePipes and its flow Direction. It then walks prePipes again to tag every pipe on
 * the way with that flowerbed. IsStable reports whether every pipe has stopped flowing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class PipesSet
    {
        List<ChipPipes> pipesList = new List<ChipPipes>();
        List<ChipFlowerbed> flowerbedList = new List<ChipFlowerbed>();


        public void Add(ChipPipes chip)
        {
            this.pipesList.Add(chip);
        }
        public void Add(ChipFlowerbed chip)
        {
            this.flowerbedList.Add(chip);
        }

        public void Remove(ChipPipes chip)
        {
            this.pipesList.Remove(chip);
        }
        public void Remove(ChipFlowerbed chip)
        {
            this.flowerbedList.Remove(chip);
        }

        public void InitPipesLink()
        {
            // Sources are marked before the walks, because both walks stop at any pipe reporting
            // IsWaterSource.
            List<ChipPipes> waterSourceList = FindWaterSource();
            foreach (ChipPipes chip in waterSourceList)
            {
                Debug.Log("xxxx WaterSource Pos:" + chip.Cell.Pos);
                chip.SetAsWaterSource();
            }

            foreach (ChipFlowerbed flower in this.flowerbedList)
            {
                List<ChipPipes> firstList = flower.GetFirstPipes();
                foreach (ChipPipes chip in firstList)
                {
                    RecusiveInitPipesPrePipes2(chip, null, null);
                    RecusiveInitPipesFlowerbed(chip, null, flower);
                }
            }
        }

        private List<ChipPipes> FindWaterSource()
        {
            List<ChipPipes> chipList = new List<ChipPipes>();

            foreach (ChipPipes chip in pipesList)
            {
                if (IsWaterSource(chip))
                {
                    chipList.Add(chip);
                }
            }
            return chipList;
        }

        void RecusiveInitPipesPrePipes(ChipPipes curPipes, ChipPipes prePipes, List<ChipPipes> prePipesList)
        {
            if (curPipes == null)
            {
                return;
            }

            List<ChipPipes> list = curPipes.GetLinkedPipes();
            foreach (ChipPipes chip in list)
            {
                if (chip == prePipes)
                {
                    continue;
                }

                if (prePipesList != null && prePipesList.Contains(chip))
                {
                    continue;
                }

                if (!chip.prePipes.Contains(curPipes))
                {
                    chip.prePipes.Add(curPipes);
                    chip.Direction = -GetDirection(chip, curPipes);
                }

                RecusiveInitPipesPrePipes(chip, curPipes, list);
            }
        }

        /// <summary>
        /// Treats every linked pipe except the one it came from as upstream of curPipes, then
        /// continues from it. Pipes in prePipesList, the caller's own link list, are skipped so
        /// siblings are not claimed as upstream of each other.
        /// </summary>
        void RecusiveInitPipesPrePipes2(ChipPipes curPipes, ChipPipes prePipes, List<ChipPipes> prePipesList)
        {
            if (curPipes == null)
            {
                return;
            }

            if (curPipes.IsWaterSource)
            {
                return;
            }

            List<ChipPipes> list = curPipes.GetLinkedPipes();
            foreach (ChipPipes chip in list)
            {
                if (chip == prePipes)
                {
                    continue;
                }

                if (prePipesList != null && prePipesList.Contains(chip))
                {
                    continue;
                }

                if (!curPipes.prePipes.Contains(chip))
                {
                    curPipes.prePipes.Add(chip);
                    // A pipe keeps the first direction it gets, while the upstream pipe is pointed
                    // at curPipes on each new link.
                    if (curPipes.Direction == Vector2.zero)
                    {
                        curPipes.Direction = -GetDirection(curPipes, chip);
                    }
                    chip.Direction = GetDirection(chip, curPipes);
                }

                RecusiveInitPipesPrePipes2(chip, curPipes, list);
            }
        }

        void RecusiveInitPipesFlowerbed(ChipPipes curPipes, ChipPipes prePipes, ChipFlowerbed flowerbed)
        {
            if (curPipes == null)
            {
                return;
            }

            // The flowerbed is added once to both lists, so a pipe shared by two flowerbeds
            // carries both.
            if (!curPipes.flowerbeds.Contains(flowerbed))
            {
                curPipes.flowerbeds.Add(flowerbed);
                curPipes.PersistentFlowerbeds.Add(flowerbed);
            }

            if (curPipes.IsWaterSource)
            {
                return;
            }

            // Follows upstream links only, so the tag spreads from the flowerbed back toward the
            // source.
            foreach (ChipPipes chip in curPipes.prePipes)
            {
                if (chip == prePipes)
                {
                    continue;
                }
                RecusiveInitPipesFlowerbed(chip, curPipes, flowerbed);
            }
        }

        /// <summary>
        /// Returns a unit axis vector from curPipes toward nextPipes along the pipe's own
        /// orientation: Euler 0 uses x, 90 uses y, and any other angle gives zero. Euler 0 with
        /// points (2,3) and (4,3) gives (1,0); equal coordinates give -1.
        /// </summary>
        public Vector2 GetDirection(ChipPipes curPipes, ChipPipes nextPipes)
        {
            Vector2 prePoint = curPipes.Point;
            Vector2 curPoint = nextPipes.Point;

            float dirX = 0;
            float dirY = 0;

            if (curPipes.Euler == 0)
            {
                dirX = curPoint.x > prePoint.x ? 1 : -1;
            }
            else if (curPipes.Euler == 90)
            {
                dirY = curPoint.y > prePoint.y ? 1 : -1;
            }

            return new Vector2(dirX, dirY);
        }

        private bool IsWaterSource(ChipPipes chip)
        {
            List<ChipPipes> list = chip.GetLinkedPipes();
            // A pipe with no links, or with one link and no flowerbed, is an open end and so
            // counts as a source.
            if (list.Count == 0)
            {
                return true;
            }

            if (list.Count == 1 && chip.GetFlowerBed() == null)
            {
                return true;
            }
            return false;
        }

        public bool IsStable()
        {
            foreach (ChipPipes chip in pipesList)
            {
                if (chip.Flowing)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
