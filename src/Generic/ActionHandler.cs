namespace Generic
{
    /// <summary>
    /// The handler that a <see cref="MenuOption"/> runs when it is chosen.
    /// </summary>
    public delegate void ActionHandler();

    /// <summary>
    /// The value multiplies half the free space: start, centre, end.
    /// </summary>
    public enum HorizontalAlignment { Left = 0, Center = 1, Right = 2 }

    public enum VerticalAlignment { Top = 0, Center = 1, Bottom = 2 }
}
