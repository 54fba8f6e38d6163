namespace TellaLin.TelviLia.Controls.CustomFieldsEditor
{
    /// <summary>Asks the custom fields dialog to check its fields again for duplicate property names.</summary>
    public class ValidateCustomFields
    {
    }
}
