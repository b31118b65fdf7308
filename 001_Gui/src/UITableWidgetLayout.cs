/// <summary>
/// The direction UITableWidget lays its children out in: a row or a column.
/// </summary>
public enum UITableWidgetLayout
{
    Horizontal,
    Vertical
}
