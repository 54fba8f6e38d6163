namespace TellaLin.TelviLia.Controls.Events
{
    /// <summary>Asks the open user profile lists to reload.</summary>
    public class UpdateUserProfileList
    {
    }
}
