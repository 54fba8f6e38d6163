// Plain stand-in for the Datafox device library DFComDLL: a device. Terminals live in memory,
// are attached under an address ("ip:port" or "COMn") and keep the tables, variables and
// bookings written to or queued on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DFComDLL
{
    /// <summary>An emulated terminal.</summary>
    public class Terminal
    {
        public string SerialNr { get; set; }
        public int DeviceType { get; set; }
        public DateTime SystemTime { get; set; } = DateTime.Now;
        public Dictionary<string, List<string[]>> Tables { get; } = new Dictionary<string, List<string[]>>();
        public Dictionary<string, string> Variables { get; } = new Dictionary<string, string>();
        /// <summary>Bookings waiting to be read, each a query string.</summary>
        public Queue<string> Records { get; } = new Queue<string>();
        public int Restarts { get; set; }
    }

    public static class DFCom
    {
        private static readonly Dictionary<string, Terminal> attached = new Dictionary<string, Terminal>();
        private static readonly Dictionary<int, Terminal> open = new Dictionary<int, Terminal>();

        public static bool ListenerRunning { get; private set; }

        public static void Attach(string address, Terminal terminal) { lock (attached) attached[address] = terminal; }

        /// <summary>Opens a channel to the terminal at the address; false if none answers.</summary>
        public static bool Open(int channel, string address)
        {
            lock (attached)
            {
                if (!attached.TryGetValue(address, out var terminal)) return false;
                open[channel] = terminal;
                return true;
            }
        }

        public static void Close(int channel) { lock (attached) open.Remove(channel); }

        public static Terminal Channel(int channel)
        {
            lock (attached)
            {
                if (!open.TryGetValue(channel, out var terminal)) throw new InvalidOperationException("Channel " + channel + " is not open.");
                return terminal;
            }
        }

        public static void WriteTable(int channel, string table, IEnumerable<string[]> rows) => Channel(channel).Tables[table] = rows.ToList();

        public static List<string> ReadRecords(int channel)
        {
            var terminal = Channel(channel);
            var result = terminal.Records.ToList();
            terminal.Records.Clear();
            return result;
        }

        public static void StartListener() => ListenerRunning = true;

        public static void StopListener() => ListenerRunning = false;

        /// <summary>Terminals attached under a port (active mode): (port, serial number).</summary>
        public static IEnumerable<Tuple<int, string>> Connected()
        {
            lock (attached)
                return attached.Where(a => ListenerRunning && int.TryParse(a.Key.Split(':').Last(), out _))
                               .Select(a => Tuple.Create(int.Parse(a.Key.Split(':').Last()), a.Value.SerialNr)).ToList();
        }
    }
}
