/*
 * A clickable element built from a child GuiImage and GuiLabel; it holds four state textures
 * (normal, over, pressed, inactive) and swaps the image between them on mouse events. A press
 * fires on left-button release only while the image still shows the pressed texture, so leaving
 * the button after pressing it cancels the press. Size flows both ways: image changes resize the
 * button through WhenImageRectChanges, and Reposition sizes the image and label to the button.
 * Highlighting adds a GuiBlinker child, created the first time it is needed.
 */
using System;
using BsgoEditor.GUIEditor;
using UnityEngine;

namespace Gui
{
	[UseInGuiEditor("")]
	public class GuiButton : GuiElementBase
    {
        /// <summary>
        /// Latches the pressed look: while set, hovering and releasing leave the pressed texture in
        /// place.
        /// </summary>
        [HideInInspector]
        private bool isPressedManual = false;
        
        [HideInInspector]
        public AnonymousDelegate Pressed;
        
        [HideInInspector]
        public Action<GuiButton> PressedAction;

        protected Texture2D normal;
        protected Texture2D over;
        protected Texture2D pressed;
        protected Texture2D inactive;

		/// <summary>
		/// Used by the editor preview: EditorUpdate shows the texture of currentImageSelected and
		/// remembers that choice in lastImageSelected.
		/// </summary>
		private enum ImageSelected {
			Normal,
			Over,
			Pressed,
			Inactive
		};
		ImageSelected currentImageSelected;
		[HideInInspector]
		ImageSelected lastImageSelected;

        private GuiBlinker blinker;

		#region Constructors
		/// <summary>
		/// Uses the same texture for all four states, with no text.
		/// </summary>
		public GuiButton(Texture2D texture) : this(string.Empty, texture, texture, texture, texture) {}
     
		public GuiButton() : this("Button", Gui.Options.buttonNormal, Gui.Options.buttonOver, Gui.Options.buttonPressed, Gui.Options.buttonInactive)
        {
            image.WhenElementChanges = WhenImageRectChanges;
		}

		public GuiButton(string text, TextAnchor anchor) : this(text, Gui.Options.buttonNormal, Gui.Options.buttonOver, Gui.Options.buttonPressed, Gui.Options.buttonInactive, anchor) {}
     
		public GuiButton(string text) : this(text, Gui.Options.buttonNormal, Gui.Options.buttonOver, Gui.Options.buttonPressed, Gui.Options.buttonInactive) {}
     
		public GuiButton(string text, string texture) : this(text, texture, texture, texture) {}
     
		public GuiButton(string text, string normal, string over, string pressed) : this(text, normal, over, pressed, Gui.Options.buttonInactive.name) {}
     
		/// <summary>
		/// An empty inactive path falls back to the default inactive texture instead of being
		/// loaded.
		/// </summary>
		public GuiButton(string text, string normal, string over, string pressed, string inactive) : this(text, ResourceLoader.Load<Texture2D>(normal), ResourceLoader.Load<Texture2D>(over), ResourceLoader.Load<Texture2D>(pressed), inactive != string.Empty ? ResourceLoader.Load<Texture2D>(inactive) : Gui.Options.buttonInactive) {}
     
		public GuiButton(string text, Texture2D normal, Texture2D over, Texture2D pressed) : this(text, normal, over, pressed, Gui.Options.buttonInactive){}

		/// <summary>
		/// The null fallbacks apply to the fields, and image and Size use the normal field, so a
		/// null normal falls back to the default texture.
		/// </summary>
		public GuiButton(string text, Texture2D normal, Texture2D over, Texture2D pressed, Texture2D inactive, TextAnchor anchor = TextAnchor.MiddleCenter) 
		{
			this.normal = normal ?? Gui.Options.buttonNormal;
			this.over = over ?? Gui.Options.buttonOver;
			this.pressed = pressed ?? Gui.Options.buttonPressed;
			this.inactive = inactive ?? Gui.Options.buttonInactive;
			
			image.SetTextureWithoutResize(this.normal);
			image.NineSliceEdge = new Rect(6f, 6f, 6f, 6f);
			image.Parent = this;
					
			Size = new Vector2(this.normal.width, this.normal.height);
			
			label.Text = text;
			label.Parent = this;
			label.Alignment = anchor;
			label.AutoSize = false;
			// The label starts in the button's active state, which the field initialiser sets to
			// true.
			label.IsActive = isActive;
			
			image.WhenElementChanges = WhenImageRectChanges;
			// Re-centres the blinker on every element change of the button.
			WhenElementChanges += adjustBlinker;
		} 

		/// <summary>
		/// Delegates and textures are shared with the original, while the label and image get their
		/// own copies, re-parented to this button. isActive is assigned directly, so no texture is
		/// swapped, and IsHighlighted builds a separate blinker when the original is highlighted.
		/// </summary>
		public GuiButton(GuiButton copy) : base(copy) {
			
			isPressedManual = copy.isPressedManual;
			Pressed = copy.Pressed;
			PressedAction = copy.PressedAction;
			
			OverSound = copy.OverSound;
			PressedSound = copy.PressedSound;
			
			LabelOffset = copy.LabelOffset;
			
			normal = copy.normal;
			over = copy.over;
			pressed = copy.pressed;
			inactive = copy.inactive;
			
			label = new GuiLabel(copy.label);
			label.Parent = this;
			label.IsActive = copy.label.IsActive;
			
			image = new GuiImage(copy.image);
			image.Parent = this;
			image.WhenElementChanges = WhenImageRectChanges;
			
			isActive = copy.IsActive;
			IsHighlighted = copy.IsHighlighted;
		}

		/// <summary>
		/// Textures are loaded from the JSON paths, and any null result falls back to the default
		/// for that state; the image shows the normal texture.
		/// </summary>
		public GuiButton(JElementBase json) : base(json) {
			JButton button = json as JButton;
			
			label = new GuiLabel(button.label);
			label.Parent = this;

			normal = ResourceLoader.Load<Texture2D>(button.normalTexture);
			over = ResourceLoader.Load<Texture2D>(button.overTexture);
			pressed = ResourceLoader.Load<Texture2D>(button.pressedTexture);
			inactive = ResourceLoader.Load<Texture2D>(button.inactiveTexture);

			normal = normal ?? Options.buttonNormal;
			over = over ?? Options.buttonOver;
			pressed = pressed ?? Options.buttonPressed;
			inactive = inactive ?? Options.buttonInactive;

			image = new GuiImage(button.image);
			image.SetTextureWithoutResize(normal);
			image.Parent = this;
			image.WhenElementChanges = WhenImageRectChanges;
		}
		#endregion

		#region GuiElementBase implementation
		public override GuiElementBase CloneElement() {
			return new GuiButton(this);
		}

		public override JElementBase Convert2Json() {
			return new JButton(this);
		}

		public override void LocalizeElement() {
			base.LocalizeElement();
			label.LocalizeElement();
		}
		#endregion

        /// <summary>
        /// Places the blinker's centre at half the button size, e.g. (40, 15) for an 80 by 30
        /// button.
        /// </summary>
        private void adjustBlinker()
        {
            if (this.blinker != null)
            {
                this.blinker.PositionCenter = this.Size / 2;
            }
        }

		#region Public getter / setter
		public bool IsActive {
			get { return isActive; }
			// Acts only on a change: the label follows, and the image swaps between the normal and
			// inactive textures without resizing.
			set {
				if (isActive != value) {
					label.IsActive = isActive = value;
					image.SetTextureWithoutResize(value ? normal : inactive);
				}
			}
		}

		/// <summary>
		/// Highlighted means a blinker exists and is shown, and DoCaching, Update and Draw reach
		/// the blinker only in that case. The blinker is made on the first true and kept
		/// afterwards. A false with no blinker does nothing, and a later false only hides the
		/// existing blinker.
		/// </summary>
		public bool IsHighlighted
        {
            get
            {
                return this.blinker != null && this.blinker.IsRendered;
            }
            set
            {
                if (this.blinker == null)
                {
                    if (!value)
                    {
                        return;
                    }
                    this.blinker = new GuiBlinker();
                    this.blinker.Parent = this;
                    this.adjustBlinker();
                    this.blinker.IsRendered = value;
                }
                else
                {
                    this.blinker.IsRendered = value;
                }
            }
        }

		[Gui2Editor]
		public Color? OverlayColor
		{
			get { return this.image.OverlayColor; }
			set
			{
				this.image.OverlayColor = value;
				this.label.OverlayColor = value;
			}
		}

		public GuiLabel Label
        {
			get { return this.label; }
			set
            {
				// Null is ignored, so the button always keeps a label.
				if (value != null)
                {
					this.label = value;
				}
			}
		}

        public GuiImage Image
        {
			get { return this.image; }
			set
            {
				if (value != null)
                {
					this.image = value;
				}
			}
		}

        [Gui2Editor]
		public string Text
        {
			get { return this.label.Text; }
			set { this.label.Text = value; }
		}

        [Gui2Editor]
		public Font Font
        {
			get { return this.label.Font; }
			set { this.label.Font = value; }
		}

        [Gui2Editor]
		public int FontSize
        {
			get { return this.label.FontSize; }
			set { this.label.FontSize = value; }
		}

        [Gui2Editor]
		public bool IsPressedManual
        {
            get { return this.isPressedManual; }
            set
            {
                this.isPressedManual = value;
                // The image size is saved and put back so the texture swap leaves it unchanged;
                // releasing the latch shows the over or normal texture depending on whether the
                // mouse is on the button.
                Vector2 imageSize = this.image.Size;
                if (this.isPressedManual)
                {
                    this.image.SetTextureWithoutResize(this.pressed);
                }
                else
                {
                    this.image.SetTextureWithoutResize(base.IsMouseOver ? this.over : this.normal);
                }
                this.image.Size = imageSize;
            }
		}
		#endregion

		#region GuiElementBase overrides
        /// <summary>
        /// Children are cached after the button itself, and the blinker only while highlighted.
        /// </summary>
        public override void DoCaching()
        {
            base.DoCaching();
            this.image.DoCaching();
            this.label.DoCaching();
            if (this.IsHighlighted)
            {
                this.blinker.DoCaching();
            }
        }

        public override void OnShow()
        {
            base.OnShow();
            this.image.OnShow();
            this.label.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
            this.image.OnHide();
            this.label.OnHide();
        }

        public override void Update()
        {
            base.Update();
            this.image.Update();
            this.label.Update();
            if (this.IsHighlighted)
            {
                this.blinker.Update();
            }
        }

        public override void Draw()
        {
            base.Draw();
            this.image.Draw();
            this.label.Draw();
            if (this.IsHighlighted)
            {
                this.blinker.Draw();
            }
        }
		
		public override void Reposition()
		{
			base.Reposition();
			
			// Image and label always take the button's size, the reverse direction of
			// WhenImageRectChanges.
			image.Size = Size;
			
			label.Size = Size;
			
			image.ForceReposition();
			label.ForceReposition();

			if (blinker != null) {
				blinker.ForceReposition();
			}
		}

		[Gui2Editor]
		public GuiElementPadding ImagePadding {
			get {
				return image.NineSliceEdge;
			}

			set {
				image.NineSliceEdge = value;
			}
		}

		[Gui2Editor]
		public int UniformImagePadding {
			get {
				// Reports only the left edge, so it matches the padding only when the padding is
				// uniform.
				return (int) image.NineSliceEdge.Left;
			}
			set {
				image.NineSliceEdge = new Rect(value, value, value, value);
			}
		}

		[Gui2Editor]
		public Texture2D NormalTexture {
			get {
				return normal;
			}
			set {
				// The image follows only when it is showing the old normal texture, so a change
				// appears at once without disturbing another state's look. The property goes
				// through the image's Texture setter, while the matching method uses
				// SetTextureWithoutResize; the over, pressed and inactive pairs below work the
				// same way.
				if (image.Texture == normal) {
					image.Texture = value;
				}
				normal = value;
			}
		}

		[Gui2Editor]
		public void SetNormalTextureWithoutResize(Texture2D newTexture) {
			if (image.Texture == normal) {
				image.SetTextureWithoutResize(newTexture);
			}
			normal = newTexture;
		}

		[Gui2Editor]
		public Texture2D OverTexture {
			get {
				return over;
			}
			set {
				if (image.Texture == over) {
					image.Texture = value;
				}
				over = value;
			}
		}

		[Gui2Editor]
		public void SetOverTextureWithoutResize(Texture2D newTexture) {
			if (image.Texture == over) {
				image.SetTextureWithoutResize(newTexture);
			}
			over = newTexture;
		}

		[Gui2Editor]
		public Texture2D PressedTexture {
			get {
				return pressed;
			}
			set {
				if (image.Texture == pressed) {
					image.Texture = value;
				}
				pressed = value;
			}
		}

		[Gui2Editor]
		public void SetPressedTextureWithoutResize(Texture2D newTexture) {
			if (image.Texture == pressed) {
				image.SetTextureWithoutResize(newTexture);
			}
			pressed = newTexture;
		}

		[Gui2Editor]
		public Texture2D InactiveTexture {
			get {
				return inactive;
			}
			set {
				if (image.Texture == inactive) {
					image.Texture = value;
				}
				inactive = value;
			}
		}

		[Gui2Editor]
		public void SetInactiveTextureWithoutResize(Texture2D newTexture) {
			if (image.Texture == inactive) {
				image.SetTextureWithoutResize(newTexture);
			}
			inactive = newTexture;
		}

        /// <summary>
        /// Keeps the button the size of its image whenever the image reports a change.
        /// </summary>
        private void WhenImageRectChanges()
        {
            this.Size = image.Size;
        }
	
		public override void EditorUpdate()
		{
			// Reapplies the chosen preview texture when the choice or the textures have changed,
			// then replaces any null state texture with its default.
			if (currentImageSelected != lastImageSelected || image.Texture != GetSelectedImage(currentImageSelected)) {
            	image.SetTextureWithoutResize(GetSelectedImage(currentImageSelected));
			}

			lastImageSelected = currentImageSelected;
            label.IsActive = isActive;

			normal = normal ?? Gui.Options.buttonNormal;
			over = over ?? Gui.Options.buttonOver;
			pressed = pressed ?? Gui.Options.buttonPressed;
			inactive = inactive ?? Gui.Options.buttonInactive;
			
            label.EditorUpdate();
            image.EditorUpdate();
		}
		
		public override void EditorDraw()
		{
            base.EditorDraw();
            image.EditorDraw();
            label.EditorDraw();
		}

		private Texture2D GetSelectedImage(ImageSelected selection) {
			switch (selection) {
				case ImageSelected.Normal:
					return normal;
					
				case ImageSelected.Over:
					return over;
					
				case ImageSelected.Pressed:
					return pressed;

				case ImageSelected.Inactive:
					return inactive;

				default:
					return null;
			}
		}
		#endregion

		#region Mouse events
		public override void MouseEnter(float2 position, float2 previousPosition)
		{
			base.MouseEnter(position, previousPosition);
			
            // An inactive button still runs the base handling but gets no hover look or sound; the
            // same early return guards leave, down and up.
            if (!IsActive) return;

			image.MouseEnter(position, previousPosition);
			label.MouseEnter(position, previousPosition);
			if (!isPressedManual) {
				image.SetTextureWithoutResize(over);
			}
			if (OverSound != null) {
				OverSound();
			}
		}

		public override void MouseLeave(float2 position, float2 previousPosition)
		{
			base.MouseLeave(position, previousPosition);

            if (!IsActive) return;
			
			image.MouseLeave(position, previousPosition);
			label.MouseLeave(position, previousPosition);
			
			// Leaving after a left press takes back the label offset and drops the pressed
			// texture, which keeps MouseUp from firing.
			if (labelOffsetApplied) {
				label.Position -= LabelOffset;
				labelOffsetApplied = false;
			}
			image.SetTextureWithoutResize(isPressedManual ? pressed : normal);
			image.Size = this.Size;
		}

		public override bool MouseDown(float2 position, KeyCode key)
		{
			base.MouseDown(position, key);

            if (!IsActive) return false;
			
			// Only the left button presses. The label shifts by LabelOffset, noted in
			// labelOffsetApplied so the shift is undone exactly once on release or leave, and the
			// image shows the pressed texture.
			if (key == KeyCode.Mouse0) {
				label.Position += LabelOffset;
				labelOffsetApplied = true;
				image.SetTextureWithoutResize(pressed);
				image.Size = this.Size;
				return true;
			}
			
			return false;
		}

		public override bool MouseUp(float2 position, KeyCode key) {
			base.MouseUp(position, key);
			
            if (!IsActive) return false;
			
			// The pressed-texture check ties a release to a press that started here and did not
			// leave the button; the callbacks then run in order: Pressed, PressedAction, then
			// PressedSound.
			if (key == KeyCode.Mouse0 && image.Texture == pressed) {
				if (!isPressedManual) {
					image.SetTextureWithoutResize(over);
				}
				if (labelOffsetApplied) {
					label.Position -= LabelOffset;
					labelOffsetApplied = false;
				}
				image.Size = this.Size;
				
				if (Pressed != null) {
					Pressed();
				}
				if (PressedAction != null) {
					PressedAction(this);
				}
				if (PressedSound != null) {
					PressedSound();
				}
				
				return true;
			}
			
			return false;
		}

		#region GUI Editor method
		[Gui2Editor]
		private void SelectLabel()
		{
			Inspector2.Selected = label;
		}
		
		[Gui2Editor]
		private void SelectImage()
		{
			Inspector2.Selected = image;
		}
		#endregion
		#endregion

		#region Variables
		/// <summary>
		/// The sound hooks default to the shared GUISound handlers; setting one to null silences
		/// it, since both are null-checked before use.
		/// </summary>
		[HideInInspector]
		public GUISoundHandler OverSound = new GUISoundHandler(GUISound.Instance.OnMouseOver);
		[HideInInspector]
		public GUISoundHandler PressedSound = new GUISoundHandler(GUISound.Instance.OnSelect);
		
		/// <summary>
		/// Label shift applied while the left button is held, zero by default.
		/// </summary>
		[HideInInspector]
		public Vector2 LabelOffset = new Vector2(0, 0);

		[HideInInspector]
		private bool isActive = true;

		private bool labelOffsetApplied = false;

		protected GuiLabel label = new GuiLabel();
		protected GuiImage image = new GuiImage();
		#endregion
    }
}
