/*
 * Shows how many effects the FX manager holds in the weapon, bullet explosion and missile
 * explosion categories, with a button that switches the weapon and both explosion categories on or
 * off. Update refreshes the stored counts at most every half second and WindowFunc only draws
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugFXManager : DebugBehaviour<DebugFXManager>
{
	private int gunshotCount; //use value by weapons (without pool/history)
	private int bulletCount;
	private int bulletExplCount;
	private int missileExplCount;

	private float updateInterval = 0.5f;
	/// <summary>
	/// Starting at negative infinity lets the first Update pass the interval check.
	/// </summary>
	private float lastUpdateTime = float.NegativeInfinity;

	// Use this for initialization
	void Start()
	{
		windowID = DebugConstants.DebugFXManager;
		SetSize(200, 400);
	}

	protected override void WindowFunc()
	{
		// The layout area begins 30 pixels down, leaving the top of the window to the title and
		// the base class's close button.
		GUILayout.BeginArea(new Rect(0, 30, windowRect.width, windowRect.height));
		GUILayout.BeginVertical();

		GUILayout.BeginHorizontal ();
		GUILayout.Label("Gunshot count: " + gunshotCount.ToString());
		SwitchButton(EffectCategory.Weapon);
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.Label("Bullet count: " + bulletCount.ToString());
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.Label("Bullet explosion count: " + bulletExplCount.ToString());
		SwitchButton(EffectCategory.BulletExplosion);
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.Label("Missile explosion count: " + missileExplCount.ToString());
		SwitchButton(EffectCategory.MissileExplosion);
		GUILayout.EndHorizontal ();

		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	void Update ()
	{
		// If the last refresh was at 10.0 seconds, a frame at 10.2 returns early and a frame at
		// 10.5 refreshes.
		if(Time.time - lastUpdateTime < updateInterval)
			return;

		FXManager fxm = FXManager.Instance;

		lastUpdateTime = Time.time;

		List<EffectState> effectList;
		// A category missing from CategorizedEffects keeps its previous count.
		if(fxm.CategorizedEffects.TryGetValue(EffectCategory.Weapon, out effectList))
		{
			gunshotCount = effectList.Count;
			bulletCount = 0;
		}

		if(fxm.CategorizedEffects.TryGetValue(EffectCategory.BulletExplosion, out effectList))
		{
			bulletExplCount = effectList.Count;
		}

		if(fxm.CategorizedEffects.TryGetValue(EffectCategory.MissileExplosion, out effectList))
		{
			missileExplCount = effectList.Count;
		}
	}

	private void SwitchButton(EffectCategory category)
	{
		FXManager fxm = FXManager.Instance;

		bool onClick;
		string text;

		// An active category shows "o" and a click removes it. An inactive one shows "|" and a
		// click adds it.
		if(fxm.HaveCategory(category))
		{
			onClick = false;
			text = "o";
		}
		else
		{
			onClick = true;
			text = "|";
		}

		if(GUILayout.Button(text))
		{
			if(onClick)
			{
				fxm.AddCategory(category);
			}
			else
			{
				fxm.RemoveCategory(category);
			}
		}
	}
}
