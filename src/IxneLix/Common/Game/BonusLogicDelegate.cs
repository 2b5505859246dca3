/*
 * Serves as a central hub for match-3 bonus events. Game logic calls a Raise method, which passes
 * its arguments unchanged to the handlers attached to the matching event. Listeners subscribe
 * through the public events. The class holds no state besides the handler lists, so it neither
 * computes nor checks anything: what each argument means is set by the callers and by the delegate
 * types. C# events can only be invoked from inside their declaring class, so the Raise methods are
 * the only way other code can fire them.
 */
using IxneLix.Common.Config;
using System;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// The generic base is given this class itself as its type argument. All subscriptions live on
    /// one object, so a handler only hears raises made on the same instance it subscribed to.
    /// </summary>
    public class BonusLogicDelegate : SingletonDestroyOnLoad<BonusLogicDelegate>
    {
        /// <summary>
        /// Does nothing. Every event field starts out null (no handlers) until something
        /// subscribes.
        /// </summary>
        public BonusLogicDelegate()
        {
        }

        #region BombBonus
        /// <summary>
        /// The delegate types for this region are declared elsewhere. Their argument lists can be
        /// read from the Raise methods below; for example, a bomb fire carries position, chip,
        /// affected cells and the big-explosion flag.
        /// </summary>
        public event BonusBombFire OnBonusBombFire;
        public event BonusRainbowFireWithBonus OnBonusRainbowFireWithBonus;
        /// <summary>
        /// Uses the same BonusRainbowFireWithBonus delegate type as the event above, so one handler
        /// method can be attached to both. It is raised by RaiseBonusRainbowFireWithRainbow.
        /// </summary>
        public event BonusRainbowFireWithBonus OnBonusRainbowFireWithRainbow;
        public event BonusBombFireEffect OnBonusBombFireEffect;
        #endregion

        #region RainbowBonus
        public event BonusRainbowFire OnBonusRainbowFire;
        public event BonusRainbowLightning OnBonusRainbowLightning;
        /// <summary>
        /// Unlike its neighbours, the name has no Bonus prefix. It is raised by
        /// RaiseBonusRainbowLightningWithBonus, so subscribers must attach under this exact name.
        /// </summary>
        public event RainbowLightningWithBonus OnRainbowLightningWithBonus;
        public event BonusRainbowEndEffect OnBonusRainbowEndEffect;
        public event BonusRainbowEndEffectWithBonus OnBonusRainbowEndEffectWithBonus;
        #endregion

        #region KiteBonus
        public event BonusKiteFire OnBonusKiteFire;
        public event BonusKiteFireWithBonus OnBonusKiteFireWithBonus;
        public event BonusKiteFireEnd OnBonusKiteFireEnd;
        public event BonusKiteFly OnBonusKiteFly;
        public event BonusKiteEndEffect OnBonusKiteEndEffect;
        public event BonusKiteEndEffectWithBonus OnBonusKiteEndEffectWithBonus;
        #endregion

        #region HRoketBonus
        public event BonusHRoketFire OnBonusHRoketFire;
        public event BonusHRoketEffect OnBonusHRoketEffect;
        #endregion

        #region VRocketBonus
        public event BonusVRoketFire OnBonusVRoketFire;
        public event BonusVRoketEffect OnBonusVRoketEffect;
        #endregion

        #region Rocket
        public event BonusRocketRocketEffect OnBonusRocketRocket;
        #endregion

        #region Swap
        public event BonusKiteBombCombine OnBonusKiteBombCombine;
        public event BonusBombBombCombine OnBonusBombBombCombine;
        public event BonusRainbowBombCombine OnBonusRainbowBombCombine;
        public event BonusRainbowKiteCombine OnBonusRainbowKiteCombine;
        public event BonusKiteKiteCombine OnBonusKiteKiteCombine;
        public event BonusRainbowRainbowCombine OnBonusRainbowRainbowCombine;
        public event BonusVRocketKiteCombine OnBonusVRocketKiteCombine;
        /// <summary>
        /// The delegate type is BonusVRocketBombCombine, but the event and its raiser use the plain
        /// Rocket name. Its raise passes a position and two chips, whereas the HRocket-bomb combine
        /// below passes two cells.
        /// </summary>
        public event BonusVRocketBombCombine OnBonusRocketBombCombine;
        public event BonusVRocketRainbowCombine OnBonusVRocketRainbowCombine;
        public event BonusVRocketVRocketCombine OnBonusVRocketVRocketCombine;
        public event BonusVRocketHRocketCombine OnBonusVRocketHRocketCombine;
        public event BonusHRocketKiteCombine OnBonusHRocketKiteCombine;
        public event BonusHRocketBombCombine OnBonusHRocketBombCombine;
        public event BonusHRocketRainbowCombine OnBonusHRocketRainbowCombine;
        public event BonusHRocketHRocketCombine OnBonusHRocketHRocketCombine;
        #endregion

        /// <summary>
        /// Handlers receive the swap type first, then the two positions in the order the caller
        /// supplied.
        /// </summary>
        public event Action<eSwapType, Position, Position> OnBonusSwap;
        /// <summary>
        /// The BonusTriggerList argument can arrive as null, because RaiseBonusTrigger defaults it
        /// to null.
        /// </summary>
        public event Action<Position, BonusTriggerList> OnBonusTrigger;
        public event Action<MatchResult> OnBonusSpawnByMatch;

        public event Action<ICell, Position> OnBonusBombFireWave;

        /// <summary>
        /// Every Raise method follows this pattern. The null check makes a raise with no
        /// subscribers a no-op. Otherwise the multicast delegate runs its handlers synchronously,
        /// in subscription order. If one handler throws, the remaining handlers are skipped and the
        /// exception reaches the caller of the Raise method.
        /// </summary>
        public void RaiseBonusBombFireWave(ICell cell, Position bombPosition)
        {
            if (OnBonusBombFireWave != null)
            {
                OnBonusBombFireWave(cell, bombPosition);
            }
        }

        /// <summary>
        /// Forwards the MatchResult as is. Any handler that changes it changes the object later
        /// handlers see, since all of them receive the same reference.
        /// </summary>
        public void RaiseBonusSpawnByMatch(MatchResult result)
        {
            if (OnBonusSpawnByMatch != null)
            {
                OnBonusSpawnByMatch(result);
            }
        }

        public void RaiseBonusSwap(eSwapType swapType, Position pos1, Position pos2)
        {
            if (OnBonusSwap != null)
            {
                OnBonusSwap(swapType, pos1, pos2);
            }
        }

        /// <summary>
        /// Calling RaiseBonusTrigger(pos) without a list delivers (pos, null) to handlers, so
        /// subscribers must handle a null trigger list.
        /// </summary>
        public void RaiseBonusTrigger(Position chip, BonusTriggerList triggerList = null)
        {
            if (OnBonusTrigger != null)
            {
                OnBonusTrigger(chip, triggerList);
            }
        }

        /// <summary>
        /// The affectCells array is not checked. A null or empty array reaches the handlers exactly
        /// as passed, along with the isBigExplode flag.
        /// </summary>
        public void RaiseBonusBombFire(Position pos, ICellChip chip, ICell[] affectCells, bool isBigExplode)
        {
            if (OnBonusBombFire != null)
            {
                OnBonusBombFire(pos, chip, affectCells, isBigExplode);
            }
        }

        /// <summary>
        /// Takes no chip, unlike RaiseBonusBombFire. Effect listeners get only the position, the
        /// cells and the size flag.
        /// </summary>
        public void RaiseBonusBombFireEffect(Position pos, ICell[] affectCells, bool isBigExplode)
        {
            if (OnBonusBombFireEffect != null)
            {
                OnBonusBombFireEffect(pos, affectCells, isBigExplode);
            }
        }

        public void RaiseBonusRainbowFire(Position pos, ICellChip chip)
        {
            if (OnBonusRainbowFire != null)
            {
                OnBonusRainbowFire(pos, chip);
            }
        }

        public void RaiseBonusRainbowFireWithBonus(Position pos, ICellChip chip)
        {
            if (OnBonusRainbowFireWithBonus != null)
            {
                OnBonusRainbowFireWithBonus(pos, chip);
            }
        }

        /// <summary>
        /// animFrame is a frame count chosen by the caller and forwarded untouched. This class does
        /// no timing itself.
        /// </summary>
        public void RaiseBonusRainbowLightning(Position pos, ICellChip chip, ICell targetCell, int animFrame)
        {
            if (OnBonusRainbowLightning != null)
            {
                OnBonusRainbowLightning(pos, chip, targetCell, animFrame);
            }
        }

        /// <summary>
        /// Fires OnRainbowLightningWithBonus, the one event whose name does not match its Raise
        /// method after the "Raise" prefix.
        /// </summary>
        public void RaiseBonusRainbowLightningWithBonus(Position pos, ICellChip chip, ICell targetCell, int animFrame, EBonusType bonusType)
        {
            if (OnRainbowLightningWithBonus != null)
            {
                OnRainbowLightningWithBonus(pos, chip, targetCell, animFrame , bonusType);
            }
        }

        public void RaiseBonusRainbowEndEffect(Position pos, ICellChip chip, ICell[] affectCells, int animFrame)
        {
            if (OnBonusRainbowEndEffect != null)
            {
                OnBonusRainbowEndEffect(pos, chip, affectCells, animFrame);
            }
        }

        /// <summary>
        /// Same argument list as RaiseBonusRainbowEndEffect, but it fires a separate event, so the
        /// two end-effect variants reach different handlers.
        /// </summary>
        public void RaiseBonusRainbowEndEffectWithBonus(Position pos, ICellChip chip, ICell[] affectCells, int animFrame)
        {
            if (OnBonusRainbowEndEffectWithBonus != null)
            {
                OnBonusRainbowEndEffectWithBonus(pos, chip, affectCells, animFrame);
            }
        }

        /// <summary>
        /// Fires the event that shares its delegate type with OnBonusRainbowFireWithBonus.
        /// </summary>
        public void RaiseBonusRainbowFireWithRainbow(Position pos, ICellChip chip)
        {
            if (OnBonusRainbowFireWithRainbow != null)
            {
                OnBonusRainbowFireWithRainbow(pos, chip);
            }
        }

        /// <summary>
        /// chip1 and chip2 are forwarded in the order given. Handlers cannot tell which chip
        /// started the kite unless the caller keeps the order consistent.
        /// </summary>
        public void RaiseBonusKiteFire(Position pos, ICellChip chip1, ICellChip chip2)
        {
            if (OnBonusKiteFire != null)
            {
                OnBonusKiteFire(pos, chip1, chip2);
            }
        }

        public void RaiseBonusKiteFireWithBonus(Position pos, ICellChip chip1, ICellChip chip2)
        {
            if (OnBonusKiteFireWithBonus != null)
            {
                OnBonusKiteFireWithBonus(pos, chip1, chip2);
            }
        }

        public void RaiseBonusKiteFireEnd(Position pos, ICellChip chip1, ICellChip chip2)
        {
            if (OnBonusKiteFireEnd != null)
            {
                OnBonusKiteFireEnd(pos, chip1, chip2);
            }
        }

        /// <summary>
        /// The bonusType and flyFrame values chosen by the caller describe the flight; they are
        /// forwarded as is.
        /// </summary>
        public void RaiseBonusKiteFly(Position pos, ICell targetCell, EBonusType bonusType, int flyFrame)
        {
            if (OnBonusKiteFly != null)
            {
                OnBonusKiteFly(pos, targetCell, bonusType, flyFrame);
            }
        }

        public void RaiseBonusKiteEndEffect(Position pos, ICell targetCell)
        {
            if (OnBonusKiteEndEffect != null)
            {
                OnBonusKiteEndEffect(pos, targetCell);
            }
        }

        public void RaiseBonusKiteEndEffectWithBonus(Position pos, ICell targetCell, EBonusType bonusType)
        {
            if (OnBonusKiteEndEffectWithBonus != null)
            {
                OnBonusKiteEndEffectWithBonus(pos, targetCell, bonusType);
            }
        }

        /// <summary>
        /// posLeft and posRight are computed by the caller. Handlers receive them as given, with no
        /// bounds check here.
        /// </summary>
        public void RaiseBonusHRoketFire(Position pos, ICellChip chip, Position posLeft, Position posRight)
        {
            if (OnBonusHRoketFire != null)
            {
                OnBonusHRoketFire(pos, chip, posLeft, posRight);
            }
        }

        public void RaiseBonusHRoketEffect(Position pos, Position posLeft, Position posRight)
        {
            if (OnBonusHRoketEffect != null)
            {
                OnBonusHRoketEffect(pos, posLeft, posRight);
            }
        }

        /// <summary>
        /// Vertical counterpart of RaiseBonusHRoketFire: the endpoints are top and bottom instead
        /// of left and right.
        /// </summary>
        public void RaiseBonusVRoketFire(Position pos, ICellChip chip, Position posTop, Position posBottom)
        {
            if (OnBonusVRoketFire != null)
            {
                OnBonusVRoketFire(pos, chip, posTop, posBottom);
            }
        }

        public void RaiseBonusVRoketEffect(Position pos, Position posTop, Position posBottom)
        {
            if (OnBonusVRoketEffect != null)
            {
                OnBonusVRoketEffect(pos, posTop, posBottom);
            }
        }

        /// <summary>
        /// Carries both rocket axes as four endpoints in the fixed order left, right, top, bottom.
        /// All of them are Position, so swapping two arguments would compile and silently swap
        /// directions for every handler.
        /// </summary>
        public void RaiseBonusRocketRocket(Position pos, ICellChip chip1, ICellChip chip2, Position posLeft, Position posRight, Position posTop, Position posBottom)
        {
            if (OnBonusRocketRocket != null)
            {
                OnBonusRocketRocket(pos, chip1, chip2, posLeft, posRight, posTop, posBottom);
            }
        }

        /// <summary>
        /// Combine raises that take cells forward cell0 and cell1 in the caller's order. Nothing
        /// here sorts them by bonus type.
        /// </summary>
        public void RaiseBonusKiteBombCombine(ICell cell0, ICell cell1)
        {
            if (OnBonusKiteBombCombine != null)
            {
                OnBonusKiteBombCombine(cell0, cell1);
            }
        }

        /// <summary>
        /// Unlike most combine raises, which take two cells, this one takes a position and two
        /// chips.
        /// </summary>
        public void RaiseBonusBombBombCombine(Position pos, ICellChip chip1, ICellChip chip2)
        {
            if (OnBonusBombBombCombine != null)
            {
                OnBonusBombBombCombine(pos, chip1, chip2);
            }
        }

        public void RaiseBonusRainbowBombCombine(ICell cell0, ICell cell1)
        {
            if (OnBonusRainbowBombCombine != null)
            {
                OnBonusRainbowBombCombine(cell0, cell1);
            }
        }

        public void RaiseBonusRainbowKiteCombine(ICell cell0, ICell cell1)
        {
            if (OnBonusRainbowKiteCombine != null)
            {
                OnBonusRainbowKiteCombine(cell0, cell1);
            }
        }

        public void RaiseBonusKiteKiteCombine(ICell cell0, ICell cell1)
        {
            if (OnBonusKiteKiteCombine != null)
            {
                OnBonusKiteKiteCombine(cell0, cell1);
            }
        }

        /// <summary>
        /// The only combine raise that carries both a position with two chips and the two cells.
        /// </summary>
        public void RaiseBonusRainbowRainbowCombine(Position pos, ICellChip chip1, ICellChip chip2, ICell cell0, ICell cell1)
        {
            if (OnBonusRainbowRainbowCombine != null)
            {
                OnBonusRainbowRainbowCombine(pos, chip1, chip2, cell0, cell1);
            }
        }

        public void RaiseBonusVRocketKiteCombine(ICell cell0, ICell cell1)
        {
            if (OnBonusVRocketKiteCombine != null)
            {
                OnBonusVRocketKiteCombine(cell0, cell1);
            }
        }

        /// <summary>
        /// Fires OnBonusRocketBombCombine with a position and two chips. The HRocket-bomb raise
        /// below takes two cells instead.
        /// </summary>
        public void RaiseBonusRocketBombCombine(Position pos, ICellChip chip1, ICellChip chip2)
        {
            if (OnBonusRocketBombCombine != null)
            {
                OnBonusRocketBombCombine(pos, chip1, chip2);
            }
        }

        public void RaiseBonusVRocketRainbowCombine(ICell cell0, ICell cell1)
        {
            if (OnBonusVRocketRainbowCombine != null)
            {
                OnBonusVRocketRainbowCombine(cell0, cell1);
            }
        }

        public void RaiseBonusVRocketVRocketCombine(ICell cell0, ICell cell1)
        {
            if (OnBonusVRocketVRocketCombine != null)
            {
                OnBonusVRocketVRocketCombine(cell0, cell1);
            }
        }

        public void RaiseBonusVRocketHRocketCombine(ICell cell0, ICell cell1)
        {
            if (OnBonusVRocketHRocketCombine != null)
            {
                OnBonusVRocketHRocketCombine(cell0, cell1);
            }
        }

        public void RaiseBonusHRocketKiteCombine(ICell cell0, ICell cell1)
        {
            if (OnBonusHRocketKiteCombine != null)
            {
                OnBonusHRocketKiteCombine(cell0, cell1);
            }
        }

        /// <summary>
        /// Takes cells, so its handlers get a different argument shape from the rocket-bomb combine
        /// above.
        /// </summary>
        public void RaiseBonusHRocketBombCombine(ICell cell0, ICell cell1)
        {
            if (OnBonusHRocketBombCombine != null)
            {
                OnBonusHRocketBombCombine(cell0, cell1);
            }
        }

        public void RaiseBonusHRocketRainbowCombine(ICell cell0, ICell cell1)
        {
            if (OnBonusHRocketRainbowCombine != null)
            {
                OnBonusHRocketRainbowCombine(cell0, cell1);
            }
        }

        /// <summary>
        /// Like the other rocket combines, it passes the two swapped cells straight through to
        /// handlers.
        /// </summary>
        public void RaiseBonusHRocketHRocketCombine(ICell cell0, ICell cell1)
        {
            if (OnBonusHRocketHRocketCombine != null)
            {
                OnBonusHRocketHRocketCombine(cell0, cell1);
            }
        }
    }
}
