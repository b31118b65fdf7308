/*
 * Shows a logo texture centred on screen for a timed cutscene beat. ShowLogo starts a coroutine
 * that loads the texture from an asset bundle if it is missing and waits for it, then advances
 * progress from 0 to 1 over duration seconds. OnGUI draws the logo each frame while progress is in
 * that range, growing it and fading it in and out.
 */
using System.Collections;
using UnityEngine;

public class CutsceneBsgoLogoRenderer : MonoBehaviour
{
    private Texture bsgoLogo;
    private float progress;
    private float duration = 8.0f;

    public void LoadLogo()
    {
        BgoUtils.LoadAssetFromBundle<Texture>("bsgoLogoHiRes.png", OnLogoLoaded);
    }

    private void OnLogoLoaded(Texture logo)
    {
        this.bsgoLogo = logo;
    }

    public void ShowLogo()
    {
        StartCoroutine(ShowLogoCoroutine());
    }

    private IEnumerator ShowLogoCoroutine()
    {
        if (null == bsgoLogo)
        {
            LoadLogo();

            while (null == bsgoLogo)
            {
                yield return 0;
            }
        }

        progress = 0.0f;
        // With duration 8, a 60 fps frame adds about 0.0021, so the loop runs for about 480
        // frames. The last step leaves progress just above 1, which DrawLogo treats as finished.
        while (progress < 1.0f)
        {
			progress += Time.deltaTime / duration;
            yield return 0;
        }

        yield break;
    }

    private void OnGUI()
    {
        DrawLogo();
    }

    private void DrawLogo()
    {
        if (progress < 0.001f || progress > 1.0f || null == bsgoLogo)
        {
            return;
        }

        GUI.depth = 0;
        Matrix4x4 backupedTransformMatrix = GUI.matrix;

        float scale = 1.0f + progress * 0.2f;
        GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2f, Screen.height / 2f, 0), Quaternion.identity, new Vector3(scale, scale, 1.0f));

        Color backupedColor = GUI.color;
        Color tmpColor = GUI.color;
		// Alpha follows sin(progress·π)·2: it reaches 1 at progress 1/6, peaks at 2 halfway and is
		// back at 1 at 5/6.
		tmpColor.a = Mathf.Sin(progress * Mathf.PI) * 2;
        GUI.color = tmpColor;

        GUI.DrawTexture(new Rect(-Screen.width/2f * 0.7f, -Screen.height/2f * 0.7f,
        						  Screen.width * 0.7f, Screen.height * 0.7f),
        				bsgoLogo, ScaleMode.ScaleToFit);

        GUI.color = backupedColor;
        GUI.matrix = backupedTransformMatrix;
    }
}
