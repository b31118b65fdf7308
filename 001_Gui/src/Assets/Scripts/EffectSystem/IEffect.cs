/*
 * An effect that applies itself, per its config, to game objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.EffectSystem
{
	public interface IEffect
	{
		EffectConfig Config { get; set; }

		void DoEffect(List<GameObject> targetObjects);
	}
}
