/*
 * Keeps a singleton registry of EffectState objects, filtered by a bitmask of enabled categories.
 * PutEffect admits an effect only if its category shares a bit with the mask, and adds it once to
 * a flat list and once to a per-category list. Each frame, Update launches new effects and sets
 * their quality, removes terminated ones from both lists, and updates active ones. RemoveCategory
 * clears bits from the mask and calls Terminate on that category's effects, and Update then
 * removes them on a later frame.
 */
using System.Collections.Generic;

using UnityEngine;

public class FXManager : MonoBehaviour {
	private static FXManager instance;

	public List<EffectState> effects = new List<EffectState>();
	private Dictionary<EffectCategory, List<EffectState>> categorizedEffects = new Dictionary<EffectCategory, List<EffectState>>();
	private EffectCategory enabledCategories = EffectCategory.Any;

	public static FXManager Instance {
		get { return FXManager.instance; }
	}

	public Dictionary<EffectCategory, List<EffectState>> CategorizedEffects {
		get { return this.categorizedEffects; }
	}

	public void PutEffect(EffectState effect) {
		// Categories are flag bits. An effect whose category shares no bit with the mask is
		// dropped silently, not held for later.
		if ((enabledCategories & effect.Category) == (EffectCategory)0) {
			return;
		}

		if (!this.effects.Contains(effect)) {
			this.effects.Add(effect);

			List<EffectState> categoryEffects;
			if (false == this.categorizedEffects.TryGetValue(effect.Category, out categoryEffects)) {
				categoryEffects = new List<EffectState>();
				this.categorizedEffects.Add(effect.Category, categoryEffects);
			}
	
			if (false == categoryEffects.Contains(effect)) {
				categoryEffects.Add(effect);
			}
		}
	}

	void Awake() {
		instance = this;
	}

	void Update() {
		// Iterates over a copy because RemoveEffect changes this.effects inside the loop, and
		// changing the live list during a foreach would throw.
		foreach (EffectState effect in new List<EffectState>(this.effects)) {
			if (effect.New == true) {
				effect.Launch();
				effect.Quality = effect.EvaluateQuality();
			}
			if (effect.Terminated == true) {
				this.RemoveEffect(effect);
			}
			if (effect.Active == true) {
				effect.Update();
			}
		}
	}

	void OnDisable() {
		instance = null;
	}

    private void OnCategoryDisabled(EffectCategory categoryFlag)
    {
		List<EffectState> categoryEffects;
		if (this.categorizedEffects.TryGetValue(categoryFlag, out categoryEffects))
        {
			foreach (EffectState effect in categoryEffects)
            {
				effect.Terminate();
            }
        }
    }

	void RemoveEffect(EffectState effect) {
		this.effects.Remove(effect);
		List<EffectState> categoryEffects;
		if (this.categorizedEffects.TryGetValue(effect.Category, out categoryEffects)) {
			categoryEffects.Remove(effect);
		}
	}

	public bool HaveCategory(EffectCategory category)
    {
		return !((this.enabledCategories & category) == (EffectCategory)0);
    }

	public void AddCategory(EffectCategory category)
    {
		this.enabledCategories |= category;
    }

	public void RemoveCategory(EffectCategory category)
    {
		this.enabledCategories &= ~category;
		this.OnCategoryDisabled(category);
    }
}
