/*
 * Shows the damage taken by one space object as rising numbers above its HUD indicator.
 * OnCombatInfo adds up damage from DamageCombatInfo events while the target is in scanner range.
 * At most once every 0.45 s it clones the hidden prototype label, wraps it in a fader and queues
 * it. Update advances the faders and destroys expired ones from the front of the queue. Resetting
 * or injecting a new space object destroys every queued label.
 */
using Bigpoint.Core.Mvc.View;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class HudIndicatorCombatInfoUgui : HudIndicatorBaseComponentUgui, ICombatInfo, IReceivesSetting, IReceivesSpaceObject
{
	#region Member
	private float lastDisplayUpdate;

	private int damage;
	private float dpsTime;
	private float timeWithoutDamage;
	private int oldDamage;
	private SpaceObject spaceObject;
	#endregion

	/// <PrototypeComponents>
	/// PrototypeComponents: can linked by prefab. Convention: start variable name with 'prototype'.
	/// BracketSprite needs to be set by script (sprite kind depends on indicator type & target size).
	/// </PrototypeComponents>
	#region Prototypes
	[SerializeField]
	private TextMeshProUGUI PrototypeLabel;
	#endregion

	private bool isEnabledInSettings;

	private readonly System.Collections.Generic.Queue<HudIndicatorCombatInfoFaderUgui> displayedCombatInfos = new System.Collections.Generic.Queue<HudIndicatorCombatInfoFaderUgui>();


	#region Cleanup
	protected override void ResetComponentStates()
	{
		this.spaceObject = null;
		RemoveRemainingCombatText();
		this.PrototypeLabel.gameObject.SetActive(false);
	}
	#endregion

	protected override void SetColoring()
	{
		// none available yet
	}
	
	public override bool RequiresScreenBorderClamping()
	{
		return false;
	}
	
	#region Common SetStates
	protected override void UpdateView()
	{
		var newActive = this.isEnabledInSettings && (InScannerRange || IsSelected) && InScreen;
		if (this.gameObject == null) {
			Debug.LogError("Tried to access destroyed CombatInfo for SpaceObject: " + spaceObject.Name);
		}
		gameObject.SetActive(newActive);
	}
	public void OnSpaceObjectInjection(SpaceObject spaceObject)
	{
		this.spaceObject = spaceObject;
		RemoveRemainingCombatText();
	}
	#endregion

	public void Update()
	{
		UpdateCombatText();
	}

	public void OnCombatInfo(AbstractCombatInfo combatInfo)
	{
		if(!(combatInfo is DamageCombatInfo))
			return;

		
		if (!InScannerRange)
			return;

		var damageInfo = (DamageCombatInfo)combatInfo;
		damage += damageInfo.Damage;
		// Damage that arrives within 0.45 s of the last shown number is held back and added into
		// the next one. If the last number showed at 10.6 s, hits of 200 at 10.8 s and 300 at 11.1
		// s produce a single 500.
		if (Time.time - lastDisplayUpdate > 0.45f)
		{
			var label = CreateCombatInfoLabel(damageInfo.CriticalHit);
			var combatInfoFader = new HudIndicatorCombatInfoFaderUgui(damage.ToString("n0"), label);

			displayedCombatInfos.Enqueue(combatInfoFader);
			damage = 0;
			lastDisplayUpdate = Time.time;
		}
	}

	private TextMeshProUGUI CreateCombatInfoLabel(bool criticalHit)
	{
		// Clones are made from the prototype, which itself stays hidden, so a font size set on the
		// prototype applies only to labels created afterwards.
		var go = GameObject.Instantiate(PrototypeLabel.gameObject);
		go.transform.SetParent(this.transform, false);
		go.SetActive(true);
		(go.transform as RectTransform).anchoredPosition = Vector3.zero;
		var textMesh = go.GetComponent<TextMeshProUGUI>();

		// Without a space object the label keeps the colour of the prototype.
		if (spaceObject != null)
			textMesh.color = HudIndicatorColorScheme.Instance.TextColor(spaceObject);
		return textMesh;
	}

	private void ResetDps()
	{
		dpsTime = damage = oldDamage = 0;
		timeWithoutDamage = 0.0f;
	}

	private void RemoveRemainingCombatText()
	{
		damage = 0;
		// remove remaining combat damage texts
		while (displayedCombatInfos.Count > 0)
		{
			Destroy(displayedCombatInfos.Dequeue().ParentLabel.gameObject);
		}
	}

	private void UpdateCombatText()
	{
		foreach (var combatInfo in displayedCombatInfos)
		{
			combatInfo.Update();
		}

		// cleanup DONE combat info
		while (displayedCombatInfos.Count > 0 && displayedCombatInfos.Peek().Expired)
		{
			Destroy(displayedCombatInfos.Dequeue().ParentLabel.gameObject);
		}
	}


	private void CalcuateDps()
	{
		dpsTime += Time.deltaTime;

		if (damage == oldDamage)
		{
			timeWithoutDamage += Time.deltaTime;
		}
		else
		{
			timeWithoutDamage = 0.0f;
		}

		// The counters are reset once damage has stayed unchanged for more than 4 s of accumulated
		// frame time.
		if (timeWithoutDamage > 4.0f) // 4 seconds without dmg, reset the dps counter
		{
			ResetDps();
		}

		oldDamage = damage;
	}

	#region React to Setting
	public void ApplyOptionsSetting(UserSetting userSetting, object data)
	{
		switch (userSetting)
		{
			case UserSetting.CombatText:
				this.isEnabledInSettings = (bool)data;
				break;
			case UserSetting.HudIndicatorTextSize:
				this.PrototypeLabel.fontSize = (float)data;
				break;
			case UserSetting.HudIndicatorColorScheme:
				SetColoring();
				break;
		}
		// Visibility is re-evaluated after every setting, so toggling combat text takes effect
		// immediately.
		UpdateView();
	}
	#endregion
}
