public static class Formatter
{
    /// <summary>
    /// This gives two digits, so 5 becomes "05" and 12 stays "12".
    /// </summary>
    public static string ZeroBeforeInt(int value)
    {
        return value.ToString("00");
    }
}
