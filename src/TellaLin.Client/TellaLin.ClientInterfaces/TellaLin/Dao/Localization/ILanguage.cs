namespace TellaLin.Dao.Localization
{
    /// <summary>
    /// A language the user interface can be shown in; Code is the culture name.
    /// </summary>
    public interface ILanguage
    {
        string Name { get; set; }
        string Identifier { get; set; }
        int Code { get; set; }
    }
}
