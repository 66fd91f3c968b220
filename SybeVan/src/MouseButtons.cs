namespace SybeVan
{
    /// <summary>
    /// The click a mouse action makes.
    /// </summary>
    public enum MouseButtons
    {
        None,
        Left,
        Right,
        DoubleLeft,
        DoubleRight
    }
}
