/*
 * Pairs display text with a value. The parameterless constructor marks the entry as new, and the
 * text-and-value constructor marks it as existing.
 */
namespace TellaLin.Wpf.Common.UI.Entities
{
    public class Resource<T>
    {
        public Resource()
        {
            IsNewItem = true;
        }

        public Resource(string text, T value)
        {
            Text = text;
            Value = value;
            IsNewItem = false;
        }

        public string Text { get; set; }
        public T Value { get; set; }
        public bool IsNewItem { get; set; }
    }
}
