// One running visual effect handled by FXManager: launched once, updated each frame until it ends
// on its own or is terminated.
public abstract class EffectState
{
    private enum Stage
    {
        New,
        Active,
        Terminated
    }

    private Stage stage = Stage.New;

    protected EffectState(EffectCategory category)
    {
        Category = category;
    }

    public EffectCategory Category { get; private set; }

    // 0 is the lowest detail; higher values allow more elaborate versions of the effect.
    public int Quality { get; set; }

    public bool New
    {
        get { return stage == Stage.New; }
    }

    public bool Active
    {
        get { return stage == Stage.Active; }
    }

    public bool Terminated
    {
        get { return stage == Stage.Terminated; }
    }

    public void Launch()
    {
        stage = Stage.Active;
        OnLaunch();
    }

    public void Update()
    {
        if (OnUpdate())
        {
            Terminate();
        }
    }

    public void Terminate()
    {
        if (stage == Stage.Terminated)
        {
            return;
        }
        stage = Stage.Terminated;
        OnTerminate();
    }

    public abstract int EvaluateQuality();

    protected abstract void OnLaunch();

    // Returns true once the effect has run its course.
    protected abstract bool OnUpdate();

    protected abstract void OnTerminate();
}
