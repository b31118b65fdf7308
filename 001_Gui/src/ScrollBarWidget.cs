// NGUI scroll bar of a list; its sprites are recoloured by the contents that use it.
public class ScrollBarWidget : NguiWidget
{
}
