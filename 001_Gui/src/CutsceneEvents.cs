/*
 * Exposes cutscene actions as public methods that take at most one string or float. They forward
 * to CutsceneVideoFx, camera switching, LOD refresh or messaging. The VideoUiHandler used by every
 * video-effect call is created on a child object in Awake, so those calls need Awake to have run
 * first. Actions that need several values, such as DiveIntoGameCam, receive one comma-separated
 * string. The parsing helpers split that string into fields and keep parenthesised vectors intact.
 */
using Bigpoint.Core.Mvc.Messaging;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public class CutsceneEvents : MonoBehaviour {

    private VideoUiHandler videoUiHandler;
    
    public VideoUiHandler UiHandler {
        get { return videoUiHandler; }
    }

    void Awake() {
        var go = new GameObject("VideoUiHandler");
        go.transform.parent = transform;

        videoUiHandler = go.AddComponent<VideoUiHandler>();
    }

    public void AbortCurrentCutscene() {
        CutsceneManager.GetCurrentCutscene().AbortDelayed();
    }

    /// <summary>
    /// The parameterless fades use a fixed 2 seconds; the F variants take the duration as an
    /// argument.
    /// </summary>
    public void FadeOut() {
        FadeOutF(2.0f);
    }

    public void FadeOutF(float fadeOutTime) {
        CutsceneVideoFx.FadeOut(UiHandler, fadeOutTime, 0f);
    }

    public void FadeIn() {
        FadeInF(2.0f);
    }

    public void FadeInF(float fadeInTime) {
        CutsceneVideoFx.FadeIn(UiHandler, fadeInTime, 0f);
    }

    public void TurnToBlack() {
        CutsceneVideoFx.TurnToBlack(UiHandler);
    }

    /// <summary>
    /// cameraId is not used, so this behaves exactly like TurnToBlack.
    /// </summary>
    public void TurnToBlackS(string cameraId)
    {
        CutsceneVideoFx.TurnToBlack(UiHandler);
    }

    public void FadeInVideoStripes() {
        CutsceneVideoFx.FadeInVideoStripes(UiHandler, 1f);
    }

    public void FadeInVideoStripesF(float fadeInTime) {
        CutsceneVideoFx.FadeInVideoStripes(UiHandler, fadeInTime);
    }

    public void FadeOutVideoStripes() {
        CutsceneVideoFx.FadeOutVideoStripes(UiHandler);
    }

    public void ShowShrinkingCenterText(string text) {
        CutsceneVideoFx.ShowShrinkingCenterText(UiHandler, 0f, text);
    }

    public void ShowSubtitleText(string text) {
        CutsceneVideoFx.ShowSubtitleText(UiHandler, 0f, text);
    }

    public void ShowSubtitleTextCylon(string text) {
        if (Game.Me.Faction == Faction.Cylon) {
            ShowSubtitleText(text);
        }
    }

    /// <summary>
    /// Unlike the Cylon variant, this one also shows text in the editor level, where there may be
    /// no real player faction.
    /// </summary>
    public void ShowSubtitleTextColonial(string text) {
        if (Game.Me.Faction == Faction.Colonial || SectorEditorHelper.IsEditorLevel()) {
            ShowSubtitleText(text);
        }
    }

    public void ShowSectorTextRight(string text) {
        CutsceneVideoFx.ShowSectorTextRight(UiHandler, 0.0f, text);
    }

    public void ShowFadingBsgoLogo() {
        CutsceneVideoFx.ShowFadingBsgoLogo(UiHandler);
    }
    
    /// <summary>
    /// Switches the editor camera, the space level's camera switcher, or both, depending on which
    /// exist. If the id is not found, nothing is switched, but LODs are still refreshed.
    /// </summary>
    public void SwitchToCameraId(string cameraId) {
        var activeCamera = FindCutsceneCamera(cameraId);

        if (activeCamera != null) {
            if (SectorEditorHelper.IsEditorLevel())
            {
                EditorLevel.SwitchCameraTo(activeCamera.Camera);
            }

            if (SpaceLevel.GetLevel() != null)
            {
                SpaceLevel.GetLevel().cameraSwitcher.SetActiveCamera(activeCamera.Camera, true);
            }
        }

        ForceLodUpdate();
    }

    /// <summary>
    /// Returns the first active child camera whose CameraId matches exactly, so the match is
    /// case-sensitive. If none matches, it logs an error and returns null.
    /// </summary>
    private CutsceneCamera FindCutsceneCamera(string cameraId) {
        var cameraScripts = GetComponentsInChildren<CutsceneCamera>();
        var returnedScript = 
            cameraScripts.FirstOrDefault(cutsceneCamera => cutsceneCamera.CameraId == cameraId);

        if (returnedScript == null) {
            Debug.LogError("FindCutsceneCamera(): Didn't find Cutscene Cam with id " + cameraId);
        }

        return returnedScript;
    }

    /// <summary>
    /// Expects four fields: camera id, offset vector, transition seconds, and whether to scale by
    /// ship length. For example, "cam1,(0,2,-5),1.5,true" splits into "cam1", "0,2,-5", "1.5" and
    /// "true". Any other field count, or any parse exception, logs an error and does nothing.
    /// </summary>
    public void DiveIntoGameCam(string parameterString) {
        string[] parameters = SplitParametersFromString(parameterString);

        if (parameters.Length != 4) {
            Debug.LogError("ZoomInToGameCam(): Wrong amount of parameters (" + parameters.Length + ")");
            return;
        }

        string cutsceneCamID; 
        Vector3 initOffset;
        float transitionTime; 
        bool scaleDistanceWithShipLength;

        try {
            cutsceneCamID = parameters[0]; 
            initOffset = StringVectorToVector3(parameters[1]);
            transitionTime = float.Parse(parameters[2], CultureInfo.InvariantCulture);
            scaleDistanceWithShipLength = bool.Parse(parameters[3]);
        } catch (System.Exception ex) {
            Debug.LogError("MotionBlur(): Couldn't parse parameterString " + parameterString + ". Exception: " + ex.Message);
            return;
        }

        ExecuteZoomInToGameCam(cutsceneCamID, initOffset, transitionTime, scaleDistanceWithShipLength);
    }

    /// <summary>
    /// Places the cutscene camera at the game camera offset by initOffset, taken in the game
    /// camera's local frame, and aims it at the player ship. It then eases it onto the game
    /// camera's position and rotation over transitionTime. For example, an offset of (0,0,-2) with
    /// ship length 8 and scaling on starts 16 units behind the game camera.
    /// </summary>
    private void ExecuteZoomInToGameCam(string cutsceneCamId, Vector3 initOffset, float transitionTime, bool scaleDistanceWithShipLength) {
        Camera actualGameCam;
        Transform playerShipTransform;
        float shipLength;

        // In the editor level, a debug ship-and-camera setup is instantiated from Resources, and a
        // fixed ship length of 8 is used.
        if (SectorEditorHelper.IsEditorLevel()) {
            var debugCutsceneShipCameraSetupPrefab = (GameObject)Resources.Load("Debug/DebugCameraSetup/DebugCutscenePlayerShipCameraSetup");
            var debugCutsceneInstance = (GameObject)Instantiate(debugCutsceneShipCameraSetupPrefab);

            actualGameCam = debugCutsceneInstance.GetComponentsInChildren<Camera>(true)[0];
            shipLength = 8f;
            playerShipTransform = debugCutsceneInstance.GetComponentsInChildren<CutsceneShipSpawner>(true)[0].transform;
        } else {
            actualGameCam = Camera.main;
            playerShipTransform = SpaceLevel.GetLevel().PlayerActualShip.Model.transform;
            // Ship length is the z extent of the ship model's raw mesh bounds.
            shipLength = SpaceLevel.GetLevel().PlayerActualShip.MeshBoundsRaw.size.z;
        }

        Transform gameCameraTransform = actualGameCam.transform;

        Vector3 realCameraOffset = gameCameraTransform.position + actualGameCam.transform.rotation * initOffset * (scaleDistanceWithShipLength ? shipLength : 1f);

        CutsceneCamera cutsceneCameraScript = FindCutsceneCamera(cutsceneCamId); 
        cutsceneCameraScript.transform.position = realCameraOffset;

        cutsceneCameraScript.transform.rotation = Quaternion.LookRotation(playerShipTransform.position - realCameraOffset, playerShipTransform.up);

        LeanTween.move(cutsceneCameraScript.gameObject, gameCameraTransform.position, transitionTime).setEase(LeanTweenType.easeOutQuad);
        LeanTween.rotate(cutsceneCameraScript.gameObject, gameCameraTransform.rotation.eulerAngles, transitionTime).setEase(LeanTweenType.easeOutQuad);

        // Copies the game camera's field of view, so the tween changes only position and rotation.
        cutsceneCameraScript.GetComponent<Camera>().fieldOfView = actualGameCam.fieldOfView;
    }

    #region String parsing functions

    /// <summary>
    /// Splits on commas outside parentheses, drops the parentheses and removes all spaces. For
    /// example, "a, (1, 2, 3), b" gives "a", "1,2,3" and "b". A § already in the input also becomes
    /// a split point.
    /// </summary>
    private string[] SplitParametersFromString(string parameterString) {
        var sb = new StringBuilder(parameterString);

        bool beingInVector = false;
        for (int i = 0; i < sb.Length; i++) {
            
            if (sb[i] == ',' && !beingInVector) {
                // Replace all commas outside of vectors by a section sign, so that we can split our string afterwards.
                sb[i] = '§';
            }

            if (sb[i] == '(') {
                sb[i] = ' ';
                beingInVector = true;
            }

            if (sb[i] == ')') {
                sb[i] = ' ';
                beingInVector = false;
            }
        }
        string[] parameters = sb.ToString().Replace(" ", string.Empty).Split('§');
        return parameters;
    }

    /// <summary>
    /// Takes a Vector3 string like "(20.0, 5.5, -13.8)" and returns the fitting Vector3.
    /// </summary>
    private Vector3 StringVectorToVector3(string vectorString) {
        // Parentheses are stripped first, so the splitter sees no vector and splits at every
        // comma.
        vectorString = vectorString.Replace("(", string.Empty).Replace(")", string.Empty);
        string[] vectorCoordinates = SplitParametersFromString(vectorString);

        // A wrong coordinate count logs an error and returns Vector3.zero instead of throwing, so
        // DiveIntoGameCam continues with a zero offset.
        if (vectorCoordinates.Length != 3) {
            Debug.LogError("StringVectorToVector3(): Couldn't parse Vector String " + vectorString + " to Vector3.");
            return Vector3.zero;
        }
        return new Vector3(float.Parse(vectorCoordinates[0], CultureInfo.InvariantCulture), float.Parse(vectorCoordinates[1], CultureInfo.InvariantCulture), float.Parse(vectorCoordinates[2], CultureInfo.InvariantCulture));
    }
    #endregion
    
    /// <summary>
    /// Makes every LODScript recompute its distances. This is called after a camera switch so the
    /// distances reflect the new camera.
    /// </summary>
    private void ForceLodUpdate() {
        var lodScripts = FindObjectsOfType<LODScript>();
        for (var i = 0; i < lodScripts.Length; i++) {
            lodScripts[i].UpdateDistances();
        }
    }

    public void MuteGameMusic() {
        FacadeFactory.GetInstance().SendMessage(Message.CutsceneMuteGameMusic, true);
    }
}
