// Something that draws itself where it is placed (e.g. a label over an image).
public interface IDrawable
{
    void Draw();
}
