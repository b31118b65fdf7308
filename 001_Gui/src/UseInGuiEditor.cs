using System;

// Marks an element class for the GUI editor, with the layout document its parameterless form loads.
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class UseInGuiEditor : Attribute
{
    private readonly string defaultLayout;

    public UseInGuiEditor()
        : this(string.Empty)
    {
    }

    public UseInGuiEditor(string defaultLayout)
    {
        this.defaultLayout = defaultLayout;
    }

    public string DefaultLayout
    {
        get { return defaultLayout; }
    }

    // The layout named on T; empty when T has none, which loads nothing.
    public static string GetDefaultLayout<T>()
    {
        UseInGuiEditor attribute = (UseInGuiEditor)Attribute.GetCustomAttribute(typeof(T), typeof(UseInGuiEditor), false);
        return attribute != null ? attribute.DefaultLayout : string.Empty;
    }
}
