/*
 * Tooltip that follows the mouse and shows room detection text. Its size comes from the background
 * image in a loaded layout, and its text is cleared each time it is shown.
 */
using BsgoEditor.GUIEditor;
using UnityEngine;

public class RoomDetectionToolTip : GUIPanel
{
    private GUILabelNew textLabel;

    public RoomDetectionToolTip()
        : base(null)
    {
        this.IsUpdated = true;

        JWindowDescription jSprites = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/RoomGUI/gui_mouseover_layout");

        // The tooltip root takes the background image's width and height.
        var image = (jSprites["background_image"] as JImage).CreateGUIImageNew(root);

        root.Width = image.Rect.width;
        root.Height = image.Rect.height;

        AddPanel(image);

        this.textLabel = (jSprites["text_label"] as JLabel).CreateGUILabelNew(root);
        this.textLabel.AutoSize = true;

        AddPanel(this.textLabel);
    }

    public string Text
    {
        get
        {
            return this.textLabel.Text;
        }

        set
        {
            this.textLabel.Text = value;
        }
    }

    public override bool IsRendered
    {
        get
        {
            return base.IsRendered;
        }

        set
        {
            base.IsRendered = value;

            if (value)
            {
                // Each showing starts with empty text, so the previous message is not shown again.
                this.Text = string.Empty;
            }
        }
    }

    public override void Update()
    {
        if (IsRendered)
        {
            // Offsets the tooltip by half its width and height from the cursor every frame while
            // it is shown.
            this.Position = MouseSetup.MousePositionGui + new float2(this.SmartRect.Width / 2, this.SmartRect.Height / 2);
            this.RecalculateAbsCoords();
        }

        base.Update();
    }

    /// <summary>
    /// Always false, so the tooltip never counts as under the mouse and never takes clicks.
    /// </summary>
    public override bool Contains(float2 point)
    {
        return false;
    }
}
