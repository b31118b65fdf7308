/*
 * Accumulates lines, each prefixed with four spaces per indent level; Indent and UnIndent change
 * the level, which never drops below zero, and ToString returns all text.
 */
using System.Text;

public class IndentWriter
{
    public void Indent()
    {
        _indent++;
    }

    public void UnIndent()
    {
        if (_indent > 0)
        {
            _indent--;
        }
    }

    public void WriteLine(string line)
    {
        _sb.AppendLine(CreateIndent() + line);
    }

    private string CreateIndent()
    {
        StringBuilder indent = new StringBuilder();
        for (int i = 0; i < _indent; i++)
        {
            indent.Append("    ");
        }
        return indent.ToString();
    }

    public override string ToString()
    {
        return _sb.ToString();
    }
    
    private int _indent;
    private StringBuilder _sb = new StringBuilder();
}
