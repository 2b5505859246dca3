/*
 * Holds one character's AI tables, taken from a CharacterNode, and turns each table into a
 * weighted random pick. Every Get method draws an integer from 0 to 99 and walks its list,
 * subtracting each entry's m_Rate until the draw falls below one, so the rates act as percentages.
 * If the list runs out first, a fixed fallback is returned. CharacterBase builds one instance per
 * character in RegisterAIConfig, uses waitTime as its idle timer threshold, and calls these
 * methods when it chooses free or tapped behaviour.
 */
using System.Collections.Generic;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using TaskLogic;
using UnityEngine;

/// <summary>
/// 管理一个角色的AI逻辑
/// </summary>
public class AIManager
{
    /// <summary>
    /// Seconds of visible idle time that CharacterBase accumulates before it asks for a new free
    /// action.
    /// </summary>
    public float waitTime;

    private List<AvailableAction> actions;
    private List<AvailableAnim> anims;
    private List<AvailableGreet> greets;
    private List<AvailablePoint> points;
    private List<TappedAction> tappeds;

    private CharacterBase character;

    public AIManager(CharacterNode node, CharacterBase charac)
    {
        actions = node.m_AvailableActions;
        anims = node.m_AvailableAnim;
        greets = node.m_AvailableGreet;
        points = node.m_AvailablePoint;
        tappeds = node.m_TappedAction;
        character = charac;
        waitTime = node.m_ActionTime;
    }

    public ActionType GetFreeAction()
    {
        // Example: with rates 30, 50 and 20, a draw of 65 fails the first entry (65 ≥ 30), leaving
        // 35, which is below 50, so the second entry wins. Rates that sum to less than 100 leave
        // the remainder to ActionType.Static.
        var rand = GetRandomValue(100);
        foreach (var action in actions)
        {
            if (rand < action.m_Rate)
            {
                return action.m_Action;
            }
            rand -= action.m_Rate;
        }
        return ActionType.Static;
    }

    public string GetAnimation()
    {
        var rand = GetRandomValue(100);
        foreach (var anim in anims)
        {
            if (rand < anim.m_Rate)
            {
                return anim.m_AnimName;
            }
            rand -= anim.m_Rate;
        }
        return null;
    }

    public string GetGreet()
    {
        var rand = GetRandomValue(100);
        foreach (var greet in greets)
        {
            if (rand < greet.m_Rate)
            {
                return greet.m_Sentence;
            }
            rand -= greet.m_Rate;
        }
        return null;
    }

    public TappedAction GetTappedAction()
    {
        var rand = GetRandomValue(100);
        foreach (var action in tappeds)
        {
            if (rand < action.m_Rate)
            {
                return action;
            }
            rand -= action.m_Rate;
        }
        return null;
    }

    public Vector2 GetNavPoint()
    {
        var rand = GetRandomValue(100);
        foreach (var point in points)
        {
            var trans = MonoBehaviourSingle<NavigationPointManager>.GetInstance().GetNavPoint(point.m_PiontId);
            // A point is skipped when its transform is missing or lies within 0.1 units of the
            // character, but its rate is still subtracted below, so its share falls through to
            // later entries or to the current position.
            if (trans != null && rand < point.m_Rate && Vector2.Distance(character.transform.position, trans.position)>0.1f)
            {
                return trans.position;
            }
            rand -= point.m_Rate;
        }
        return character.transform.position;
    }

    private int GetRandomValue(int count)
    {
        // Random.Range with int arguments excludes the maximum, so a count of 100 yields 0 to 99.
        return Random.Range(0, count);
    }
}
