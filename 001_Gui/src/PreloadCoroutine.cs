/// <summary>
/// Preload step signature: given a PreloaderState, it returns an IEnumerator, the form Unity
/// coroutines take.
/// </summary>
public delegate System.Collections.IEnumerator PreloadCoroutine(PreloaderState state);
