namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum ImageFormat
    {
        Default,
        Bmp,
        EssPortrait,
        Jpeg,
        LPortrait,
        Large,
        MMPortrait,
        Medium,
        Original,
        Small,
        VerySmall,
        XLPortrait,
        XLarge,
        XXLPortrait,
        XXLarge,
        XXXLarge
    }
}
