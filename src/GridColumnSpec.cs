/*
 * Holds the display settings for one grid column: name, header text, width, foreground brush, text
 * alignment and an optional sort direction. Each value sits in a private field behind a plain
 * getter and setter, with no validation or change notification. The parameterless and name/header
 * constructors start the width at 80, while the longer constructors take the width from the
 * caller.
 */
using System.Windows;
using System.Windows.Media;

internal sealed class GridColumnSpec
{
    public GridColumnSpec()
    {
        this.SetWidth(80);
    }

    public GridColumnSpec(string name, string header) : this()
    {
        this.Name = name;
        this.SetHeader(header);
    }

    /// <summary>
    /// Does not chain to the parameterless constructor, so the default width of 80 is never applied
    /// here; the width argument sets it instead.
    /// </summary>
    public GridColumnSpec(string name, string header, double width)
    {
        this.Name = name;
        this.SetHeader(header);
        this.SetWidth(width);
    }

    public GridColumnSpec(string name, string header, double width, TextAlignment alignment)
    {
        this.Name = name;
        this.SetHeader(header);
        this.SetWidth(width);
        this.SetAlignment(alignment);
    }

    string _name = string.Empty;
    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    string _header = string.Empty;
    public string GetHeader()
    {
        return _header;
    }

    public void SetHeader(string value)
    {
        _header = value;
    }

    double _width;
    public double GetWidth()
    {
        return _width;
    }

    public void SetWidth(double value)
    {
        _width = value;
    }

    /// <summary>
    /// No constructor sets the foreground, so it stays null until SetForeground is called.
    /// </summary>
    Brush _foreground;
    public Brush GetForeground()
    {
        return _foreground;
    }

    public void SetForeground(Brush value)
    {
        _foreground = value;
    }

    /// <summary>
    /// Only the four-argument constructor sets this; otherwise it holds the enum's default value.
    /// </summary>
    TextAlignment _alignment;
    public TextAlignment GetAlignment()
    {
        return _alignment;
    }

    public void SetAlignment(TextAlignment value)
    {
        _alignment = value;
    }

    /// <summary>
    /// Null leaves the column with no sort direction.
    /// </summary>
    System.ComponentModel.ListSortDirection? _sortDirection;
    public System.ComponentModel.ListSortDirection? GetSortDirection()
    {
        return _sortDirection;
    }

    public void SetSortDirection(System.ComponentModel.ListSortDirection? value)
    {
        _sortDirection = value;
    }
}
