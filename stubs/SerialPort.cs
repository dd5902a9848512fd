// Stand-in for System.IO.Ports.SerialPort, compiled into the program on Mono only: Mono's SerialPort
// never raises DataReceived on Linux and cannot open a pseudo-terminal. This one opens the named
// device as a file, reads it on a thread of its own and raises DataReceived on that thread after
// bytes arrive. Only the members that Form1 calls are here; the enums stay System.IO.Ports'.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace CDMR_NEU_Kommunikation
{
    public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    public class SerialDataReceivedEventArgs : EventArgs
    {
        internal SerialDataReceivedEventArgs(SerialData eventType)
        {
            EventType = eventType;
        }

        public SerialData EventType { get; }
    }

    public class SerialPort : IDisposable
    {
        private readonly object gate = new object();
        private readonly Queue<byte> received = new Queue<byte>();
        private FileStream stream;

        public SerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            PortName = portName;
        }

        public event SerialDataReceivedEventHandler DataReceived;

        public string PortName { get; set; }
        public bool RtsEnable { get; set; }
        public Handshake Handshake { get; set; }

        public bool IsOpen
        {
            get { return stream != null; }
        }

        public int BytesToRead
        {
            get { lock (gate) { return received.Count; } }
        }

        public static string[] GetPortNames()
        {
            return System.IO.Ports.SerialPort.GetPortNames();
        }

        public void Open()
        {
            stream = new FileStream(PortName, FileMode.Open, FileAccess.ReadWrite);
            // Mono flushes a FileStream and stops buffering its writes when its handle is first taken:
            // taken here, before the reader thread starts and before any Write, it can't change a stream
            // under a running Write.
            _ = stream.SafeFileHandle;
            new Thread(Read) { IsBackground = true }.Start(stream);
        }

        public void Close()
        {
            lock (gate)
            {
                if (stream != null)
                {
                    stream.Dispose();
                    stream = null;
                }
                received.Clear();
                Monitor.PulseAll(gate);
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>As System.IO.Ports' port, a closed one cannot clear its buffers.</summary>
        public void DiscardInBuffer()
        {
            ThrowIfClosed();
            lock (gate)
            {
                received.Clear();
            }
        }

        public void DiscardOutBuffer()
        {
            // Writes go out at once, so nothing waits to be sent.
            ThrowIfClosed();
        }

        private void ThrowIfClosed()
        {
            if (stream == null)
            {
                throw new InvalidOperationException("The port is closed.");
            }
        }

        public void Write(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        /// <summary>Waits for the next received byte; -1 once the port is closed.</summary>
        public int ReadByte()
        {
            lock (gate)
            {
                while (received.Count == 0 && stream != null)
                {
                    Monitor.Wait(gate);
                }
                return received.Count > 0 ? received.Dequeue() : -1;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int poll([In, Out] PollFd[] fds, uint nfds, int timeout);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);

        /// <summary>
        /// Reads what the device sends while this stream is the open one. The read itself happens
        /// under the lock that Close takes, only after poll saw bytes, so a closed port reads
        /// nothing more and a reopened one loses no byte to an old thread.
        /// </summary>
        private void Read(object opened)
        {
            FileStream own = (FileStream)opened;
            PollFd[] fds = { new PollFd { fd = own.SafeFileHandle.DangerousGetHandle().ToInt32(), events = 1 } };
            byte[] chunk = new byte[4096];
            while (true)
            {
                int ready = poll(fds, 1, 50);
                int count = 0;
                lock (gate)
                {
                    if (stream != own)
                    {
                        return;
                    }
                    if (ready > 0 && (fds[0].revents & 1) != 0)
                    {
                        count = read(fds[0].fd, chunk, new IntPtr(chunk.Length)).ToInt32();
                        for (int i = 0; i < count; i++)
                        {
                            received.Enqueue(chunk[i]);
                        }
                        Monitor.PulseAll(gate);
                    }
                }
                if (count > 0 && DataReceived != null)
                {
                    DataReceived(this, new SerialDataReceivedEventArgs(SerialData.Chars));
                }
                else if (ready > 0 && count <= 0)
                {
                    // The other end hung up: wait as a port does with no cable.
                    Thread.Sleep(50);
                }
            }
        }
    }
}
