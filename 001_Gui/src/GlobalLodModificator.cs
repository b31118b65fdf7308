/*
 * Adapts rendering quality to the measured frame rate. Update counts frames over each window of at
 * least one second to get iFPS, then at most every timeToSwitchLod seconds raises lodModificator
 * when FPS is below minLodFPS or lowers it when above maxLodFPS, optionally moving
 * QualitySettings.masterTextureLimit too, and finally derives the effect flags. OnGameInit records
 * the current texture limit as the best level and allows three steps below it; FinalizeLevel
 * restores that level and lodModificator 1.
 */
using UnityEngine;
using System;

public class GlobalLodModificator 
{
	/// <summary>
	/// 1 is the best quality; higher values mean lower quality, up to maxLodValue.
	/// </summary>
	public int lodModificator = 1;

	private float lastFpsToLodThink;
	
	public bool ModifyGameEffects = false;
	
	public bool performGlobalLodModification = false;
	public bool ModifyTextureLevel = false;
	
	private int textureQualityModificatorCounter = 0;
	private int minTextureQualityLOD =0;
	private int maxTextureQualityLOD =4;
	
	private int textureModificatorLevelCount=3;
	private int maxLodValue=20; 
	
	private int minLodFPS=35;
	private int maxLodFPS=62;
	
	private float timeToSwitchLod =5;
	private int textureQualityUpLevel = 9;
	private int textureQualityDownLevel = 15;
	
	private int iNumFPS = 0;
	public int iFPS = 0;

	public float fLastFpsCounting = 0;
	
	public bool bEnableBulletExplosions = true;
	public bool bEnableStarDust = true;
	public bool bEnableStarFog = true;
	
	public void OnGameInit()
	{
		minTextureQualityLOD = QualitySettings.masterTextureLimit;
		maxTextureQualityLOD = minTextureQualityLOD + 3;
	}
	
	public int debugGetModelModificator()
	{
		return lodModificator;
	}
	
	public int debugGetTextureModificator()
	{
		return QualitySettings.masterTextureLimit - minTextureQualityLOD;
	}
	
	public string debugGetEffectState()
	{
		string resultString = "Performance-based effect switch ";
		
		
		if(ModifyGameEffects)
			resultString += "enabled";
		else
		{
			resultString += "disabled";
			return resultString;
		}
		
		resultString += ", StarDust: " + bEnableStarDust;
		resultString += ", StarFog: " + bEnableStarFog;
		
		resultString += ", BulletExplosion: " + bEnableBulletExplosions;
		
		
		return resultString;
	}
	
	
	public void FinalizeLevel()
	{
		lastFpsToLodThink = Time.time;
		lodModificator = 1;
		
		QualitySettings.masterTextureLimit = minTextureQualityLOD;
		textureQualityModificatorCounter = 0;
	}
	
	public void Update()
	{
		// smooth FPS counter
		if(iNumFPS == 0)
			iNumFPS = Time.frameCount;
		
		fLastFpsCounting += Time.deltaTime;
		if(fLastFpsCounting >= 1.0f)
		{
			iNumFPS = Time.frameCount - iNumFPS;
			// Frames over elapsed seconds, rounded: 58 frames in 1.02 s gives 57.
			iFPS = Convert.ToInt32(iNumFPS / fLastFpsCounting);
			
			iNumFPS = Time.frameCount;
			
			fLastFpsCounting = 0;
		}
		
		// iFPS > 0 waits for the first full measurement window before any change.
		if(lastFpsToLodThink < Time.time - timeToSwitchLod && iFPS > 0)
		{
			lastFpsToLodThink = Time.time;
			if(iFPS < minLodFPS && lodModificator < maxLodValue)
			{
				// lower graphic quality
				lodModificator ++;
				lastFpsToLodThink = Time.time;
				
				// also care about texture quality
				if (lodModificator >= textureQualityDownLevel && ModifyTextureLevel)
				{
					textureQualityModificatorCounter ++;
					// Texture resolution drops only on every third qualifying step and never past
					// maxTextureQualityLOD.
					if (textureQualityModificatorCounter == textureModificatorLevelCount)
					{
						textureQualityModificatorCounter = 0;
						if (QualitySettings.masterTextureLimit < maxTextureQualityLOD)
							QualitySettings.masterTextureLimit ++;
					}
				}
			}
			
			if(iFPS > maxLodFPS && lodModificator != 1)			// 1 is the highest graphics level - so do not touch it
			{
				// higher graphic quality
				lodModificator --;
				
				// also care about texture quality
				if (lodModificator <= textureQualityUpLevel && ModifyTextureLevel)
				{
					// texture quality MODIFY
					if (QualitySettings.masterTextureLimit > minTextureQualityLOD)
						QualitySettings.masterTextureLimit --;
				}
			}
		}
		
		// Effects switch off as quality falls, bullet explosions at 4, star dust at 5, star fog at
		// 6, and come back as soon as the value falls below those levels, since they are
		// recomputed every call.
		if (lodModificator >=4)
		{
			bEnableBulletExplosions = false;
		}
		else bEnableBulletExplosions= true;
		
		
		
		if (lodModificator >=5)
		{
			bEnableStarDust = false;
		}
		else bEnableStarDust = true;
		
		if (lodModificator >=6)
		{
			bEnableStarFog = false;
		}
		else bEnableStarFog = true;
	}
}
