namespace TellaLin.Datafox.BusinessLayer.Entities
{
    using TellaLin.Datafox.Enums;

    /// <summary>
    /// The answer to a booking that is shown on the device it came from.
    /// </summary>
    public class LoggingMessage
    {
        public string SerialNr { get; set; }
        public string TransponderId { get; set; }
        public LoggingResult Result { get; set; }
        public string Text { get; set; }
    }
}
