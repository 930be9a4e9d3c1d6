namespace MarkerCore.Dom
{
    /// <summary>
    /// Enalbed is the resting state of a hot element.
    /// </summary>
    public enum HotStates
    {
        Enalbed,
        MouseHover,
        MouseDown
    }
}
