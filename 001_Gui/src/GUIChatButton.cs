using UnityEngine;

// A chat button; a tab with unread lines blinks by showing its pressed look every other half
// second.
public class GUIChatButton : GUIButtonNew
{
    private const float BlinkPeriod = 1f;

    public GUIChatButton(BsgoEditor.GUIEditor.JButton desc) : base(desc)
    {
    }

    public GUIChatButton(GUIButtonNew toCopy) : base(toCopy)
    {
    }

    public bool IsBlinking { get; set; }

    public override void Draw()
    {
        if (IsBlinking && !IsPressed && Mathf.Repeat(Time.time, BlinkPeriod) < BlinkPeriod / 2f)
        {
            Texture2D normal = NormalTexture;
            NormalTexture = PressedTexture;
            base.Draw();
            NormalTexture = normal;
            return;
        }
        base.Draw();
    }
}
