namespace TellaLin.Wpf.Extensions.Assistent
{
    /// <summary>
    /// A page of an assistant as seen by the window that hosts it.
    /// </summary>
    public interface IAssistentModel
    {
        bool IsNextStepEnabled { get; }

        bool IsPreviousStepEnabled { get; }

        void NextStep();
    }
}
