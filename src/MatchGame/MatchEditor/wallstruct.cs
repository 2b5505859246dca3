/*
 * Pairs a SpineInstance placed on a wall with an integer level, and the constructor assigns both
 * fields.
 */
using IxneLix.Common;
using IxneLix.Common.Config;
using UnityEngine;
using MatchGame;

namespace MatchGame.MatchEditor
{
    public struct wallstruct
    {
        public SpineInstance m_obj; // 墙壁上的物件 
        public int m_level; // 墙壁上的等级
        public wallstruct(SpineInstance _a, int _b)
        {
            this.m_obj = _a;
            this.m_level = _b;
        }
    }
}
