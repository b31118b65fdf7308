/// <summary>
/// Holds a jump type and an optional completion callback, both fixed at construction; the callback
/// defaults to null.
/// </summary>
public class JumpEffectData
  {
  public JumpEffectData(JumpType jumpType, Gui.AnonymousDelegate onJumpCompleted = null)
    {
    this.JumpType = jumpType;
    this.OnJumpCompleted = onJumpCompleted;
    }

  public JumpType JumpType { get; private set; }
  public Gui.AnonymousDelegate OnJumpCompleted { get; private set; }
  }
