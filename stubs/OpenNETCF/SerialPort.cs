// Stand-in for OpenNETCF.IO.Ports.SerialPort (OpenNETCF Smart Device Framework), which needs Windows CE.
// There is no serial hardware here: PortName, a Windows CE name such as "COM4:", is opened as a file in
// the working folder, where the meter stand-in or the Bluetooth stand-in links a serial line
// (a pseudo-terminal set raw with VMIN=0, VTIME=0, so a read returns at once with what has arrived).
using System;
using System.IO;
using System.Threading;

namespace OpenNETCF.IO.Ports
{
    public enum Parity { None, Odd, Even }

    public enum StopBits { None, One, Two, OnePointFive }

    public class SerialPort : IDisposable
    {
        FileStream _stream;

        public SerialPort() : this("COM1:")
        {
        }

        public SerialPort(string portName)
        {
            PortName = portName;
            BaudRate = 9600;
            DataBits = 8;
            Parity = Parity.None;
            StopBits = StopBits.One;
            ReadTimeout = -1;
            WriteTimeout = -1;
            ReadBufferSize = 4096;
            WriteBufferSize = 2048;
        }

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }
        public int ReadBufferSize { get; set; }
        public int WriteBufferSize { get; set; }

        public bool IsOpen
        {
            get { return _stream != null; }
        }

        public void Open()
        {
            if (IsOpen)
                throw new InvalidOperationException("The port is already open.");
            _stream = new FileStream(PortName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        }

        public void Close()
        {
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        public void DiscardInBuffer()
        {
            byte[] scrap = new byte[256];
            while (Stream.Read(scrap, 0, scrap.Length) > 0)
            {
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            Stream.Write(buffer, offset, count);
            Stream.Flush();
        }

        /// <summary>
        /// Waits up to ReadTimeout (forever when negative) for the first byte, then returns what has
        /// arrived, up to count bytes.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(ReadTimeout);
            int read;
            while ((read = Stream.Read(buffer, offset, count)) == 0)
            {
                if (ReadTimeout >= 0 && DateTime.UtcNow >= end)
                    throw new TimeoutException("The operation has timed out.");
                Thread.Sleep(10);
            }
            int more;
            while (read < count && (more = Stream.Read(buffer, offset + read, count - read)) > 0)
                read += more;
            return read;
        }

        FileStream Stream
        {
            get
            {
                if (_stream == null)
                    throw new InvalidOperationException("The port is closed.");
                return _stream;
            }
        }
    }
}
