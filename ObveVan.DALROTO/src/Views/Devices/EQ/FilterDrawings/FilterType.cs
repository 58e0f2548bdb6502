namespace ObveVan.DALROTO.Views.Devices.EQ.FilterDrawings
{
    /// <summary>
    /// The filter a drawing shows; it picks the filter model and the shape of the curve.
    /// </summary>
    public enum FilterType
    {
        ParametricEQ,
        LowPass,
        HighPass,
        LowShelf,
        HighShelf
    }

    /// <summary>
    /// Raised by a drawing when its curve has been recomputed; the sender is the drawing.
    /// </summary>
    public delegate void ValuesRefreshedHandler(object sender);

    /// <summary>
    /// Raised by a drawing that asks to be redrawn.
    /// </summary>
    public delegate void RefreshEventHandler(FilterDrawing sender);
}
