// Stand-in for the relay, not its firmware: a plain program on the other end of a pseudo-terminal
// (socat makes the pair) that answers the program's requests.
//   mono Device.exe <pseudo-terminal> <parameter file> <event file>
// The parameter file holds one package as the startup file does; the event file one event a line:
// date ddmmyy, time hhmmss, code, four values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Device
{
    public static class Relay
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        public static void Main(string[] args)
        {
            string package = string.Concat(File.ReadAllLines(args[1]));
            string pending = null;
            List<byte[]> log = new List<byte[]>();
            foreach (string line in File.ReadAllLines(args[2]))
            {
                if (line.Trim() != "")
                {
                    log.Add(Entry(Array.ConvertAll(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries), int.Parse)));
                }
            }

            // Two streams: Mono's FileStream writes back what it read into its shared buffer.
            using (FileStream input = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (FileStream port = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
            {
                StringBuilder request = new StringBuilder();
                int b;
                while ((b = input.ReadByte()) >= 0)
                {
                    if (b != '\r')
                    {
                        request.Append((char)b);
                        continue;
                    }
                    string r = request.ToString();
                    request.Clear();
                    if (r == "P")
                    {
                        Reply(port, Latin1.GetBytes(package));
                    }
                    else if (r == "E")
                    {
                        byte[] entries = new byte[100 * 18];
                        for (int i = 0; i < log.Count; i++)
                        {
                            log[i].CopyTo(entries, i * 18);
                        }
                        Reply(port, entries);
                    }
                    else if (r.EndsWith("N"))
                    {
                        // New parameters are echoed when their code opens the code lock (0000: none).
                        string offered = r.Substring(0, r.Length - 1);
                        string code = package.Split(';')[10];
                        pending = (code == "0000" || offered.Split(';')[10] == code) ? offered : null;
                        Reply(port, Latin1.GetBytes(pending ?? "Error:CodeWrong;"));
                    }
                    else if (r == "V" && pending != null)
                    {
                        package = pending;
                        pending = null;
                        DateTime now = DateTime.Now;
                        log.Add(Entry(new[] { int.Parse(now.ToString("ddMMyy")), int.Parse(now.ToString("HHmmss")), 65, 0, 0, 0, 0 }));
                        if (log.Count > 100)
                        {
                            log.RemoveAt(0);
                        }
                    }
                    else if (r == "U")
                    {
                        pending = null;
                    }
                }
            }
        }

        /// <summary>18 bytes, big-endian: time (4), date (4), code (2), four values (2 each).</summary>
        private static byte[] Entry(int[] e)
        {
            byte[] entry = new byte[18];
            int[] fields = { e[1], e[0], e[2], e[3], e[4], e[5], e[6] };
            int at = 18;
            for (int f = 6; f >= 0; f--)
            {
                for (int n = f < 2 ? 4 : 2, value = fields[f]; n > 0; n--, value >>= 8)
                {
                    entry[--at] = (byte)value;
                }
            }
            return entry;
        }

        private static void Reply(FileStream port, byte[] body)
        {
            byte[] fin = Latin1.GetBytes("FIN\r\n");
            port.Write(body, 0, body.Length);
            port.Write(fin, 0, fin.Length);
            port.Flush();
        }
    }
}
