/*
 * Builds option-window rows by loading a prefab from the options GUI folder and adding an instance
 * under the parent with NGUITools.AddChild.
 */
using UnityEngine;

public static class NguiWidgetFactory
{
    // The rows of the options window, made from their prefabs under the given parent.
    public static class Options
    {
        private const string Path = "GUI/gui_2013/ui_elements/options/";

        public static OptionButtonElement CreateButtonElement(GameObject parent)
        {
            return Create<OptionButtonElement>(parent, "OptionButtonElement");
        }

        public static OptionsSliderElement CreateSliderElement(GameObject parent)
        {
            return Create<OptionsSliderElement>(parent, "OptionsSliderElement");
        }

        private static T Create<T>(GameObject parent, string prefab) where T : Component
        {
            GameObject element = NGUITools.AddChild(parent, Resources.Load<GameObject>(Path + prefab));
            // Gives null when the instance lacks a T component.
            return element.GetComponent<T>();
        }
    }
}
