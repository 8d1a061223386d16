/*
 * Drives a Modbus RTU master over a serial port: it builds request frames for reading and writing
 * registers, sends them, and checks the replies by length and CRC. The public Read and Write
 * methods for 16-bit and 32-bit registers all go through PerformModbusFunction. That method builds
 * a frame with BuildRtuFunctionPacket, writes it while holding a lock on the port, waits, reads
 * one reply and retries on errors. CalcCrc is used both to build frames and by ValidCrc, so
 * outgoing and incoming CRCs use the same byte-swapped layout. A failure that uses up the retries
 * closes the port, records the message in ErrorString, raises ConnectionFailed and rethrows. The
 * port must be set up through SerialPort and opened with Open before any read or write.
 */
using System;
using System.Threading;

using OpenNETCF.IO.Ports;

namespace RalneNo
{
    public class ModbusDriver
    {
        const Int32 _bytesOn16Bits = 2;
        /// <summary>
        /// A read reply starts with the unit id, function code and byte count, so register data
        /// begins at index 3.
        /// </summary>
        const Int32 _registerSerialRtuDataOffset = 3;
        /// <summary>
        /// Modbus CRC-16 polynomial in the bit-reversed form that suits the right-shifting loop in
        /// CalcCrc.
        /// </summary>
        const Int32 _crcPolynomial = 40961;
        const Int32 _readSerialRtuPacketHeaderLenght = 6;
        const Int32 _crcBytes = 2;
        /// <summary>
        /// A write reply echoes the unit id, function code, two address bytes and two count bytes,
        /// then the two CRC bytes.
        /// </summary>
        const Int32 _writeRtuResponseLenght = 8;
        /// <summary>
        /// Write request header: unit id, function code, two address bytes, two count bytes and one
        /// byte count, before the register data.
        /// </summary>
        const Int32 _writeSerialRtuPacketHeaderLenght = 7;
        const Int32 _maxZeroReadings = 30;
        /// <summary>
        /// Extra attempts after the first failure. PerformModbusFunction shares one counter across
        /// all kinds of failure, so a call makes at most four attempts.
        /// </summary>
        int _retryTimes = 3;


        /// <summary>
        /// Exposes the port so the caller can set its name, baud rate and other settings. The
        /// driver sets none of these itself, so this must happen before Open.
        /// </summary>
        public OpenNETCF.IO.Ports.SerialPort SerialPort
        {
            get
            {
                return _serialPort;
            }
        }


        /// <summary>
        /// Maximum value for 16bit Modbus register acquisition.
        /// </summary>
        public const Int32 MaxNumberOf16bitRegisters = 127;

        OpenNETCF.IO.Ports.SerialPort _serialPort;
        /// <summary>
        /// Only the low 8 bits are sent, because BuildRtuFunctionPacket casts the id to a byte.
        /// </summary>
        private int _unitId;


        /// <summary>
        /// Modbus board unit id.
        /// </summary>
        public int UnitId
        {
            get { return _unitId; }
            set { _unitId = value; }
        }

        /// <summary>
        /// Raised after Open actually opens the port and after every Close, including the Close
        /// made after a failed transaction.
        /// </summary>
        public event EventHandler StateChanged;
        protected virtual void OnStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Creates the driver with a new, not yet opened com port.
        /// </summary>
        public ModbusDriver()
        {
            _serialPort = new SerialPort();   
        }



        /// <summary>
        /// Returns true if the com port is already open.
        /// </summary>
        public bool IsOpen
        {
            get { return _serialPort.IsOpen; }
        }

        /// <summary>
        /// Returns true if the com port is not open.
        /// </summary>
        public bool IsClosed
        {
            get { return !_serialPort.IsOpen; }
        }

        /// <summary>
        /// Opens the Driver port if not already open.
        /// </summary>
        public void Open()
        {
            // The early return keeps StateChanged from firing when nothing has changed.
            if (_serialPort.IsOpen)
                return;
            _serialPort.Open();
            OnStateChanged();
        }

        /// <summary>
        /// Closes the port driver.
        /// </summary>
        public void Close()
        {
            _serialPort.Close();
            OnStateChanged();
			// Always waits 200 ms after closing, even if the port was already closed. On the
			// failure path this delay comes before the exception is rethrown.
			System.Threading.Thread.Sleep(200);
         }

        /// <summary>
        /// Reads the specific count of 16-bit Modbus Registers starting at the supplied register address.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="numberOf16bitRegisters"></param>
        /// <returns></returns>
        public byte[] Read16BitModbusRegisters(int address, int numberOf16bitRegisters)
        {
            // Get the raw data
            byte[] response = PerformModbusFunction(
                ModbusFunctionCode.Read, address, numberOf16bitRegisters, null);

            // Copy the data (but not the header)
            byte[] data = new byte[numberOf16bitRegisters * _bytesOn16Bits];
            // The reply buffer is one byte longer than the expected reply, so copying
            // numberOf16bitRegisters * 2 bytes from offset 3 stops before the CRC and the spare
            // byte. Example: 4 registers give a 14-byte buffer, and the 8 data bytes are copied
            // from indices 3 to 10.
            Array.Copy(
                response,
                _registerSerialRtuDataOffset,
                data,
                0,
                data.Length);

            return data;
        }

        /// <summary>
        /// Reads the specific count of 32-bit Modbus Registers starting at the supplied register address.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="numberOf32bitRegisters"></param>
        /// <returns></returns>
        public byte[] Read32BitModbusRegisters(int address, int numberOf32bitRegisters)
        {
            // Each 32-bit register is two 16-bit registers on the wire. Passing true makes the
            // frame's count field carry the 32-bit count, while the reply length and copy size
            // still use the 16-bit count. Example: 3 registers give 6 sixteen-bit registers, a
            // count field of 3 and 12 data bytes.
            int num16bitRegisters = numberOf32bitRegisters * 2;

            // Get the raw data
            byte[] response = PerformModbusFunction(
                ModbusFunctionCode.Read, address, num16bitRegisters, null, true);

            // Copy the data (but not the header)
            byte[] data = new byte[num16bitRegisters * _bytesOn16Bits];
            Array.Copy(
                response,
                _registerSerialRtuDataOffset,
                data,
                0,
                data.Length);
                
            return data;
        }

        /// <summary>
        /// Reverses the four input bytes before BitConverter, so on a little-endian host input byte
        /// 0 becomes the most significant. Example: {0x00, 0x00, 0x01, 0x02} becomes {0x02, 0x01,
        /// 0x00, 0x00}, which reads as 258.
        /// </summary>
        private int MakeDoubleWordFromLsbFirst(byte[] lsbFirstData)
        {
            byte[] data = new byte[4];
            data[0] = lsbFirstData[3];
            data[1] = lsbFirstData[2];
            data[2] = lsbFirstData[1];
            data[3] = lsbFirstData[0];
            return BitConverter.ToInt32(data, 0);
        }

        /// <summary>
        /// Same byte reversal as MakeDoubleWordFromLsbFirst, but the four bytes are read as an IEEE
        /// single instead of an integer.
        /// </summary>
        private float MakeFloatFromLsbFirst(byte[] lsbFirstData)
        {
            byte[] data = new byte[4];
            data[0] = lsbFirstData[3];
            data[1] = lsbFirstData[2];
            data[2] = lsbFirstData[1];
            data[3] = lsbFirstData[0];
            return BitConverter.ToSingle(data, 0);
        }

        /// <summary>
        /// Swaps the two bytes before BitConverter, so {0x01, 0x02} gives 0x0102 = 258 on a
        /// little-endian host.
        /// </summary>
        private Int16 MakeWordFromLsbFirst(byte[] lsbFirstData)
        {
            byte[] data = new byte[2];
            data[0] = lsbFirstData[1];
            data[1] = lsbFirstData[0];
            return BitConverter.ToInt16(data, 0);
        }

        /// <summary>
        /// Writes a set of continous 16-bit Registers starting at the supplied address.
        /// </summary>
        /// <param name="address">The first register to write.</param>
        /// <param name="numberOf16bitRegisters">The number of registers to write.</param>
        /// <param name="registerData">The data to write the registers to.</param>
        public void Write16BitModbusRegisters(
            int address, int numberOf16bitRegisters, byte[] registerData)
        {
            // registerData must hold exactly numberOf16bitRegisters * 2 bytes. A longer array
            // makes CopyTo throw in BuildRtuFunctionPacket, and a shorter one leaves the remaining
            // frame bytes zero before the CRC. The echoed reply is checked and then discarded.
            PerformModbusFunction(
                ModbusFunctionCode.Write, address, numberOf16bitRegisters, registerData);
        }

        public void Write32BitModbusRegisters(
            int address, int numberOf32bitRegisters, byte[] registerData)
        {
            // The count field carries numberOf32bitRegisters, but the byte count and frame size
            // use the doubled 16-bit count, so registerData needs four bytes per 32-bit register.
            PerformModbusFunction(
                ModbusFunctionCode.Write, address, numberOf32bitRegisters * 2, registerData, true);
        }

        private byte[] PerformModbusFunction(
            ModbusFunctionCode function,
            int address,
            int numberOf16bitRegisters,
            byte[] registerData)
        {
            // Uses the plain 16-bit count field.
            return PerformModbusFunction(
                function, address, numberOf16bitRegisters, registerData, false);
        }
 
        private byte[] PerformModbusFunction(
            ModbusFunctionCode function,
            int address,
            int numberOf16bitRegisters,
            byte[] registerData,
            bool send32BitCount)
        {

                        // Checked before any I/O, so an oversized request throws without touching
                        // the port or ErrorString. A limit of 127 registers keeps the write byte
                        // count, at most 254, within one byte.
                        if (numberOf16bitRegisters > MaxNumberOf16bitRegisters)
            {
                string error = "Bytes Requested are too many for a single packet";
                throw new NotSupportedException(error);
            }
            


            byte[] response = null;

            // Package the request up
            byte[] packet = BuildRtuFunctionPacket(
                function, UnitId, address, numberOf16bitRegisters, registerData, send32BitCount);

            Exception ex = null;
            int numberOfRecoveryRetries = 0;

            bool done = false;
            // Cleared at the start of each call, so ErrorString is empty after a successful call.
            _errorString = string.Empty;
            while (!done)
            {
                // The lock covers one attempt: the write, wait and read happen together, so
                // another thread using the same driver cannot interleave frames. The finally
                // releases the lock on break, continue and exceptions alike.
                Monitor.Enter(_serialPort);
                try
                {
                    try
                    {

                        // Drops stale bytes from an earlier or abandoned reply, so the read below
                        // sees only the answer to this packet.
                        _serialPort.DiscardInBuffer();
                        _serialPort.Write(
                            packet, 0, packet.Length);
                        int expectedResponseLength;
                        switch (function)
                        {
                            case ModbusFunctionCode.Read:
                                // Example: reading 10 registers expects 3 + 20 + 2 = 25 bytes.
                                expectedResponseLength =
                                    _registerSerialRtuDataOffset +
                                    numberOf16bitRegisters * _bytesOn16Bits +
                                    _crcBytes;
                                break;

                            case ModbusFunctionCode.Write:
                                expectedResponseLength = _writeRtuResponseLenght;
                                break;

                            default:
                                throw new NotSupportedException();
                        }

                        // Get the return packet
                        response =
                            new byte[expectedResponseLength + 1];
                        int lengthReceived = 0;
                        // Only one Read is made, after a fixed 800 ms wait. It asks for at most
                        // the expected length, and any shortfall is judged by the CRC and length
                        // checks below.
                        Thread.Sleep(800);
                         lengthReceived = _serialPort.Read(response, 0, expectedResponseLength);

                        // Make sure nothing else came in
                        if (lengthReceived > expectedResponseLength)
                        {
                            if (numberOfRecoveryRetries++ >= _retryTimes)
                            {
                                ex = new Exception("Message Received is Too Long");
                                break;
                            }
                            continue;
                        }

                        // Check the CRC field
                        if (!ValidCrc(response, lengthReceived))
                        {
                            // The post-increment compares the old count: failures with the counter
                            // at 0, 1 and 2 retry, and the fourth failure stops. A CRC failure
                            // resends the packet at once, without the 200 ms pause used after
                            // exceptions.
                            if (numberOfRecoveryRetries++ >= _retryTimes)
                            {
                                ex = new Exception("Bad CRC");
                                break;
                            }
                            continue;
                        }

                        // A shorter reply with a good CRC is a Modbus exception reply (the
                        // function code with its high bit set, then the exception code).
                        if (lengthReceived != expectedResponseLength)
                        {
                            // There is no retry here, and the exception code at index 2 goes into
                            // the message.
                            ex = new Exception("Modbus exception " + response[2]);
                            break;
                        }

                        done = true;
                    }
                    catch (Exception exx)
                    {
                        // Port errors and timeouts from Write or Read end up here and share the
                        // retry counter with the checks above. The 200 ms pause is taken before
                        // the next attempt.
                        if (numberOfRecoveryRetries++ >= _retryTimes)
                        {
                            ex = exx;
                            break;
                        }
                        Thread.Sleep(200);
                    }
                }
                finally
                {
                    Monitor.Exit(_serialPort);
                }
            }
           
            // On any final failure the port is closed, which raises StateChanged. Then ErrorString
            // is set and ConnectionFailed is raised before the exception reaches the caller, and
            // the caller must call Open again before the next request.
            if (ex != null)
            {
                Close();
                _errorString = ex.Message;
                OnConnectionFailed();
                throw ex;
            }
           
            // For reads this is the raw frame, including the header, the CRC and one spare
            // trailing byte. Writes ignore it.
            return response;
        }

        /// <summary>
        /// Raised only from the failure path of PerformModbusFunction, after the port is closed and
        /// ErrorString is set, on the calling thread.
        /// </summary>
        public event EventHandler ConnectionFailed;
        private void OnConnectionFailed()
        {
            if (ConnectionFailed != null)
            {
                ConnectionFailed(this, EventArgs.Empty);
            }
        }


        string _errorString;
        /// <summary>
        /// Gets the last driver connection error description.
        /// </summary>
        public string ErrorString
        {
            get
            {
                return _errorString;
            }
        }

        /// <summary>
        /// The received CRC bytes are combined with the first byte as the high byte, which matches
        /// the swapped value CalcCrc returns. Fewer than two bytes, including an empty read, count
        /// as invalid.
        /// </summary>
        private bool ValidCrc(byte[] data, int length)
        {
            if (length < _crcBytes)
                return false;
            // Compare the incoming CRC with the calculated CRC
            int inputCrc = (data[length - 2] << 8) + data[length - 1];
            int calculatedCrc = CalcCrc(data, length - 2);
            return calculatedCrc == inputCrc;
        }



        /// <summary>
        /// Calcs the Cyclical Redundancy Check from the input data
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static Int32 CalcCrc(byte[] data, Int32 blockSize)
        {
            // Modbus CRC-16: start at 0xFFFF, XOR each byte in, then shift right eight times,
            // folding in the polynomial whenever a 1 bit drops out.
            Int32 CRC = 0x0000FFFF;
            for (Int32 pos = 0; pos < blockSize; pos++)
            {
                CRC = CRC ^ data[pos];
                for (Int32 i = 1; i <= 8; i++)
                {
                    if ((CRC & 1) != 0)
                    {
                        CRC = (CRC >> 1) ^ _crcPolynomial;
                    }
                    else
                    {
                        CRC >>= 1;
                    }
                }
            }

            // The bytes are swapped so the high byte of the result is the CRC's low byte, which
            // Modbus sends first. Example: a register value of 0x1234 is returned as 0x3412 and
            // written as 0x34 then 0x12.
            Int32 H = CRC >> 8;
            Int32 L = (CRC & 0x000000FF) << 8;

            return L + H;
        }

        /// <summary>
        /// Returns a Valid Request packet.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="numberOf16bitRegisters"></param>
        /// <returns></returns>
        private static byte[] BuildRtuFunctionPacket(
            ModbusFunctionCode functionCode,
            int unitId,
            int address,
            int numberOf16bitRegisters,
            byte[] registerData,
            bool send32BitCount)
        {
            Int32 dataOffset = 0;
            byte[] data;
            switch (functionCode)
            {
                case ModbusFunctionCode.Read:
                    // A read request is six header bytes plus two CRC bytes.
                    data = new byte[8];
                    break;
                case ModbusFunctionCode.Write:
                    // Example: writing 2 registers gives 4 + 7 + 2 = 13 bytes.
                    data = new byte[numberOf16bitRegisters * _bytesOn16Bits + _writeSerialRtuPacketHeaderLenght + _crcBytes];
                    break;

                default:
                    throw new NotSupportedException();
            }

            data[dataOffset] = (byte)unitId;
            data[dataOffset + 1] = (byte)functionCode;
            // Address and count are sent big-endian, and only the low 16 bits of each are sent.
            data[dataOffset + 2] = (byte)(address >> 8);
            data[dataOffset + 3] = (byte)(address & 0xff);

            if (send32BitCount)
            {
                // Shifting by one extra bit halves the 16-bit count, so the field carries the
                // number of 32-bit registers: 6 becomes 0x00, 0x03.
                data[dataOffset + 4] = (byte)(numberOf16bitRegisters >> 9);
                data[dataOffset + 5] = (byte)((numberOf16bitRegisters >> 1) & 0xff);
            }
            else
            {
                data[dataOffset + 4] = (byte)(numberOf16bitRegisters >> 8);
                data[dataOffset + 5] = (byte)(numberOf16bitRegisters & 0xff);
            }

            if (functionCode == ModbusFunctionCode.Write)
            {
                // The byte count is always based on the 16-bit registers, even in 32-bit mode.
                data[dataOffset + 6] = (byte)(numberOf16bitRegisters * _bytesOn16Bits);
                registerData.CopyTo(data, dataOffset + 7);
            }

            // The CRC covers every byte except the last two, which are then filled with it.
            int crc = CalcCrc(data, data.Length - 2);

            // Write the CRC out
            data[data.Length - 2] = (byte)(crc >> 8);
            data[data.Length - 1] = (byte)(crc & 0xff);

            return data;
        }
    }
}
