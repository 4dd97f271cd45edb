/// <summary>
/// Helpers for reading data-table cells.
/// </summary>
public static class CUtilityFunction
{
    /// <summary>
    /// Returns the cell trimmed, or "0" for an empty cell, so that number parsing still works.
    /// </summary>
    public static string StringIsNullOrEmpty(string str)
    {
        if (string.IsNullOrEmpty(str) || str.Trim().Length == 0)
        {
            return "0";
        }
        return str.Trim();
    }
}
