namespace TellaLin.Datafox.DataAccessLayer
{
    using TellaLin.Datafox.DataAccessLayer.Datafox;

    /// <summary>
    /// One line of an info text as uploaded to a device: type ('C' common, 'I' important), badge, text.
    /// </summary>
    public class Infotext
    {
        public char InfoType { get; }
        public string TransponderId { get; }
        public string Text { get; }

        public Infotext(char infoType, string transponderId, string text)
        {
            this.InfoType = infoType;
            this.TransponderId = transponderId;
            this.Text = StringHelper.Limit(text, InfoTextTransformExtensionMethod.COLUMNWIDTH);
        }
    }
}
