using UnityEngine;

// Drives the scan material of a scanned asteroid: a wave of waveColor running out from the scanner
// across radius.
public class ScannerEffect : MonoBehaviour
{
    public float radius;
    public Transform scannerPosition;
    public Color waveColor;
    public float wavesPerSecond = 1f;

    private Material material;

    private void Start()
    {
        Renderer scanRenderer = GetComponent<Renderer>();
        if (scanRenderer != null)
        {
            material = scanRenderer.material;
        }
    }

    private void Update()
    {
        if (material == null || scannerPosition == null)
        {
            return;
        }
        material.SetColor("_WaveColor", waveColor);
        material.SetVector("_ScannerPosition", scannerPosition.position);
        material.SetFloat("_Radius", radius);
        material.SetFloat("_WavePhase", Mathf.Repeat(Time.time * wavesPerSecond, 1f));
    }
}
