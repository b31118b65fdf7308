/*
 * Implements a clickable checkbox made of two child elements: an image showing one of eight
 * textures, chosen by the interaction state and the checked flag, and a text label to its right.
 * The mouse handlers move the private state between Normal, Over and Pressed. A left-button
 * release toggles IsChecked, then invokes OnCheck, OnCheckAction and the pressed sound in that
 * order. Any layout change in either child calls WhenComponentsChange, which reapplies the
 * texture, places the label beside the image and resizes the checkbox to enclose both.
 * VerifyTextures fills missing textures from Options defaults.
 */
using System;
using UnityEngine;

namespace Gui
{
    /// <summary>
    /// Checkbox component.
    /// representing a  checkbox element.
    /// </summary>
    [UseInGuiEditor]
    public class GuiCheckbox : GuiElementBase
    {
		/// <summary>
		/// Parameterless form, delegating to the text constructor with an empty string.
		/// </summary>
		public GuiCheckbox() : this(string.Empty) { }

        /// <summary>
        /// Interaction state; together with isChecked it selects which of the eight textures
        /// CheckImage shows. Inactive is set only by the IsActive setter or copied from another
        /// checkbox.
        /// </summary>
        private enum CheckboxState
        {
            Normal,
            Over,
            Pressed,
            Inactive
        }

        /// <summary>
        /// State recorded on the previous EditorUpdate, so EditorUpdate reapplies the texture only
        /// when state has changed since then.
        /// </summary>
        [HideInInspector]
        private CheckboxState lastImageSelected;
        private CheckboxState state;
        private bool isChecked;
        [HideInInspector]
        private bool isActive = true;

        /// <summary>
        /// When the checkbox state changes a event will be called passing a parameter with the checked boolean value
        /// </summary>
        [HideInInspector]
        public Action<bool> OnCheck;
        /// <summary>
        /// Invoked after OnCheck on each toggle, and receives the checkbox itself rather than the
        /// new value.
        /// </summary>
        [HideInInspector]
        public Action<GuiCheckbox> OnCheckAction;

        /// <summary>
        /// Unchecked textures for each state; the _x fields below are the checked counterparts.
        /// VerifyTextures replaces any that are null with Options defaults.
        /// </summary>
        private Texture2D normal;
        private Texture2D over;
        private Texture2D pressed;
        private Texture2D inactive;
        private Texture2D normal_x;
        private Texture2D over_x;
        private Texture2D pressed_x;
        private Texture2D inactive_x;

        /// <summary>
        /// Child elements owned by this checkbox. Constructors set their Parent and
        /// WhenElementChanges so that their layout changes call back into this checkbox.
        /// </summary>
        private GuiLabel label = new GuiLabel();
        private GuiImage image = new GuiImage();

        /// <summary>
        /// Horizontal distance between the image's right edge and the label's left edge.
        /// </summary>
        private float gapSpace = 10;

        /// <summary>
        /// Both sound handlers are built from GUISound.Instance when the field is initialized, so
        /// that instance must exist whenever a checkbox is constructed. Either handler can be set
        /// to null, since the handlers check for null before playing.
        /// </summary>
        [HideInInspector]
        public GUISoundHandler OverSound = new GUISoundHandler(GUISound.Instance.OnMouseOver);
        [HideInInspector]
        public GUISoundHandler PressedSound = new GUISoundHandler(GUISound.Instance.OnSelect);

        /// <summary>
        /// The tooltip is chosen by one rule used throughout: inactiveToolTip when inactive,
        /// otherwise offToolTip when checked and onToolTip when unchecked.
        /// </summary>
        private string onToolTip = "%$bgo.checkbox_tooltip.on_tool_tip%";
        private string offToolTip = "%$bgo.checkbox_tooltip.off_tool_tip%";
        private string inactiveToolTip = "%$bgo.checkbox_tooltip.inactive_tool_tip%";

        public GuiCheckbox(string text)
        {
            // Must run before CheckImage and before normal.width is read below, because a null
            // normal texture would throw there.
            VerifyTextures();

            CheckImage();
            
            image.Parent = this;
            // The image takes the size of the unchecked normal texture.
            image.Size = new Vector2(normal.width, normal.height);
            image.Position = new Vector2(0, 0);
            image.WhenElementChanges = WhenComponentsChange;

            label.Parent = this;
            label.Text = text;
            label.Alignment = TextAnchor.MiddleLeft;
            label.Position = new Vector2(0, 0);
            label.WhenElementChanges = WhenComponentsChange;

            // The explicit call produces the initial layout once both children have been
            // configured.
            WhenComponentsChange();
            SetTooltip(IsActive ? (IsChecked ? this.offToolTip : this.onToolTip) : this.inactiveToolTip);
        }

        /// <summary>
        /// Copies the state, flags, delegates, sounds and texture references from copy. The image
        /// and label are cloned rather than shared, and the clones are re-parented and rewired to
        /// this instance's WhenComponentsChange.
        /// </summary>
        public GuiCheckbox(GuiCheckbox copy) : base(copy)
        {
            state = copy.state;
            isChecked = copy.IsChecked;
            isActive = copy.IsActive;
            OnCheck = copy.OnCheck;
            OnCheckAction = copy.OnCheckAction;
            OverSound = copy.OverSound;
            PressedSound = copy.PressedSound;

            normal = copy.normal;
            over = copy.over;
            pressed = copy.pressed;
            inactive = copy.inactive;
            normal_x = copy.normal_x;
            over_x = copy.over_x;
            pressed_x = copy.pressed_x;
            inactive_x = copy.inactive_x;

            // Fills any textures the source left null before CheckImage reads them.
            VerifyTextures();

            onToolTip = copy.onToolTip;
            offToolTip = copy.offToolTip;
            inactiveToolTip = copy.inactiveToolTip;
            gapSpace = copy.gapSpace;

            image = new GuiImage(copy.image);
            image.Parent = this;
            image.WhenElementChanges = WhenComponentsChange;

            // Runs after the image is cloned, so the clone shows the texture for the copied state
            // and checked flag.
            CheckImage();

            label = new GuiLabel(copy.label);
            label.Parent = this;
            label.WhenElementChanges = WhenComponentsChange;
            label.IsActive = copy.isActive;
            SetTooltip(IsActive ? (IsChecked ? this.offToolTip : this.onToolTip) : this.inactiveToolTip);
        }

        /// <summary>
        /// Builds the checkbox from editor data: each texture path is loaded through
        /// ResourceLoader, and VerifyTextures then supplies defaults for any texture that is still
        /// null. The checked flag, active flag and state are not read from the data here, so they
        /// keep their field defaults (unchecked, active, Normal).
        /// </summary>
        public GuiCheckbox(BsgoEditor.GUIEditor.JCheckbox checkbox) : base(checkbox)
        {

            this.normal = ResourceLoader.Load<Texture2D>(checkbox.normalTexture);
            this.over = ResourceLoader.Load<Texture2D>(checkbox.overTexture);
            this.pressed = ResourceLoader.Load<Texture2D>(checkbox.pressedTexture);
            this.inactive = ResourceLoader.Load<Texture2D>(checkbox.inactiveTexture);

            this.normal_x = ResourceLoader.Load<Texture2D>(checkbox.normalTexture_x);
            this.over_x = ResourceLoader.Load<Texture2D>(checkbox.overTexture_x);
            this.pressed_x = ResourceLoader.Load<Texture2D>(checkbox.pressedTexture_x);
            this.inactive_x = ResourceLoader.Load<Texture2D>(checkbox.inactiveTexture_x);

            VerifyTextures();

            this.inactiveToolTip = checkbox.inactiveToolTip;
            this.onToolTip = checkbox.onToolTip;
            this.offToolTip = checkbox.offToolTip;
            this.gapSpace = checkbox.gapSpace;

            this.image = new GuiImage(checkbox.image);
            this.image.Parent = this;
            this.image.WhenElementChanges = WhenComponentsChange;

            CheckImage();

            this.label = new GuiLabel(checkbox.label);
            this.label.WhenElementChanges = WhenComponentsChange;

            this.label.Parent = this;
            this.label.IsActive = this.isActive;

            SetTooltip(IsActive ? (IsChecked ? this.offToolTip : this.onToolTip) : this.inactiveToolTip);
        }

        /// <summary>
        /// Replaces only the null textures with the matching Options defaults. Repeated calls leave
        /// textures that are already assigned unchanged.
        /// </summary>
        private void VerifyTextures()
        {
            normal = normal ?? Options.checkboxNormal;
            over = over ?? Options.checkboxOver;
            pressed = pressed ?? Options.checkboxPressed;
            inactive = inactive ?? Options.checkboxInactive;
            normal_x = normal_x ?? Options.checkboxNormal_x;
            over_x = over_x ?? Options.checkboxOver_x;
            pressed_x = pressed_x ?? Options.checkboxPressed_x;
            inactive_x = inactive_x ?? Options.checkboxInactive_x;
        }

        public override GuiElementBase CloneElement()
        {
            return new GuiCheckbox(this);
        }

        public override BsgoEditor.GUIEditor.JElementBase Convert2Json()
        {
            return new BsgoEditor.GUIEditor.JCheckbox(this);
        }

        public override void LocalizeElement()
        {
            base.LocalizeElement();

            label.LocalizeElement();
        }

        public override void DoCaching()
        {
            base.DoCaching();
            image.DoCaching();
            label.DoCaching();
        }

        /// <summary>
        /// Sets the image to the texture for the current state, using the _x variant when checked.
        /// For example, Over while checked shows over_x, and Pressed while unchecked shows pressed.
        /// </summary>
        private void CheckImage()
        {
            switch (state)
            {
                case CheckboxState.Normal:
                    image.SetTextureWithoutResize(IsChecked ? normal_x : normal);
                    break;
                case CheckboxState.Over:
                    image.SetTextureWithoutResize(IsChecked ? over_x : over);
                    break;
                case CheckboxState.Pressed:
                    image.SetTextureWithoutResize(IsChecked ? pressed_x : pressed);
                    break;
                case CheckboxState.Inactive:
                    image.SetTextureWithoutResize(IsChecked ? inactive_x : inactive);
                    break;
            }
        }

        public GuiLabel Label { get { return label; } }

        public GuiImage Image { get { return image; } }

        [Gui2Editor]
        public string Text
        {
            get { return label.Text; }
            set
            {
                label.Text = value;
                ForceReposition();
            }
        }

        /// <summary>
        /// Setting the same value does nothing. A change refreshes the tooltip and texture but does
        /// not invoke OnCheck or OnCheckAction, which only MouseUp fires.
        /// </summary>
        [Gui2Editor]
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    SetTooltip(IsActive ? (isChecked ? this.offToolTip : this.onToolTip) : this.inactiveToolTip);
                    CheckImage();
                }
            }
        }

        /// <summary>
        /// A change resets the state to Normal or Inactive, which drops any hover or press in
        /// progress, and mirrors the flag onto the label. While inactive, the mouse handlers ignore
        /// input.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                if (isActive != value)
                {
                    isActive = value;
                    SetTooltip(isActive ? (IsChecked ? this.offToolTip : this.onToolTip) : this.inactiveToolTip);
                    label.IsActive = isActive;
                    state = isActive ? CheckboxState.Normal : CheckboxState.Inactive;
                    CheckImage();
                }
            }
        }

        public float GapSpace { get { return gapSpace; } }

        public string InactiveToolTip { get { return inactiveToolTip; } }

        public string OffToolTip { get { return offToolTip; } }

        public string OnToolTip { get { return onToolTip; } }

        /// <summary>
        /// If the image currently shows the old texture, it is swapped for the new one so the
        /// change is visible at once. The field is assigned after that comparison, because
        /// comparing against the new value would miss the match. The seven texture properties below
        /// follow the same pattern.
        /// </summary>
        [Gui2Editor]
        public Texture2D NormalTexture
        {
            get
            {
                return normal;
            }
            set
            {
                if (image.Texture == normal)
                {
                    image.Texture = value;
                }
                normal = value;
            }
        }

        [Gui2Editor]
        public Texture2D OverTexture
        {
            get
            {
                return over;
            }
            set
            {
                if (image.Texture == over)
                {
                    image.Texture = value;
                }
                over = value;
            }
        }

        [Gui2Editor]
        public Texture2D PressedTexture
        {
            get
            {
                return pressed;
            }
            set
            {
                if (image.Texture == pressed)
                {
                    image.Texture = value;
                }
                pressed = value;
            }
        }

        [Gui2Editor]
        public Texture2D InactiveTexture
        {
            get
            {
                return inactive;
            }
            set
            {
                if (image.Texture == inactive)
                {
                    image.Texture = value;
                }
                inactive = value;
            }
        }

        [Gui2Editor]
        public Texture2D NormalXTexture
        {
            get
            {
                return normal_x;
            }
            set
            {
                if (image.Texture == normal_x)
                {
                    image.Texture = value;
                }
                normal_x = value;
            }
        }

        [Gui2Editor]
        public Texture2D OverXTexture
        {
            get
            {
                return over_x;
            }
            set
            {
                if (image.Texture == over_x)
                {
                    image.Texture = value;
                }
                over_x = value;
            }
        }

        [Gui2Editor]
        public Texture2D PressedXTexture
        {
            get
            {
                return pressed_x;
            }
            set
            {
                if (image.Texture == pressed_x)
                {
                    image.Texture = value;
                }
                pressed_x = value;
            }
        }

        [Gui2Editor]
        public Texture2D InactiveXTexture
        {
            get
            {
                return inactive_x;
            }
            set
            {
                if (image.Texture == inactive_x)
                {
                    image.Texture = value;
                }
                inactive_x = value;
            }
        }
        
        /// <summary>
        /// Reapplies the texture only when state differs from the value recorded on the last call,
        /// then records it. VerifyTextures runs on every editor update, so a texture cleared in the
        /// editor falls back to its Options default.
        /// </summary>
        public override void EditorUpdate()
        {
            base.EditorUpdate();

            if(state != lastImageSelected) CheckImage();
            lastImageSelected = state;

            VerifyTextures();

            image.EditorUpdate();
            label.EditorUpdate();
        }

        public override void EditorDraw()
        {
            base.EditorDraw();

            image.EditorDraw();
            label.EditorDraw();
        }

        public override void Update()
        {
            base.Update();

            image.Update();
            label.Update();
        }

        public override void Draw()
        {
            base.Draw();

            image.Draw();
            label.Draw();
        }

        /// <summary>
        /// Places the label to the right of the image, centered vertically on it, then sizes the
        /// checkbox around both. Example: a 16x16 image centered at y 8, a gapSpace of 10 and a
        /// 50x12 label give a label position of (26, 2) and a checkbox size of 76x16. If the
        /// label's parsed text is empty, the label is not rendered and the width is just the
        /// image's 16.
        /// </summary>
        void WhenComponentsChange()
        {
            CheckImage();

            label.PositionX = image.SizeX + gapSpace;
            label.PositionY = image.PositionCenter.y - label.SizeY * 0.5f;

            // The image is pinned to the origin; the label's Y above was computed from the image's
            // center before this reset.
            this.image.Position = Vector2.zero;
            
            label.IsRendered = !string.IsNullOrEmpty(label.TextParsed);
            if (label.IsRendered)
            {
                this.SizeX = label.PositionX + label.SizeX;
            }
            else
            {
                this.SizeX = this.image.PositionX + this.image.SizeX;
            }

            this.SizeY = this.image.SizeY;
        }

        /// <summary>
        /// Gives hover feedback only while active; an inactive checkbox keeps its Inactive texture
        /// and plays no sound.
        /// </summary>
        public override void MouseEnter(float2 position, float2 previousPosition)
        {
            base.MouseEnter(position, previousPosition);

            if (IsActive)
            {
                state = CheckboxState.Over;
                CheckImage();
                if (OverSound != null)
                {
                    OverSound();
                }
            }
        }

        public override void MouseLeave(float2 position, float2 previousPosition)
        {
            base.MouseLeave(position, previousPosition);

            if (IsActive)
            {
                state = CheckboxState.Normal;
                CheckImage();
            }            
        }

        /// <summary>
        /// When active, shows the pressed texture, selects this checkbox in Inspector2 and returns
        /// true to report the press as handled. When inactive, it returns false without calling the
        /// base handler.
        /// </summary>
        public override bool MouseDown(float2 position, KeyCode key)
        {
            if (IsActive)
            {
                state = CheckboxState.Pressed;
                CheckImage();
                base.MouseDown(position, key);
                Inspector2.Selected = this;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The base handler runs for every release, but the toggle happens only when the checkbox
        /// is active and the button is Mouse0; releases that do not toggle return false.
        /// </summary>
        public override bool MouseUp(float2 position, KeyCode key)
        {
            base.MouseUp(position, key);
            if (IsActive && key == KeyCode.Mouse0)
            {
                // Goes through the IsChecked setter, so the tooltip and texture update before the
                // callbacks run.
                IsChecked = !IsChecked;
                // The state returns to Over, then OnCheck, OnCheckAction and the pressed sound
                // follow in that order.
                state = CheckboxState.Over;
                CheckImage();

                if (OnCheck != null)
                {
                    OnCheck(IsChecked);
                }

                if (OnCheckAction != null)
                {
                    OnCheckAction(this);
                }

                if (PressedSound != null)
                {
                    PressedSound();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Selects the label of the checkbox
        /// </summary>
        [Gui2Editor]
        void SelectLabel()
        {
            Inspector2.Selected = this.label;
        }

        /// <summary>
        /// Selects the image of the checkbox
        /// </summary>
        [Gui2Editor]
        void SelectImage()
        {
            Inspector2.Selected = this.image;            
        }
    }
}
