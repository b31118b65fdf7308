using System.Collections.Generic;
using Gui;
using UnityEngine;

// A row of buttons, one per camera mode the ship's camera supports (the subclass says which);
// a press asks for that mode, the active one stays pressed.
public abstract class GUICameraModeButtonsBase : GuiPanel
{
    private readonly Dictionary<SpaceCameraBase.CameraMode, GuiButton> buttons = new Dictionary<SpaceCameraBase.CameraMode, GuiButton>();

    protected List<SpaceCameraBase.CameraMode> SupportedCameraModes { get; set; }

    protected abstract void LoadSupportedCameraModes();

    protected void AddCameraModeButtons()
    {
        LoadSupportedCameraModes();
        float x = 0f;
        foreach (SpaceCameraBase.CameraMode mode in SupportedCameraModes)
        {
            SpaceCameraBase.CameraMode buttonMode = mode;
            GuiButton button = new GuiButton(mode.ToString());
            button.Size = new Vector2(60, 20);
            button.Pressed = () => FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.CameraMode, buttonMode, true));
            AddChild(button, new Vector2(x, 0));
            buttons[mode] = button;
            x += button.SizeX + 2f;
        }
        Size = new Vector2(x, 20);
    }

    public void OnCameraModeChanged(SpaceCameraBase.CameraMode cameraMode)
    {
        foreach (KeyValuePair<SpaceCameraBase.CameraMode, GuiButton> entry in buttons)
        {
            // The active mode's button is greyed out: pressing it again would change nothing.
            entry.Value.IsActive = entry.Key != cameraMode;
        }
    }
}
