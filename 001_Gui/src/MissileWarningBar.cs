/*
 * Tracks missiles aimed at the player and draws a warning bar with one clickable icon per missile.
 * IncomingMissiles stores missile object IDs in arrival order and raises events when one is added
 * or removed. MissileWarningBar subscribes to those events in its constructor and keeps its button
 * list in the same order, so a list index means the same missile in both. Missiles are looked up
 * by ID in the level's object registry when needed. Clicking an icon requests that missile as the
 * target, and the bar switches to nuclear artwork whenever any tracked missile is a nuke.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Color = UnityEngine.Color;
using Rect = UnityEngine.Rect;

public class IncomingMissiles
{
    /// <summary>
    /// Object IDs in arrival order. Indexes here must stay aligned with the buttons in
    /// MissileWarningBar.
    /// </summary>
    private readonly List<uint> inner;

    public IncomingMissiles()
    {
        inner = new List<uint>();
    }

    public event MissileDetectedEventHandler MissileDetected;

    public event MissileLostEventHandler MissileLost;

    public void Add(Missile missile)
    {
        // The ID is added before the event fires, so handlers see a Count that already includes
        // this missile.
        inner.Add(missile.ObjectID);
        OnMissileDetected(missile);
    }

    public void Remove(uint missileID)
    {
        // The index is taken before removal and passed on, so listeners can drop the entry at the
        // same position. An ID that is not tracked does nothing.
        int index = inner.IndexOf(missileID);
        if (index > -1)
        {
            inner.Remove(missileID);
            OnMissileLost(index);
        }
    }

    public bool HasNuclearMissiles()
    {
        for (int i = 0; i < inner.Count; i++)
        {
            // Missiles missing from the registry come back null and are skipped.
            if(GetMissile(i) == null) continue;
            if (GetMissile(i).MissileCard.IsNuke) return true;
        }
        return false;
    }

    public Missile GetMissile(int innerIndex)
    {
        // Out-of-range indexes return null instead of throwing.
        if (innerIndex >= 0 && innerIndex < inner.Count)
            return (Missile)SpaceLevel.GetLevel().GetObjectRegistry().Get(inner[innerIndex]);
        return null;
    }

    public bool IsEmpty
    {
        get { return inner.Count == 0; }
    }

    public int Count
    {
        get { return inner.Count; }
    }

    protected virtual void OnMissileDetected(Missile missile)
    {
        if (MissileDetected != null)
            MissileDetected(missile);
    }

    protected virtual void OnMissileLost(int index)
    {
        if (MissileLost != null)
            MissileLost(index);
    }
}

public class MissileWarningBar : GUIPanel
{
    private GUIImageNew MissileWarningIndent;

    private Texture2D MissileWarningIndentTexNormal;
    private Texture2D MissileWarningIndentTexNuclear;

    private readonly Texture2D missileAlertIconNormal;
    private readonly Texture2D missileAlertIconOver;
    private readonly Texture2D missileAlertIconPressed;

    private Texture2D nukeAlertIconNormal;
    private Texture2D nukeAlertIconOver;
    private Texture2D nukeAlertIconPressed;

    private readonly GUILabelNew titleBar;

    private SpaceObject currentTarget;

    private readonly List<GUIButtonNew> missileButtons;
    private readonly IncomingMissiles incomingMissiles;
    private int nPrevButtonPressed;

    public MissileWarningBar(IncomingMissiles incomingMissiles)
        : base(null)
    {
        // Anchor sits 50 pixels left of screen centre and 230 pixels above the bottom.
        // RecalculateAbsCoords repeats this, so the bar follows changes to screen size.
        root = new SmartRect(new Rect(0f, 0f, 0f, 0f), new float2((Screen.width / 2) - 50, Screen.height - 230), null);

        titleBar = new GUILabelNew("%$bgo.etc.missile_alert%", root);

        missileAlertIconNormal = (Texture2D)ResourceLoader.Load("GUI/MissileAlertBar/missile_icon_normal");
        missileAlertIconOver = (Texture2D)ResourceLoader.Load("GUI/MissileAlertBar/missile_icon_over");
        missileAlertIconPressed = (Texture2D)ResourceLoader.Load("GUI/MissileAlertBar/missile_icon_pressed");

        nukeAlertIconNormal = (Texture2D)ResourceLoader.Load("GUI/MissileAlertBar/nuke_icon_normal");
        nukeAlertIconOver = (Texture2D)ResourceLoader.Load("GUI/MissileAlertBar/nuke_icon_over");
        nukeAlertIconPressed = (Texture2D)ResourceLoader.Load("GUI/MissileAlertBar/nuke_icon_normal");

        MissileWarningIndentTexNormal = (Texture2D)ResourceLoader.Load("GUI/MissileAlertBar/missilecorner");
        MissileWarningIndentTexNuclear = (Texture2D)ResourceLoader.Load("GUI/MissileAlertBar/missilecorner_nuke");
        MissileWarningIndent = new GUIImageNew(MissileWarningIndentTexNormal, root);
        MissileWarningIndent.Position = new float2(0f, 0f);

        // The title sits half the corner image's height plus 10 pixels above the root.
        titleBar.Position = new float2(0f, -MissileWarningIndent.Rect.height / 2 - 10);
        titleBar.NormalColor = new Color(1, 0, 0);

        missileButtons = new List<GUIButtonNew>();

        this.incomingMissiles = incomingMissiles;

        // These subscriptions keep the buttons in step with the missile list.
        this.incomingMissiles.MissileDetected += AddMissileInBrowse;
        this.incomingMissiles.MissileLost += RemoveMissleOutBrowse;
    }

    public void AddMissileInBrowse(Missile missile)
    {
        GUIButtonNew button = GetMissileButton(missile);
        button.TextLabel.Text = string.Empty;

        // Count already includes the new missile. With a 32-pixel icon, the first button lands at
        // x = 32 + 10 + 37·1 = 79 and the second at 116.
        button.Position = new float2(missileAlertIconNormal.width + 10 + (missileAlertIconNormal.width + 5) * incomingMissiles.Count, 0f);
        SmartRect textRect = new SmartRect(new Rect(0f, 0f, 12f, 32f), button.Position, root);
        button.TextLabel.Rect = textRect.AbsRect;

        button.IsRendered = true;
        button.RecalculateAbsCoords();

        missileButtons.Add(button);
    }

    private GUIButtonNew GetMissileButton(Missile missile)
    {
        if (missile.MissileCard.IsNuke)
            return new GUIButtonNew(nukeAlertIconNormal, nukeAlertIconOver, nukeAlertIconPressed, root);
        else
            return new GUIButtonNew(missileAlertIconNormal, missileAlertIconOver, missileAlertIconPressed, root);
    }

    public void RemoveMissleOutBrowse(int nIndex)
    {
        // The index comes from IncomingMissiles.Remove, which raises the event only for an ID it
        // found.
        if (nIndex > -1)
        {
            // Each button after the removed one takes over the rect of the button before it, so
            // the row shifts left by one slot and leaves no gap.
            Rect oldphRect = missileButtons[nIndex].Rect;
            missileButtons.Remove(missileButtons[nIndex]);

            for (int i = nIndex, count = missileButtons.Count; i < count; ++i)
            {
                Rect phRectTmp = missileButtons[i].Rect;
                missileButtons[i].Rect = oldphRect;
                oldphRect = phRectTmp;
                missileButtons[i].RecalculateAbsCoords();
            }
        }
    }

    public override void Draw()
    {
        if (incomingMissiles.IsEmpty)
        {
            return;
        }

        // Checked every frame, so the corner art switches back once the last nuke is gone.
        MissileWarningIndent.Texture = incomingMissiles.HasNuclearMissiles() ? MissileWarningIndentTexNuclear : MissileWarningIndentTexNormal;
        titleBar.Draw();
        MissileWarningIndent.Draw();
        // At most 16 icons are drawn; further missiles are still tracked but have no visible
        // button.
        int cnt = Math.Min(missileButtons.Count, 16);
        for (int i = 0; i < cnt; ++i)
        {
            missileButtons[i].Draw();
        }
    }

    public override void RecalculateAbsCoords()
    {
        root.Position = new float2((Screen.width / 2) - 50, Screen.height - 230);
        base.RecalculateAbsCoords();

        titleBar.RecalculateAbsCoords();
        MissileWarningIndent.RecalculateAbsCoords();
        foreach (GUIButtonNew btn in missileButtons)
        {
            btn.RecalculateAbsCoords();
        }
    }

    /// <summary>
    /// Only the icons count as the hit area, so clicks on the title or the corner image are not
    /// claimed by the bar.
    /// </summary>
    public override bool Contains(float2 point)
    {
        foreach (GUIButtonNew btn in missileButtons)
        {
            if (btn.Contains(point))
            {
                return true;
            }
        }
        return false;
    }

    public override bool OnMouseDown(float2 mousePosition, UnityEngine.KeyCode mouseKey)
    {
        // Only the left mouse button is handled; any other key returns false and is not consumed.
        if (mouseKey != KeyCode.Mouse0) return false;

        foreach (GUIButtonNew btn in missileButtons)
        {
            if (btn.OnMouseDown(mousePosition, mouseKey))
            {
                return true;
            }
        }
        return false;
    }

    public override bool OnMouseUp(float2 mousePosition, UnityEngine.KeyCode mouseKey)
    {
        if (mouseKey != KeyCode.Mouse0) return false;

        int count = missileButtons.Count;
        for (int i = 0; i < count; ++i)
        {
            if (missileButtons[i].OnMouseUp(mousePosition, mouseKey))
            {
                // Button index i maps to missile index i because both lists are kept in the same
                // order.
                currentTarget = incomingMissiles.GetMissile(i);
                missileButtons[i].IsPressed = true;
                TargetSelector.SelectTargetRequest(currentTarget, false);

                // Releases the previously pressed icon. The bound check covers buttons that have
                // been removed since it was pressed.
                if (nPrevButtonPressed < count)
                    missileButtons[nPrevButtonPressed].IsPressed = false;
                nPrevButtonPressed = i;
                return true;
            }
        }
        return false;
    }

    public override void OnMouseMove(float2 mousePosition)
    {
        foreach (GUIButtonNew btn in missileButtons)
        {
            btn.OnMouseMove(mousePosition);
        }
    }
}
