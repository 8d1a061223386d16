/*
 * Holds one device register as a little-endian byte buffer sized by its type, and converts that
 * buffer to and from Modbus wire order, numbers and display strings. Data comes in through
 * SetData, which reverses the wire bytes and, for floats under the LOHI setting, also swaps the
 * two words. Data goes out through GetModbusData, which undoes the same steps in the opposite
 * order. Typed reads go through GetIntegerValue or GetFloatValue, and writes through SetValue or
 * SetStringValue. GetStringValue picks a rendering from the type and a RegisterFormat, and
 * changing the type or character count reallocates the buffer and discards its contents.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace BriveVan.Registers {
	public class Register : ICloneable {
		
		int _address;
		int _decimalPlaces;
		bool _readOnly;
		RegisterFormat _format;
		string _description;
		UnitType _unitType;
		RegisterType _type;
		/// <summary>
		/// Number of two-byte words in a CharArray register; the buffer holds twice this many
		/// bytes, so each word carries two characters.
		/// </summary>
		int _doubleCharCount;
		/// <summary>
		/// Sized by CalcByteSize; the byte-level methods index into it assuming that length.
		/// </summary>
		byte[] _data; // DATA Little-Endian
		
		public enum RegisterFormat { None, TimeSplit3, TimeSplit2, DateUsSplit3, DateSplit3, DateUsSplit2, TimeInSeconds, TimeInMinutes, PlungerStage }
		
		public Register() : this(0) {}
		public Register(int address) : this(address, 0, RegisterFormat.None, string.Empty, RegisterType.Int16, 0) {}
		public Register(int address, RegisterType type) : this(address, 0, RegisterFormat.None, string.Empty, type, 0) {}
		public Register(int address, int decimalPlaces, RegisterFormat format, string description, RegisterType type) : this(address, decimalPlaces, format, description, type, 0) {}
		public Register(int address, int decimalPlaces, RegisterFormat format, string description, RegisterType type, int doubleCharCount) : this(address, decimalPlaces, format, description, type, doubleCharCount, false) {}
		public Register(int address, int decimalPlaces, RegisterFormat format, string description, RegisterType type, int doubleCharCount, bool readOnly) : this(address, decimalPlaces, format, description, type, doubleCharCount, readOnly, UnitType.None) {}
		public Register(int address, int decimalPlaces, RegisterFormat format, string description, RegisterType type, UnitType unitType) : this(address, decimalPlaces, format, description, type, 0, false, unitType) {}
		public Register(int address, int decimalPlaces, RegisterFormat format, string description, RegisterType type, int doubleCharCount, bool readOnly, UnitType unitType) {
			_address = address;
			_decimalPlaces = decimalPlaces;
			_format = format;
			_description = description;
			_type = type;
			// Sentinel that differs from any ordinary count, so the SetDoubleCharCount call below
			// sees a change and allocates _data; with a count of 0 and no sentinel the buffer
			// would stay null.
			_doubleCharCount = int.MinValue;
			_readOnly = readOnly;
			_unitType = unitType;
			SetDoubleCharCount(doubleCharCount);
		}

		public int Address { get { return _address; } set { _address = value; } }
		public int DecimalPlaces { get { return _decimalPlaces; } set { _decimalPlaces = value; } }
		public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; } }
		public RegisterFormat Format { get { return _format; } set { _format = value; } }
		public string Description {
			// With a unit set, every "()" in the stored text becomes the unit text wrapped in
			// parentheses; the stored text itself is left unchanged.
			get { return (_unitType==UnitType.None? _description : _description.Replace("()", "("+Global.GetUnitText(UnitType)+")")); }
			set { _description = value; }
		}
		public UnitType UnitType { get { return _unitType; } set { _unitType = value; } }
		public RegisterType Type { get { return _type; } }
		/// <summary>
		/// Switching to a different type allocates a new zeroed buffer of the new size, so the
		/// previous value is lost; setting the same type keeps the data.
		/// </summary>
		public void SetRegisterType(RegisterType value) {
			if(value != _type) {
				_type = value;
				_data = new byte[CalcByteSize()];
			}
		}
		public int DoubleCharCount { get { return _doubleCharCount; } }
		/// <summary>
		/// A new count reallocates and zeroes the buffer. CalcByteSize reads the current type, so
		/// for a type other than CharArray the count does not change the size but still resets the
		/// data.
		/// </summary>
		public void SetDoubleCharCount(int value) {
			if(value != _doubleCharCount) {
				_doubleCharCount = value;
				_data = new byte[CalcByteSize()];
			}
		}
		/// <summary>
		/// Int16 is one word, Int32 and Float two words, and CharArray one word per character pair,
		/// e.g. a count of 8 gives 16 bytes; any other type throws.
		/// </summary>
		int CalcByteSize() { 
			switch(Type) {
				case RegisterType.Int16: return 2;
				case RegisterType.Int32: return 4;
				case RegisterType.Float: return 4;
				case RegisterType.CharArray: return _doubleCharCount*2;
				default: throw new NotSupportedException();
			}
		}
		
		/// <summary>
		/// Modbus word count, derived from the buffer length rather than stored.
		/// </summary>
		public int WordSize { get { return ByteSize/2; } }
		public int ByteSize { get { return _data.Length; } }
		
		/// <summary>
		/// Takes bytes in wire order; the length must match exactly, e.g. 4 bytes for an Int32, or
		/// it throws before touching the buffer.
		/// </summary>
		public void SetData(byte[] data) {
			if(_data.Length != data.Length)
				throw new NotSupportedException("The data length doesn't match the variable type");
			data.CopyTo(_data, 0);
			AdjustDataBytes();
		}
		/// <summary>
		/// Reversing the whole buffer turns big-endian wire order into little-endian and also swaps
		/// the word order: wire bytes A B C D become D C B A. For floats under LOHI the two 16-bit
		/// halves are then swapped, giving B A D C.
		/// </summary>
		void AdjustDataBytes() {
			Array.Reverse(_data, 0, _data.Length);
			if(Type == RegisterType.Float && Global.FloatByteOrder== FloatByteOrder.LOHI)
				SwitchHiLoBytes(_data);
		}
		/// <summary>
		/// Copies exactly this register's byte count from a larger block, starting at offset; there
		/// is no length check here, so Array.Copy throws when the block ends too early.
		/// </summary>
		internal void SetData(byte[] data, int offset) {
			Array.Copy(data, offset, _data, 0, _data.Length);
			AdjustDataBytes();
		}
		static void SwitchHiLoBytes(byte[] data) {
			byte b;
			b = data[0];
			data[0] = data[2];
			data[2] = b;
			b = data[1];
			data[1] = data[3];
			data[3] = b;
		}
		
		/// <summary>
		/// Returns a copy, so callers cannot alter the stored buffer.
		/// </summary>
		public byte[] GetLittleIndianData() {
			return (byte[])_data.Clone();
		}
		/// <summary>
		/// Inverse of AdjustDataBytes: the word swap comes before the reversal, mirroring the read
		/// order, so a value read and then written back leaves as the same bytes.
		/// </summary>
		public byte[] GetModbusData() {
			byte[] data;
			data = (byte[])_data.Clone();
			if(Type == RegisterType.Float && Global.FloatByteOrder== FloatByteOrder.LOHI)
				SwitchHiLoBytes(data);
			Array.Reverse(data, 0, data.Length);
			return data;
		}
		
		public string GetStringValue() { return GetStringValue(Format); }
		public override string ToString() { return GetStringValue(); }
		/// <summary>
		/// Reverses a copy back to wire order so the characters run first to last, then cuts at the
		/// first zero byte; e.g. stored 0 0 B A becomes A B 0 0 and yields "AB". Without a zero
		/// byte the full buffer is decoded.
		/// </summary>
		string DataToString() {
			ASCIIEncoding ae = new ASCIIEncoding();
			byte[] data = (byte[])_data.Clone();
			Array.Reverse(data, 0, data.Length);
			int pos = Array.IndexOf(data, (byte)0, 0, data.Length);
			if(pos>=0) {
				byte[] tmpArray;
				tmpArray = new byte[pos];
				Array.Copy(data, 0, tmpArray, 0, pos);
				return ae.GetString(tmpArray, 0, tmpArray.Length);
			}
			return ae.GetString(data, 0, data.Length);
		}
		
		/// <summary>
		/// Splits a decimal number into digit pairs: 123456 gives 12, 34 and 56. These are integer
		/// divisions, so Math.Floor receives values that are already truncated, and the higher part
		/// is not limited to two digits.
		/// </summary>
		static void SplitInThree(int value, out int higher, out int medium, out int lower) {
			higher = (int)(Math.Floor( (double) (value / 10000) ));
			medium = (int)(Math.Floor( (double) ((value - higher*10000)/100) ));
			lower = (int)(Math.Floor( (double) (value - higher*10000 - medium*100) ));
		}
		
		/// <summary>
		/// In the Int32 date cases, "medium" receives the top pair and "high" the middle pair.
		/// Tracing 123456: DateUsSplit3 gives "12/34/56", DateSplit3 gives "34/12/56" and
		/// DateUsSplit2 gives "56/34". Int16 rejects both three-part dates.
		/// </summary>
		public string GetStringValue(RegisterFormat format) {
			int high,medium,lower;
			switch (Type) {
				case RegisterType.Int16:
					switch (format) {
						// None shows the value scaled by DecimalPlaces, e.g. raw 1234 with two
						// places prints 12.34.
						case RegisterFormat.None: return GetFloatValue().ToString();
						case RegisterFormat.DateUsSplit3: 
						case RegisterFormat.DateSplit3: throw new NotSupportedException("Int16 does not support be splitted in 3");
						case RegisterFormat.TimeSplit3: return GetStringFromTimeSplit3();
						case RegisterFormat.TimeSplit2: return GetStringFromTimeSplit2();
						case RegisterFormat.DateUsSplit2: return GetStringFromDateUsSplit2();
						case RegisterFormat.TimeInMinutes: return GetStringFromTimeInMinutes();
						case RegisterFormat.TimeInSeconds: return GetStringFromTimeInSeconds();
						case RegisterFormat.PlungerStage: 
							PlungerStage stage;
							// The raw integer is cast to the enum; any value not matched by a case
							// below throws.
							stage = (PlungerStage)GetIntegerValue();
							switch(stage) {
								case PlungerStage.ControllerDisable:
									return "Disable";
								case PlungerStage.ControllerShutDown: 
									return "Shut Down";
								case PlungerStage.DelayCycle: 
									return "Delay cycle";
								case PlungerStage.EarlyArrivalHalt: 
									return "Early Arr. Halt";
								case PlungerStage.OffCycle: 
									return "Off cycle";
								case PlungerStage.OnCycle: 
									return "On cycle";
								case PlungerStage.ShutInCycle: 
									return "Shut-In cycle";
								default: throw new NotSupportedException();
							}
						default: throw new NotSupportedException("Format not support by Int16");
					}
				case RegisterType.Int32: 
					int value = GetIntegerValue();
					switch(format) {
						case RegisterFormat.None: return GetFloatValue().ToString();
						case RegisterFormat.TimeSplit3: return GetStringFromTimeSplit3();
						case RegisterFormat.TimeSplit2: return GetStringFromTimeSplit2();
						case RegisterFormat.DateUsSplit3: 
							SplitInThree(value, out medium, out high, out lower);
							return medium.ToString("00")+"/"+high.ToString("00")+"/"+lower.ToString("00");
						case RegisterFormat.DateSplit3: 
							SplitInThree(value, out medium, out high, out lower);
							return high.ToString("00")+"/"+medium.ToString("00")+"/"+lower.ToString("00");
						case RegisterFormat.DateUsSplit2:
							int dummy;
							SplitInThree(value, out dummy, out high, out lower);
							return lower.ToString("00")+"/"+high.ToString("00");
						case RegisterFormat.TimeInMinutes: return GetStringFromTimeInMinutes();
						case RegisterFormat.TimeInSeconds: return GetStringFromTimeInSeconds();
						default: throw new NotSupportedException("Unexpected format");
					}
				case RegisterType.Float: 
					switch (format) {
						case RegisterFormat.None:  return GetFloatValue().ToString();
						default: throw new NotSupportedException("Float does not support be splitted");
					}
				case RegisterType.CharArray: 
					switch (format) {
						case RegisterFormat.None:  return DataToString();
						default: throw new NotSupportedException("CharArray does not support be splitted");
					}
				default: throw new NotSupportedException();
			}
		}
		
		/// <summary>
		/// Drops the top pair and prints the low pair, then the middle: 1231 gives "31/12".
		/// </summary>
		private string GetStringFromDateUsSplit2() {
			int dummy,high,lower;
			SplitInThree(GetIntegerValue(), out dummy, out high, out lower);
			return lower.ToString("00") + "/" + high.ToString("00");
		}

		/// <summary>
		/// Drops the top pair: 123456 gives "34:56".
		/// </summary>
		private string GetStringFromTimeSplit2() {
			int high,medium,lower;
			SplitInThree(GetIntegerValue(), out high, out medium, out lower);
			return medium.ToString("00") + ":" + lower.ToString("00");
		}

		/// <summary>
		/// E.g. 103045 gives "10:30:45".
		/// </summary>
		private string GetStringFromTimeSplit3() {
			int high,medium,lower;
			SplitInThree(GetIntegerValue(), out high, out medium, out lower);
			return high.ToString("00") + ":" + medium.ToString("00") + ":" + lower.ToString("00");
		}

		/// <summary>
		/// Uses TimeSpan's default text, so a day or more adds a day part: 90061 seconds gives
		/// "1.01:01:01".
		/// </summary>
		private string GetStringFromTimeInSeconds() {
			return TimeSpan.FromSeconds(GetIntegerValue()).ToString();
		}

		private string GetStringFromTimeInMinutes() {
			TimeSpan span;
			span = TimeSpan.FromMinutes(GetIntegerValue());		
			return GetMinutesString(span);
		}
		/// <summary>
		/// Hours are total hours truncated, not wrapped at 24, so 1500 minutes give "25:00".
		/// </summary>
		internal static string GetMinutesString(TimeSpan span) {
			return string.Format("{0:00}",(int)span.TotalHours)+":"+string.Format("{0:00}",span.Minutes);
		}
		
		/// <summary>
		/// Linear search that returns the first register with the address, or null when none has
		/// it.
		/// </summary>
		Register FindRegister(int address, Register[] allRegisters) {
			foreach (Register r in allRegisters) {
				if (r.Address == address) return r;
			}
			return null;
		}

		/// <summary>
		/// Scales up by DecimalPlaces before storing, e.g. 12.3 with one decimal place stores 123;
		/// the cast then truncates any remaining fraction. A Float is stored as it is, since
		/// GetFloatValue does not scale it.
		/// </summary>
		internal void SetValue(float value) {
			//Write!
			if (DecimalPlaces > 0 && Type != RegisterType.Float)
				value *= (float) Math.Pow(10, DecimalPlaces);
			// Integer bytes are written low byte first, matching the little-endian layout the
			// buffer keeps; no wire-order reversal happens here.
			switch (Type) {
				case RegisterType.Int16:
					short shortValue = (short)value;
					_data[1] = (byte) ((shortValue>>8) & 0xFF);//Upper order bits
					_data[0] = (byte) (shortValue & 0xFF);//Lower order bits
					break;
				case RegisterType.Int32:
					int intValue = (int) value;
					_data[3] = (byte) (intValue>>0x18);
					_data[2] = (byte) ((intValue>>0x10) & 0xFF);
					_data[1] = (byte) ((intValue>>8) & 0xFF);
					_data[0] = (byte) (intValue & 0xFF);
					break;
				case RegisterType.Float:
					// Uses the same BitConverter layout that GetFloatValue reads back with
					// ToSingle; the length check guards the 4-byte buffer.
					byte[] dataBytes = BitConverter.GetBytes(value);
					if(_data.Length != dataBytes.Length)
						throw new NotSupportedException("The data length doesn't match the variable type");
					dataBytes.CopyTo(_data, 0);
					break;
				default: throw new NotSupportedException("This function is not expected to be called for this type of register");
			}
		}
		/// <summary>
		/// Integers go through the float overload, so DecimalPlaces scaling applies to them too.
		/// </summary>
		internal void SetValue(int value) { SetValue((float)value); }
		
		/// <summary>
		/// Only the two time formats are accepted. Minutes are floored first, e.g. 90.5 minutes
		/// stores 90; seconds keep their fraction until SetValue's integer cast truncates it.
		/// </summary>
		internal void SetValue(TimeSpan span) {
			switch (Format) {
				case RegisterFormat.TimeInSeconds: SetValue((float)span.TotalSeconds); break;
				case RegisterFormat.TimeInMinutes: SetValue((float)Math.Floor(span.TotalMinutes)); break;
				default: throw new NotSupportedException();
			}
		}
		
		/// <summary>
		/// Returns the raw stored integer without DecimalPlaces scaling; a float is truncated
		/// toward zero.
		/// </summary>
		internal int GetIntegerValue() {
			switch (Type) {
				case RegisterType.Int16: return BitConverter.ToInt16(_data, 0);
				case RegisterType.Int32: return BitConverter.ToInt32(_data, 0);
				case RegisterType.Float: return (int) BitConverter.ToSingle(_data, 0);
				default: throw new NotSupportedException();
			}
		}
		
		/// <summary>
		/// Integer types are divided by ten to the power DecimalPlaces, so raw 123 with one place
		/// reads as 12.3, the inverse of SetValue's scaling; floats are returned unscaled.
		/// </summary>
		public float GetFloatValue() {
			switch (Type) {
				case RegisterType.Int16:return BitConverter.ToInt16(_data, 0) / (float) Math.Pow(10, DecimalPlaces);
				case RegisterType.Int32:return BitConverter.ToInt32(_data, 0) / (float) Math.Pow(10, DecimalPlaces);
				case RegisterType.Float: return BitConverter.ToSingle(_data, 0);
				default: throw new NotSupportedException();
			}
		}
		/// <summary>
		/// For CharArray the text is ASCII-encoded, truncated to the buffer length or zero-padded,
		/// then reversed into the stored order SetData produces, so DataToString reads it back:
		/// "AB" in a 4-byte buffer becomes 0 0 B A. Numeric types parse a TimeSpan for the two time
		/// formats and a float otherwise.
		/// </summary>
		internal void SetStringValue(string value) {
			switch (Type) {
				case RegisterType.CharArray:
					ASCIIEncoding ae = new ASCIIEncoding();
					byte[] data;
					data = ae.GetBytes(value);
					Array.Clear(_data, 0, _data.Length);
					Array.Copy(data, 0, _data, 0, Math.Min(_data.Length, data.Length));
					Array.Reverse(_data, 0, _data.Length);
					break;
				case RegisterType.Int16:
				case RegisterType.Int32:
				case RegisterType.Float:
					switch (Format) {
						case RegisterFormat.TimeInSeconds:
						case RegisterFormat.TimeInMinutes:
							SetValue(TimeSpan.Parse(value));
							break;
						default:
							SetValue(float.Parse(value));
							break;
					}
					break;
				default: throw new NotSupportedException();
			}
		}
		/// <summary>
		/// Passes the stored description rather than Description, so the unit text is not baked in.
		/// The constructor allocates a fresh buffer, which is then replaced by a copy of this one,
		/// so the clone shares no bytes with the original.
		/// </summary>
		public object Clone () {
			Register r = new Register(Address, DecimalPlaces, Format, _description, Type, DoubleCharCount, ReadOnly, UnitType);
			r._data = (byte[]) _data.Clone();
			return r;
		}
	}
}
