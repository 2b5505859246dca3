/*
 * Plays the visual side of bomb explosions on the "ChessBoard" layer. Each method takes particles
 * from the shared ParticleManager, parents them under the Spawner root, places them at a world
 * position and hands them back to the manager's cache with a time value. OnFire and
 * OnBombBombEffect queue a "fire" animation on the chip's display object. Only later, inside a
 * queued action, do they remove the chip from DisplayContent and destroy it. OnFireEffect spawns
 * the explosion alone and touches no chip.
 */
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
	public class BombEffect
	{
		public static void OnFire(Position pos, ICellChip chip, ICell[] affectCells, bool isBigExplode)
		{
			// If the chip has no display object, nothing is played, not even the explosion,
			// because the particle's position is taken from that object.
			var chipScript = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip);
			if (chipScript == null)
				return;
			var inc = chipScript.AccquireActionQueue(false, true);
			inc.RunAnim("fire", false);
			// The action is pushed after the "fire" animation in the same queue, so the explosion
			// spawns where the chip stood. The chip is unregistered from DisplayContent before it
			// is destroyed, so later lookups do not return a destroyed object.
			inc.PushAction(() =>
			{
				// isBigExplode selects the larger BombBombEffect asset instead of BombEffect.
				var particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(isBigExplode ? Match3Config.BombBombEffect : Match3Config.BombEffect, EParticleType.BombEffect, LayerMask.NameToLayer("ChessBoard"));
				particle.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);
				particle.SetPostion(chipScript.transform.position);
				MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle, 1.0f);

				SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip);
				chipScript.Destroy();
			});
		}

		/// <summary>
		/// Position-only variant with the same particle choice as OnFire, but the world point comes
		/// from LevelDisplayController, so it works without any chip object.
		/// </summary>
		public static void OnFireEffect(Position pos, ICell[] affectCells, bool isBigExplode)
		{
			var point = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(pos);
			var particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(isBigExplode ? Match3Config.BombBombEffect : Match3Config.BombEffect, EParticleType.BombEffect, LayerMask.NameToLayer("ChessBoard"));
			particle.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);
			particle.SetPostion(point);
			MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle, 1.0f);
		}



		public static void OnBombBombEffect(Position pos, ICellChip chip1, ICellChip chip2)
		{
			var chipScript = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chip1);
			if (chipScript == null)
				return;
			// The combination particle starts at once at the board position, before the chip's
			// fire animation has played.
			var particle1 = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.BombRocketCombineEffect, EParticleType.BombEffect, LayerMask.NameToLayer("ChessBoard"));
			particle1.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);
			particle1.SetPostion(SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(pos));
			MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle1, 2.0f);

			var inc = chipScript.AccquireActionQueue(false, true);
			inc.RunAnim("fire", false);
			inc.PushAction(() =>
			{
				SingletonDestroyOnLoad<DisplayContent>.Inst.RemoveChipObj(chip1);
				chipScript.Destroy();

				var particle3 = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.BombImprint, EParticleType.BombEffect, LayerMask.NameToLayer("ChessBoard"));
				particle3.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);
				particle3.SetPostion(SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(pos));
				MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle3, 2.0f);

				// A frame count becomes seconds through the fixed timestep; for example 10 frames
				// at 0.02 s start the rocket effect 0.2 s after the chip is destroyed. The
				// position goes in through setOnCompleteParam and is cast back from object inside
				// the callback.
				var delay = Match3Config.BombBombFireFrame * Time.fixedDeltaTime;
				LeanTween.delayedCall(delay, (object x) =>
				{
					var particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.HRocketEffect, EParticleType.HRocketEffect, LayerMask.NameToLayer("ChessBoard"));
					particle.SetParent(SingletonDestroyOnLoad<Spawner>.Inst.Root);
					particle.SetPostion(SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos((Position) x));
					particle.SetRotation(Quaternion.identity);
					MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle, 2.0f);
				}).setOnCompleteParam(pos);
			});
		}
	}
}
