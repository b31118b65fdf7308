// The one-button bar at the bottom of a dialog box.
public class OneButtonDialogBar : OneButtonBar
{
}
