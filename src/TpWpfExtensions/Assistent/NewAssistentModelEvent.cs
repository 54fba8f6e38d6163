/*
 * Carries one IAssistentModel, set once in the constructor and read-only afterwards; a null model
 * is stored as given.
 */
namespace TellaLin.Wpf.Extensions.Assistent
{
    public class NewAssistentModelEvent
    {
        public NewAssistentModelEvent(IAssistentModel assistentModel)
        {
            AssistentModel = assistentModel;
        }

        public IAssistentModel AssistentModel { get; private set; }
    }
}
