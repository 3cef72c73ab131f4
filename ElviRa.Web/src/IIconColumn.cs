namespace ElviRa.Web {
    /// <summary>
    /// Marks a grid column that shows an icon; grids render such columns through the icon path.
    /// </summary>
    public interface IIconColumn {
    }
}
