// Resource folders, relative to Resources, that the uGUI views load their prefabs and images from.
public static class Paths
{
    public static class Ui
    {
        public const string Prefabs = "Ui/Prefabs";
        public const string Images = "Ui/Images";
    }
}
