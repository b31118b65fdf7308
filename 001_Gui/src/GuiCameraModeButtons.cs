/// <summary>
/// Two camera-mode button bars that load their supported modes from the strike camera or the
/// tactical camera and start in Chase mode. AddCameraModeButtons runs before OnCameraModeChanged,
/// presumably using the supported modes loaded by the override.
/// </summary>
public class GuiCameraModeButtonsStrikes : GUICameraModeButtonsBase
{
	public GuiCameraModeButtonsStrikes()
	{
		AddCameraModeButtons();
		
		OnCameraModeChanged(SpaceCameraBase.CameraMode.Chase);
	}
	
	protected override void LoadSupportedCameraModes()
	{
		SupportedCameraModes = SpaceCameraStrikes.SupportedCameraModes;
	}
}

public class GuiCameraModeButtonsTacticals : GUICameraModeButtonsBase
{
	public GuiCameraModeButtonsTacticals()
	{
		AddCameraModeButtons();
		
		OnCameraModeChanged(SpaceCameraBase.CameraMode.Chase);
	}
	
	protected override void LoadSupportedCameraModes()
	{
		SupportedCameraModes = SpaceCameraTacticals.SupportedCameraModes;
	}
}
