/*
 * Provides a full-screen galaxy map editor in which each sector of a JGalaxyMapDescription appears
 * as a star Image on a background. The user can select, drag, add, remove and renumber sectors and
 * save the description. SetSectors supplies the description and must come before any button or
 * mouse press that reads desc. Each sector holds its own Image in its texture field.
 * selectedSector drives the selection frame, the number hint attached to the selected star and the
 * properties panel. Sector positions are offsets from the background center, which
 * ApplySectorDescirption turns into image positions.
 */
using BsgoEditor.GUI;
using UnityEngine;
using System;
using System.Collections.Generic;
using Loaders;

public class EditorGalaxyMap : ElementBase
{
    private bool initialized;
    private Button addButton;
    private Button removeButton;
    private Image background;
    private Button sfOk;
    private ElementBase stars = new ElementBase();
    private Label starHintName = new Label(string.Empty);
    private Image frame;
    protected Texture2D bigSectorTexture = (Texture2D)ResourceLoader.Load("GUI/GalaxyMap/star_big");
    protected Texture2D middleSectorTexture = (Texture2D)ResourceLoader.Load("GUI/GalaxyMap/star_middle");
    protected Texture2D smallSectorTexture = (Texture2D)ResourceLoader.Load("GUI/GalaxyMap/star_small");
    List<Texture2D> textures = new List<Texture2D>();
    private Button saveButton;
    private Button exitButton;
    private ElementBase controlButtonPanel = new ElementBase();
    private ElementBase starPropertiesPanel = new ElementBase();
    private EditFieldWithCaption sfId = new EditFieldWithCaption();
    private EditFieldWithCaption spNumber = new EditFieldWithCaption();
    private SelectList<int> spSize = new SelectList<int>(3);
    /// <summary>
    /// Sector being edited. Null hides the frame, the hint and the properties panel.
    /// </summary>
    Loaders.JGalaxyMapDescription.JSector selectedSector;
    private Loaders.JGalaxyMapDescription desc;

    public EditorGalaxyMap()
    {
        Align = Align.Center;
        SizeType = SizeTypes.AllJustified;
        Initialize();
    }

    private void Initialize()
    {
        // The guard stops a repeated call from adding a second set of widgets.
        if (initialized)
        {
            return;
        }

        var buttonTexture = (Texture2D)ResourceLoader.Load("GUI/GalaxyMap/smallbutton");
        var buttonTextureDown = (Texture2D)ResourceLoader.Load("GUI/GalaxyMap/smallbutton_click");
        var buttonTextureOver = (Texture2D)ResourceLoader.Load("GUI/GalaxyMap/smallbutton_over");
        Texture2D bgTexture = (Texture2D)ResourceLoader.Load("GUI/GalaxyMap/background");

        background = new Image(bgTexture);
        background.Align = Align.Center;
        AddChild(background);

        // A 200x200 panel pinned to the bottom-right corner. Its two buttons stack at y 0 and y
        // 20.
        controlButtonPanel.Align = Align.RightDown;
        controlButtonPanel.Size = new float2(200, 200);
        AddChild(controlButtonPanel);

        saveButton = new Button("Save", buttonTexture, buttonTextureDown, buttonTextureOver);
        saveButton.Align = Align.CenterCustom;
        saveButton.Position = new float2(0, 0);
        saveButton.OnClick = new Action<KeyCode>(delegate {
            BsgoEditor.SectorIO.SaveGalaxyMap(desc);
        });
        controlButtonPanel.AddChild(saveButton);

        exitButton = new Button("Exit", buttonTexture, buttonTextureDown, buttonTextureOver);
        exitButton.Align = Align.CenterCustom;
        exitButton.Position = new float2(0, 20);
        exitButton.OnClick = new Action<KeyCode>(delegate {
            // Disabling the map makes its parent skip drawing, updating and hit-testing it.
            Enabled = false;
        });
        controlButtonPanel.AddChild(exitButton);

        // Indices 0, 1 and 2 follow this order, matching the Big, Medium and Small values of
        // spSize, so a sector's textureIndex picks both.
        textures.Add(bigSectorTexture);
        textures.Add(middleSectorTexture);
        textures.Add(smallSectorTexture);

        stars.SizeType = SizeTypes.AllJustified;
        background.AddChild(stars);

        // This offset is within the star image the hint is attached to, because SetSelectedSector
        // makes it that image's child.
        starHintName.Position = new float2(30, 15);

        starPropertiesPanel.Align = Align.RightUp;
        starPropertiesPanel.Size = new float2(220, 300);

        sfId.Caption = "Find sector by number: ";
        sfId.Position = new float2(0, 220);

        starPropertiesPanel.AddChild(sfId);

        sfOk = new Button("Ok", buttonTexture, buttonTextureDown, buttonTextureOver);
        sfOk.Position = new float2(0, 220);
        sfOk.Align = Align.RightCustom;
        sfOk.OnClick = new Action<KeyCode>(delegate
        {
            // Text that does not parse leaves id at 0. The first sector with a matching id is
            // selected, and no match keeps the current selection.
            uint id = 0;
            uint.TryParse(sfId.Text, out id);
            foreach (Loaders.JGalaxyMapDescription.JSector sector in desc.GetSectors())
            {
                Debug.Log(sector.SectorId + " " + id);
                if (sector.SectorId == id)
                {
                    SetSelectedSector(sector);
                    break;
                }      
            }
        });
        starPropertiesPanel.AddChild(sfOk);

        spNumber.Caption = "N: ";
        spNumber.Position = new float2(0, 20);
        spNumber.Text = "123";
        starPropertiesPanel.AddChild(spNumber);

        spSize.Add("Big", 0);
        spSize.Add("Medium", 1);
        spSize.Add("Small", 2);
        spSize.Position = new float2(0, 60);

        starPropertiesPanel.AddChild(spSize);

        addButton = new Button("Add", buttonTexture, buttonTextureDown, buttonTextureOver);
        addButton.Align = Align.LeftCustom;
        addButton.Position = new float2(0, 180);
        addButton.OnClick = new Action<KeyCode>(delegate
        {
            // The new sector gets its star image before selection, because SetSelectedSector reads
            // its texture.
            var sector = desc.AddNewSector();
            ApplySectorDescirption(sector);
            SetSelectedSector(sector);
        });
        starPropertiesPanel.AddChild(addButton);

        removeButton = new Button("Remove", buttonTexture, buttonTextureDown, buttonTextureOver);
        removeButton.Align = Align.RightCustom;
        removeButton.Position = new float2(0, 180);
        removeButton.OnClick = new Action<KeyCode>(delegate
        {
            // The image is detached first, and the number hint, which is a child of that image,
            // leaves the screen with it.
            selectedSector.texture.Parent.RemoveChild(selectedSector.texture);
            desc.Remove(selectedSector);
            SetSelectedSector(null);
        });
        starPropertiesPanel.AddChild(removeButton);

        Button ok = new Button("Ok", buttonTexture, buttonTextureDown, buttonTextureOver);
        ok.Align = Align.CenterDown;
        ok.OnClick = new Action<KeyCode>(delegate
        {
            if (selectedSector == null)
            {
                return;
            }
            uint id;
            // An unparsable number keeps the old id, while the size choice is still applied.
            if (uint.TryParse(spNumber.Text, out id))
            {
                selectedSector.SectorId = id;
            }
            selectedSector.textureIndex = spSize.SelectedValue;
            ApplySectorDescirption(selectedSector);
            SetSelectedSector(selectedSector);
        });
        starPropertiesPanel.AddChild(ok);

        AddChild(starPropertiesPanel);

        frame = new Image((Texture2D)ResourceLoader.Load("GUI/GalaxyMap/selection_marker"));
        // Stays hidden until a sector is selected.
        frame.Enabled = false;
        background.AddChild(frame);

        initialized = true;
    }

    public void SetSectors(Loaders.JGalaxyMapDescription desc)
    {
        this.desc = desc;
        stars.ClearChildren();

        foreach (var sector in desc.GetSectors())
        {
            ApplySectorDescirption(sector);
        }

        // The first sector starts selected so the panel shows real values. An empty description
        // leaves the selection unchanged.
        if (desc.GetSectors().Count > 0)
        {
            SetSelectedSector(desc.GetSectors()[0]);
        }
    }

    private void ApplySectorDescirption(Loaders.JGalaxyMapDescription.JSector sector)
    {
        // The image is created on first use and reused afterwards, so later calls swap its texture
        // instead of adding another image.
        if (sector.texture == null)
        {
            Image star = new Image(textures[sector.textureIndex]);
            sector.texture = star;
            background.AddChild(star);
        }
        else
        {
            sector.texture.Texture = textures[sector.textureIndex];
        }
        // Offsets are measured from the background center. With a 1024x768 background, a sector at
        // (-100, 50) gets (412, 434) as its image position.
        sector.texture.Position = new float2(background.Size.x / 2 + sector.Position.x, background.Size.y / 2 + sector.Position.y);
    }

    public JGalaxyMapDescription GetSectors()
    {
        return desc;
    }

    bool isDragged = false;

    public override void OnMouseDown(KeyCode key, float2 position)
    {
        // The base call first updates focus and forwards the press to the child under the pointer.
        base.OnMouseDown(key, position);
        if (key == KeyCode.Mouse0)
        {   
            List<JGalaxyMapDescription.JSector> s = desc.GetSectors();
            // Sectors are tested in list order. The first one whose image contains the point is
            // selected and starts dragging, and a press on empty map leaves the selection as it
            // is.
            for (int i = 0; i < s.Count; i ++)
            {
                if (s[i].texture.ContainsAbs(position))
                {
                    SetSelectedSector(s[i]);
                    isDragged = true;
                    break;
                }
            }   
        }
    }

    public override void OnMouseUp(KeyCode key, float2 position)
    {
        // ElementBase routes a release here only while this map is focused and the pointer is over
        // it. Any release that does arrive ends the drag.
        base.OnMouseUp(key, position);
        isDragged = false;
    }

    public override void OnMouseMove(float2 positionAbs, float2 prevPosition)
    {
        base.OnMouseMove(positionAbs, prevPosition);
        if (isDragged)
        {
            Debug.Log(selectedSector.Position + " " + (selectedSector.Position + positionAbs - prevPosition));
            // The pointer delta moves the sector. Move events arrive only after the pointer
            // travels past the manager's distance threshold.
            selectedSector.Position = selectedSector.Position + positionAbs - prevPosition;
            // Each axis is clamped to half the background size. With a width of 1000, x = 620
            // becomes 500 and x = -620 becomes -500.
            if (Math.Abs(selectedSector.Position.x) > (background.Size.x / 2))
            {
                selectedSector.Position.x = Math.Sign(selectedSector.Position.x) * (background.Size.x / 2);
            }
            if (Math.Abs(selectedSector.Position.y) > (background.Size.y / 2))
            {
                selectedSector.Position.y = Math.Sign(selectedSector.Position.y) * (background.Size.y / 2);
            }
            ApplySectorDescirption(selectedSector);
            // Reselecting moves the frame and the hint to the star's new position.
            SetSelectedSector(selectedSector);
        }
    }

    private void SetSelectedSector(JGalaxyMapDescription.JSector sector)
    {
        selectedSector = sector;
        if (sector != null)
        {
            Debug.Log("Selected sector " + selectedSector.SectorId);
            sfId.Text = sector.SectorId.ToString();
            // Frame and star are both children of background, so copying the position lines them
            // up.
            frame.Position = selectedSector.texture.Position;
            frame.Enabled = true;
            starHintName.Enabled = true;
            starHintName.SetText(sector.SectorId.ToString());
            // AddChild detaches the hint from the previously selected star, so only one star shows
            // it at a time.
            sector.texture.AddChild(starHintName);
            starPropertiesPanel.Enabled = true;
            spNumber.Text = sector.SectorId.ToString();
            // The setter throws unless textureIndex is 0, 1 or 2, which are the values added to
            // spSize.
            spSize.SelectedValue = sector.textureIndex;
        }
        else
        {
            frame.Enabled = false;
            starHintName.Enabled = false;
            starPropertiesPanel.Enabled = false;
        }
    }
}
