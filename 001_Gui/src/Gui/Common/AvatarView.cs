using UnityEngine;

namespace Gui.Common
{
    /// <summary>
    /// Shows a player's avatar model in its rect. The model stands far from the scene on a layer of
    /// its own that only this view's camera sees; the camera is rendered by hand on repaint, over
    /// the GUI, into the rect.
    /// </summary>
    public class AvatarView : GuiPanel
    {
        private static readonly Vector3 offset = new Vector3(0f, -50000f, 0f);
        private readonly AvatarDescription avatarDesc;
        private Avatar avatar;
        private Camera camera;

        public static int layer
        {
            get { return LayerMask.NameToLayer("AvatarView"); }
        }

        public static int GetCullingMask()
        {
            return 1 << layer;
        }

        public AvatarView(AvatarDescription avatarDesc)
        {
            this.avatarDesc = avatarDesc;
            GameObject cameraGo = new GameObject("AvatarViewCamera");
            // Framed on the head and shoulders, as the portrait snapshot does.
            cameraGo.transform.position = offset + new Vector3(0.072f, 1.54f, 0.4f);
            cameraGo.transform.rotation = Quaternion.Euler(0f, -170.86f, 0f);
            camera = cameraGo.AddComponent<Camera>();
            camera.cullingMask = GetCullingMask();
            camera.clearFlags = CameraClearFlags.Depth;
            camera.nearClipPlane = 0.01f;
            camera.enabled = false;
            Light light = cameraGo.AddComponent<Light>();
            light.type = LightType.Directional;
            light.cullingMask = GetCullingMask();
        }

        public override void Update()
        {
            base.Update();
            if (avatar == null && avatarDesc != null)
            {
                avatar = AvatarSelector.Create(avatarDesc) ?? AvatarSelector.Create("human", "male");
                avatar.loadedCallback = PlaceModel;
            }
            else if (avatar != null)
            {
                avatar.Update();
            }
        }

        private void PlaceModel()
        {
            avatar.obj.transform.position = offset;
            SetLayer(avatar.obj.transform);
        }

        private static void SetLayer(Transform node)
        {
            node.gameObject.layer = layer;
            for (int i = 0; i < node.childCount; i++)
            {
                SetLayer(node.GetChild(i));
            }
        }

        public override void Draw()
        {
            base.Draw();
            if (camera != null && Event.current.type == EventType.Repaint)
            {
                // The camera's rect is in viewport units with y measured from the bottom.
                camera.rect = new Rect(Rect.xMin / Screen.width, 1f - Rect.yMax / Screen.height, Rect.width / Screen.width, Rect.height / Screen.height);
                camera.Render();
            }
        }

        public void DeleteModel()
        {
            if (avatar != null && avatar.obj != null)
            {
                Object.Destroy(avatar.obj);
            }
            avatar = null;
            if (camera != null)
            {
                Object.Destroy(camera.gameObject);
                camera = null;
            }
        }
    }
}
