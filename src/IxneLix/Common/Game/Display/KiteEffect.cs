/*
 * Drives the display of kite bonuses: the launch, the flight to a target cell with a shadow and a
 * trail, and the cleanup on landing. The private Cached singleton holds the shared state. The kite
 * spine and its animNames row are keyed by start position, and kites in flight are queued by
 * target cell. OnFire records the row and, once the spine loads, the spine. OnFly and
 * OnKiteKiteFly read those entries and attach a FlyingKite mover. OnEndEffect clears them and
 * returns the spines to the SpineManager cache.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using DG.Tweening;
using UnityEngine;
using Spine;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

namespace IxneLix.Common.Game.Display
{
	public class KiteEffect
	{
		/// <summary>
		/// Row 0 is a plain kite, row 1 a kite with a bomb and row 2 a kite with a rocket. The
		/// columns are the launch animation, the flight animation and the animation of the separate
		/// shadow spine. AnimIndex stores the row for each position.
		/// </summary>
		public static readonly string[,] animNames = {
		{ "fire", "path", "path2" },
		{ "fire_K+B", "path_K+B", "path_shadow_K+B" },
		{ "fire_K+R", "path_K+R", "path_shadow_K+R" }
	};

		/// <summary>
		/// Row 0 holds the four direct neighbours and row 1 the cells two steps away in the same
		/// directions; BlastWave treats each row as one wave.
		/// </summary>
		public static readonly Position[,] range = new Position[2, 4] {
		{ new Position(0,1),new Position(0,-1),new Position(-1,0),new Position(1,0) },
		{ new Position(0,2),new Position(0,-2),new Position(-2,0),new Position(2,0) }
	};

		/// <summary>
		/// chip2 is the partner bonus. A bomb selects row 1 and either rocket selects row 2, both
		/// with the combine prefab. No partner or any other type falls back to the flying prefab
		/// and row 0. AnimIndex.Add throws if pos is already a key, so an earlier kite at pos must
		/// be cleared first.
		/// </summary>
		public static void OnFire(Position pos, ICellChip chip1, ICellChip chip2)
		{
			var bonusInfo = chip2;

			SpineInstance kiteSpine = null;
			 string animName = null;
			if (chip2 != null)
			{
				if (bonusInfo.Data.bonus_type == EBonusType.Bonus_Bomb)
				{
					kiteSpine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(Match3Config.KiteCombinePrefab, ESpineType.Other, LayerMask.NameToLayer("ChessBoard"));
					animName = animNames[1,0];
					SingletonDestroyOnLoad<Cached>.Inst.AnimIndex.Add(pos, 1);
				}
				else if (bonusInfo.Data.bonus_type == EBonusType.Bonus_HRocket || bonusInfo.Data.bonus_type == EBonusType.Bonus_VRocket)
				{
					kiteSpine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(Match3Config.KiteCombinePrefab, ESpineType.Other, LayerMask.NameToLayer("ChessBoard"));
					animName = animNames[2, 0];
					SingletonDestroyOnLoad<Cached>.Inst.AnimIndex.Add(pos, 2);
				}
			}
			if (animName == null)
			{
				kiteSpine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(Match3Config.KiteFlyingPrefab, ESpineType.Other, LayerMask.NameToLayer("ChessBoard"));
				animName = animNames[0, 0];
				SingletonDestroyOnLoad<Cached>.Inst.AnimIndex.Add(pos, 0);
			}
			if (kiteSpine != null)
			{
				kiteSpine.SetPostion(SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(pos));
				// Only after the spine loads is the original chip destroyed and the spine stored
				// in SpineKites, so until then AnimIndex has an entry for pos that SpineKites
				// lacks.
				kiteSpine.AddLoadedCallBack(spineSystem => {
					var chip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip1);
					SingletonDestroyOnLoad<Spawner>.Inst.DestroyChipImmediately(chip);
					spineSystem.SetSortLayer(3000, "MatchEffect");
					spineSystem.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);

					SingletonDestroyOnLoad<Cached>.Inst.SpineKites.Add(pos, spineSystem);

					OnFire(pos, spineSystem, animName);
				});

			}
		}

		static void OnFire(Position pos, SpineInstance spine, string animName)
		{
			if (spine == null)
				return;
			// The start position is read before playing, so both event particles spawn where the
			// kite began.
			var sp = spine.transform.position;
			spine.SetSortLayer(100, "MatchEffect");

			spine.AnimationName = animName;
			var entry = spine.Play(animName, false);
			// "fire" spawns the launch particle and starts the blast wave, and "fire2" spawns the
			// bomb trail. Each particle goes to the cache only once it has loaded.
			entry.Event += (TrackEntry trackEntry, Event e) => {
				if (e.Data.Name == "fire")
				{
					var particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.KiteFireEffect, EParticleType.KiteEffect, LayerMask.NameToLayer("MatchEffect"));
					particle.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);
					particle.SetPostion(sp);
					particle.SetRotation(Quaternion.identity);
					particle.AddLoadedCallBack(x => {
						MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(x, 2.0f);
					});

					BlastWave(pos, range);
				}
				if (e.Data.Name == "fire2")
				{
					var particle2 = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.KiteBombTrail, EParticleType.KiteEffect, LayerMask.NameToLayer("MatchEffect"));
					particle2.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);
					particle2.SetPostion(sp);
					particle2.SetRotation(Quaternion.identity);
					particle2.AddLoadedCallBack(x => {
						MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(x, 2.0f);
					});

				}
			};
			entry.Complete += (TrackEntry trackEntry) => {
			};
		}

		public static void OnFireEnd(Position pos, ICellChip chip1, ICellChip chip2)
		{
		}

		/// <summary>
		/// OnFire must have run for pos, since AnimIndex[pos] throws on a missing key. The kite
		/// switches to its row's path animation. A looping shadow spine, sorted 5 below the kite,
		/// is spawned. FlyingKite then moves the kite over flyFrame fixed steps along the speed
		/// curve, for example 30 frames × 0.02 s = 0.6 s. The trail is named "Trail" so that
		/// OnEndEffect can find it.
		/// </summary>
		public static void OnFly(Position pos, ICell targetCell, int flyFrame)
		{
			var tmpPos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(pos);
			SpineInstance spine = null;
			var i = SingletonDestroyOnLoad<Cached>.Inst.AnimIndex[pos];
			if (SingletonDestroyOnLoad<Cached>.Inst.SpineKites.TryGetValue(pos, out spine))
			{
				spine.DelayPlay(0, animNames[i,1], 0);
			}

			var spine2Path = i == 0 ? Match3Config.KiteFlyingPrefab : Match3Config.KiteCombinePrefab;
			var lib = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(spine2Path, ESpineType.Bonus, tmpPos, LayerMask.NameToLayer("MatchEffect"), x=>
				{
					x.Play(animNames[i, 2], true);
					x.SetSortLayer(spine.SortLayer - 5, "MatchEffect");
				});
			lib.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);

			var flyingKite = spine.gameObject.AddComponent<FlyingKite>();
			flyingKite.FromPos = tmpPos;
			flyingKite.DuringTime = flyFrame * Time.fixedDeltaTime;
			flyingKite.TargetPos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(targetCell);
			flyingKite.SpeedCurve = Match3Game.Instance.KiteFlyingCurve.GetComponent<CurveValue>().curve;
			flyingKite.Shadow = lib.gameObject;

			var particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.KiteTrailEffect, EParticleType.KiteTrailEffect, LayerMask.NameToLayer("MatchEffect"), flyingKite.transform.position,flyingKite.transform);
			particle.gameObject.name = "Trail";
		}


		/// <summary>
		/// Reuses the kite cached at pos and removes its entries, or else creates a plain row-0
		/// kite. The kite is then queued under its target cell, where OnEndEffect looks for it.
		/// </summary>
		public static void OnKiteKiteFly(Position pos, ICell targetCell, int flyFrame)
		{
			var tmpPos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(pos);
			SpineInstance spine = null;
			var i = 0;
			if (SingletonDestroyOnLoad<Cached>.Inst.SpineKites.TryGetValue(pos, out spine))
			{
				i = SingletonDestroyOnLoad<Cached>.Inst.AnimIndex[pos];
				SingletonDestroyOnLoad<Cached>.Inst.SpineKites.Remove(pos);
				SingletonDestroyOnLoad<Cached>.Inst.AnimIndex.Remove(pos);
				spine.Play(0,animNames[i,1], true);
			}
			else
			{
				spine = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(Match3Config.KiteFlyingPrefab, ESpineType.Bonus, tmpPos, LayerMask.NameToLayer("MatchEffect"));
				spine.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);
				spine.AddLoadedCallBack(x =>
				{
					x.Play(0, animNames[0, 1], true);
					x.SetSortLayer(3000, "MatchEffect");
				});

			}


			var spine2Path = i == 0 ? Match3Config.KiteFlyingPrefab : Match3Config.KiteCombinePrefab;
			var lib = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(spine2Path, ESpineType.Bonus, tmpPos, LayerMask.NameToLayer("MatchEffect"), x =>
			{
				x.Play(animNames[i, 2], true);
				x.SetSortLayer(spine.SortLayer - 5, "MatchEffect");
			});
			lib.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);

			var flyingKite = spine.gameObject.AddComponent<FlyingKite>();
			flyingKite.FromPos = tmpPos;
			flyingKite.DuringTime = flyFrame * Time.fixedDeltaTime;
			flyingKite.TargetPos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(targetCell);
			flyingKite.SpeedCurve = Match3Game.Instance.KiteFlyingCurve.GetComponent<CurveValue>().curve;
			flyingKite.Shadow = lib.gameObject;

			var particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.KiteTrailEffect, EParticleType.KiteTrailEffect, LayerMask.NameToLayer("MatchEffect"), flyingKite.transform.position, flyingKite.transform);
			particle.gameObject.name = "Trail";

			// Several kites can target one cell; each OnEndEffect call dequeues the oldest.
			Queue<FlyingKite> k;
			if (SingletonDestroyOnLoad<Cached>.Inst.FlyingKites.TryGetValue(targetCell, out k))
			{
				k.Enqueue(flyingKite);
			}
			else
			{
				k = new Queue<FlyingKite>();
				k.Enqueue(flyingKite);
				SingletonDestroyOnLoad<Cached>.Inst.FlyingKites.Add(targetCell, k);
			}
		}

		/// <summary>
		/// Clears the kite stored under pos, if any, and the oldest kite queued for targetCell, if
		/// any. It stops DOTween tweens on the transform and moves the trail to the parent so it
		/// lingers 0.8 s. The kite and its shadow go back to the cache.
		/// </summary>
		public static void OnEndEffect(Position pos, ICell targetCell)
		{
			SpineInstance spine = null;
			if (SingletonDestroyOnLoad<Cached>.Inst.SpineKites.TryGetValue(pos, out spine))
			{
				spine.transform.DOKill(false);
				var tmp = spine.transform.Find("Trail");
				if (tmp != null)
				{
					tmp.parent = spine.transform.parent;
					UnityEngine.Object.Destroy(tmp.gameObject, 0.8f);
				}

				var flyingKite = spine.GetComponent<FlyingKite>();
				if (flyingKite != null)
				{
					var shadow = flyingKite.Shadow;
					MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(shadow.GetComponent<SpineInstance>());
				}
				MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(spine);
				SingletonDestroyOnLoad<Cached>.Inst.SpineKites.Remove(pos);
				SingletonDestroyOnLoad<Cached>.Inst.AnimIndex.Remove(pos);
			}
			Queue<FlyingKite> v;

			if (SingletonDestroyOnLoad<Cached>.Inst.FlyingKites.TryGetValue(targetCell, out v))
			{
				if (v.Count > 0)
				{
					var flyingSpine = v.Dequeue();
					flyingSpine.transform.DOKill(false);
					var tmp = flyingSpine.transform.Find("Trail");
					tmp.parent = flyingSpine.transform.parent;
					UnityEngine.Object.Destroy(tmp.gameObject, 0.8f);
					MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(flyingSpine.Shadow.GetComponent<SpineInstance>());
					MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(flyingSpine.GetComponent<SpineInstance>());
				}
			}

			//播放一个热光特效
			string path;
			// The landing effect uses DestroyChipEffect key 1 and is skipped if that key is
			// absent.
			if (Match3Config.DestroyChipEffect.TryGetValue(1, out path))
			{
				var tmpPos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(targetCell.Pos);

				var desParticle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(path, EParticleType.DestroyChipEffect, LayerMask.NameToLayer("MatchEffect"));
				desParticle.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);
				desParticle.SetPostion(tmpPos);
				desParticle.SetRotation(Quaternion.identity);
				MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(desParticle, 2.0f);
			}
		}

		public static void OnEndEffectWithBonus(Position pos, ICell targetCell, EBonusType bonusType)
		{
			OnEndEffect(pos, targetCell);
		}

		/// <summary>
		/// Wave i starts at 0.6 + i × 0.05 s, so the adjacent ring moves at 0.6 s and the outer
		/// ring at 0.65 s. Chips are gathered now and checked again when their wave fires.
		/// </summary>
		public static void BlastWave(Position point, Position[,] range)
		{
			var dis = GetSwapChipsInRange(point, range);

			for (int i = 0; i < dis.Length; i++)
			{
				// The index arrives as a parameter rather than by capturing the loop variable i,
				// which would hold its final value by then.
				LeanTween.delayedCall(0.6f+i*0.05f, (object x) => {
					int index = (int)x;
					var list = dis[index];
					for (int j = 0; j < list.Count; j++)
					{
						var item = list[j];
						if (item != null && item.m_spine.SpineObj != null && item.ChipOwner != null && item.ChipOwner.Cell != null)
						{
							SingletonDestroyOnLoad<LevelDisplayController>.Inst.PlayAffectByWaveAnim(item, point, item.ChipOwner.Cell.Pos, 0.6f, 0.3f, Match3Game.Instance.BombWaveCurve);
						}
					}
				}).setOnCompleteParam(i);
			}
		}

		/// <summary>
		/// Returns one list per row of range, possibly empty. Each list holds the display chips,
		/// with a loaded spine, of the CouldSwapChips of each offset cell. Null cells are skipped.
		/// </summary>
		public static List<DisplayChip>[] GetSwapChipsInRange(Position point, Position[,] range)
		{
			var swapChipsSeq = new List<DisplayChip>[range.GetLength(0)];
			for (int i = 0; i < range.GetLength(0); i++)
			{
				var swapChips = swapChipsSeq[i] = new List<DisplayChip>();
				for (int j = 0; j < range.GetLength(1); j++)
				{
					var tmpPos = range[i, j];
					var targetPos = point + tmpPos;
					var targetCell = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetCell(targetPos, true);
					if (targetCell != null)
					{
						ICellChip[] couldSwapChips = targetCell.CouldSwapChips;
						if (couldSwapChips == null)
							continue;
						foreach (var s in couldSwapChips)
						{
							var couldSwapChip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(s);
							if (couldSwapChip == null || couldSwapChip.m_spine.SpineObj == null)
								continue;
							swapChips.Add(couldSwapChip);
						}
					}
				}
			}
			return swapChipsSeq;
		}
		class Cached : SingletonDestroyOnLoad<Cached>
		{
			public Dictionary<ICell,Queue<FlyingKite>> FlyingKites = new Dictionary<ICell, Queue<FlyingKite>>();
			public Dictionary<Position, SpineInstance> SpineKites = new Dictionary<Position, SpineInstance>();
			public Dictionary<Position,int> AnimIndex = new Dictionary<Position, int>();
		}
	}
}
