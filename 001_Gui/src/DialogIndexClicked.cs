/// <summary>
/// Handler that takes the index of the clicked entry as an int.
/// </summary>
public delegate void DialogIndexClicked(int index);
