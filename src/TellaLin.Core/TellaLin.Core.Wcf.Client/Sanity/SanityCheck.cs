/*
 * Holds a service name, three integer timings and an error text, with no logic of its own.
 */
namespace TellaLin.Core.Wcf.Client.Sanity
{
    public class SanityCheck
    {
        public string Service { get; set; }

        public int OverallTime { get; set; }

        public int SendTime { get; set; }

        public int ReceiveTime { get; set; }

        public string Error { get; set; }
    }
}
