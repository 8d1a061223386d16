/*
 * Reads and writes a set of Registers over Modbus through one static driver shared by every
 * instance, and reports progress and completion through events. Initialize must run first: it
 * groups the registers into address-ordered regions of one Modbus register size and totals their
 * word counts. Upload reads each region in one request and hands each register its slice. Download
 * writes registers one at a time in the same address order and skips read-only ones. The Async
 * variants run the same work on a new thread, so their events fire on that thread.
 */
using System;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using RalneNo;

namespace BriveVan.Registers {
	
	public class RegisterManager  {
		
		/// <summary>
		/// A run of registers read together as one block: StartAddress is the lowest address, and
		/// WordSize spans from there to the end of the last register, gaps included.
		/// </summary>
		private class RegionInfo {
			int _startAddress;
			int _wordSize;
			ModbusRegisterSize _registerSize;
			ArrayList _registers;
			public int StartAddress { get { return _startAddress; } set { _startAddress = value; } }
			public int WordSize { get { return _wordSize; } set { _wordSize = value; } }
			public ModbusRegisterSize RegisterSize { get { return _registerSize; } set { _registerSize = value; } }
			public RegionInfo() {
				_registers = new ArrayList();
			}
			public Register[] GetRegisters() {
				return (Register[]) _registers.ToArray(typeof(Register));
			}
			public void AddRegister(Register register) {
				_registers.Add(register);
			}
			/// <summary>
			/// Sorts a copy by address, then adds each register to the current region. It starts a
			/// new region for the first register, when the Modbus size differs, or when the span
			/// would exceed MaxNumberOf16bitRegisters. E.g. an Int16 at 100 and an Int32 at 103
			/// form one region of 103-100+2 = 5 words, covering words 101 and 102.
			/// </summary>
			public static RegionInfo[] FindModbusRegions(Register[] registers) {
				Register[] sortedRegeisters = new Register[registers.Length];
				registers.CopyTo(sortedRegeisters, 0);
				Array.Sort(sortedRegeisters, 0, sortedRegeisters.Length, new RegisterAddressComparer());
				ArrayList regionInfoList = new ArrayList();
				RegionInfo regionInfo = new RegionInfo();
				for (int i = 0; i < sortedRegeisters.Length; i++) {
					// On the first pass this is measured against an empty region, but the i==0
					// test below discards it.
					int newWordSize = (sortedRegeisters[i].Address - regionInfo.StartAddress + sortedRegeisters[i].WordSize);
					ModbusRegisterSize modbusRegisterSize = GetModbusRegisterSize(sortedRegeisters[i].Type);
					if (i==0 || modbusRegisterSize != regionInfo.RegisterSize || newWordSize > ModbusDriver.MaxNumberOf16bitRegisters) {
						regionInfo = new RegionInfo();
						regionInfo.StartAddress = sortedRegeisters[i].Address;
						regionInfo.WordSize = sortedRegeisters[i].WordSize;
						regionInfo.RegisterSize = modbusRegisterSize;
						regionInfo.AddRegister(sortedRegeisters[i]);
						regionInfoList.Add(regionInfo);
					}
					else {
						regionInfo.WordSize = newWordSize;
						regionInfo.AddRegister(sortedRegeisters[i]);
					}
				}		
				return (RegionInfo[]) regionInfoList.ToArray(typeof(RegionInfo));
			}
			
			public enum ModbusRegisterSize { Word, DoubleWord }

			/// <summary>
			/// Floats go into their own DoubleWord regions only under One32Bits; otherwise every
			/// type shares Word regions.
			/// </summary>
			private static ModbusRegisterSize GetModbusRegisterSize(RegisterType registerType) {
				switch (registerType) {
					case RegisterType.Int16:
					case RegisterType.Int32:
						return ModbusRegisterSize.Word;
					case RegisterType.Float:
						switch (Global.FloatRegisterKind) {
							case FloatRegisterKind.Two16Bits:return ModbusRegisterSize.Word;
							case FloatRegisterKind.One32Bits:return ModbusRegisterSize.DoubleWord;
							default: throw new NotSupportedException("Unexpected FloatRegisterKind");
						}
					case RegisterType.CharArray:
						return ModbusRegisterSize.Word;
					default: throw new NotSupportedException("Unexpected RegisterType");
				}
			}
			
			/// <summary>
			/// Orders registers by ascending address.
			/// </summary>
			class RegisterAddressComparer : IComparer {
				public int Compare(object x, object y) {
					Register r1 = (Register) x;
					Register r2 = (Register) y;
					return r1.Address - r2.Address;
				}
				
			}
		}

		RegionInfo[] _regions;
		/// <summary>
		/// The region total includes gap words and drives Upload progress. The register total
		/// counts only register words and drives Download progress, because Download writes one
		/// register at a time.
		/// </summary>
		int _totalRegionsWordSize;
		int _totalRegistersWordSize;
		
		public event EventHandler PercentChanged;
		/// <summary>
		/// Progress as a fraction from 0 to 1, not a percentage.
		/// </summary>
		float _percent;
		
		BaseRegisters _baseRegisters;
		
		public BaseRegisters Registers { get { return _baseRegisters; } }
		
		/// <summary>
		/// The inner call clears _baseRegisters, so this assignment must come after it.
		/// </summary>
		public void Initialize(BaseRegisters baseRegisters) {
			Initialize(baseRegisters.Items);
			_baseRegisters = baseRegisters;
		}
		
		public void Initialize(Register[] registers) {
			_baseRegisters = null;
			_regions = RegionInfo.FindModbusRegions(registers);
			_totalRegionsWordSize = 0;
			_percent = 0;
			for (int i = 0; i < _regions.Length; i++) {
				_totalRegionsWordSize += _regions[i].WordSize;
			}
			_totalRegistersWordSize = 0;
			foreach (Register r in registers) {
				_totalRegistersWordSize += r.WordSize;
			}
		}
		
		public float Percent { get { return _percent; } }
		protected void SetPercent(float value) {
			_percent = value;
			OnPercentChanged();
		}
		protected void OnPercentChanged() {
			if(PercentChanged!=null) PercentChanged(this, EventArgs.Empty);
		}
		
		public event EventHandler UploadFinished;
		public event EventHandler DownloadFinished;
		protected void OnUploadFinished() {
			if (UploadFinished != null) UploadFinished(this, EventArgs.Empty);
		}
		protected void OnDownloadFinished() {
			if (DownloadFinished != null) DownloadFinished(this, EventArgs.Empty);
		}

		/// <summary>
		/// Any exception ends with false and no UploadFinished, and registers in regions already
		/// read keep their new data. Resetting _percent directly raises no PercentChanged.
		/// </summary>
		public bool Upload() {
			_percent = 0;
			int wordsTransfered = 0;
			try {
				foreach (RegionInfo region in _regions) {
					byte[] data;
					if (region.RegisterSize == RegionInfo.ModbusRegisterSize.Word)
						data = ModbusDriver.Read16BitModbusRegisters(region.StartAddress, region.WordSize);
					else
						data = ModbusDriver.Read32BitModbusRegisters(region.StartAddress, region.WordSize/2);
					Register[] registers = region.GetRegisters();
					foreach (Register r in registers) {
						// Byte offset of the register inside the block: a register at 103 in a
						// region starting at 100 begins at byte 6.
						int dataOffset = 2*(r.Address-region.StartAddress);
						r.SetData(data, dataOffset);
					}
					wordsTransfered += region.WordSize;
					// E.g. 5 of 20 region words gives 0.25.
					SetPercent((float)wordsTransfered/_totalRegionsWordSize);
				}
			}
			catch (Exception) {return false;}
			OnUploadFinished(); 
			return true;
		}
		
		/// <summary>
		/// Every region is read from the same address, packet, and registers are laid end to end by
		/// ByteSize regardless of their own addresses. So each block must hold its registers
		/// consecutively, in sorted order.
		/// </summary>
		public bool UploadPacket(int packet) {
			_percent = 0;
			int wordsTransfered = 0;
			try {
				foreach (RegionInfo region in _regions) {
					byte[] data;
					if (region.RegisterSize == RegionInfo.ModbusRegisterSize.Word)
						data = ModbusDriver.Read16BitModbusRegisters(packet, region.WordSize);
					else
						data = ModbusDriver.Read32BitModbusRegisters(packet, region.WordSize/2);
					Register[] registers = region.GetRegisters();
					int dataOffset = 0;
					for (int i = 0; i < registers.Length; i++) {
						registers[i].SetData(data, dataOffset);
						dataOffset = dataOffset + registers[i].ByteSize;
					}
					wordsTransfered += region.WordSize;
					SetPercent((float)wordsTransfered/_totalRegionsWordSize);
				}
			}
			catch (Exception) {return false;}
			OnUploadFinished(); 
			return true;
		}

		void UploadThread() {
			Upload();
		}
		
		public void UploadAsync() {
			Thread t = new Thread(new ThreadStart(UploadThread));
			t.Start();
		}
		
		public bool Download()  {
			_percent = 0;
			int wordsTransfered = 0;
			try {
				foreach (RegionInfo region in _regions) {
					Register[] registers = region.GetRegisters();
					foreach (Register r in registers) {
						// Read-only registers are skipped but still counted below, so progress
						// reaches 1 on success. A failed write returns false at once, without
						// DownloadFinished.
						if (!r.ReadOnly && !WriteRegister(r))
							return false;
						wordsTransfered += r.WordSize;
						SetPercent((float)wordsTransfered/_totalRegistersWordSize);
					}
				}
			}
			catch (Exception) {return false;}
			OnDownloadFinished(); 
			return true;
		}
		
		void DownloadThread() {
			Download();
		}
		
		public void DownloadAsync() {
			Thread t = new Thread(new ThreadStart(DownloadThread));
			t.Start();
		}
		
		/// <summary>
		/// One driver shared by all RegisterManager instances and by the static ReadRegister and
		/// WriteRegister methods.
		/// </summary>
		static ModbusDriver _modbusDriver = new ModbusDriver();
		
		public static ModbusDriver ModbusDriver { get { return _modbusDriver; } }

		/// <summary>
		/// Word counts follow the type: one for Int16, two for Int32 or a float split into 16-bit
		/// words, one 32-bit register for a One32Bits float, and DoubleCharCount for text. SetData
		/// rejects a reply whose length differs from the buffer, and any failure returns false.
		/// </summary>
		public static bool ReadRegister(Register register)  {
			try {
				byte[] rawData;
				switch(register.Type) {
					case RegisterType.Int16 : 
						rawData = _modbusDriver.Read16BitModbusRegisters(register.Address, 1); break;
					case RegisterType.Int32 : 
						rawData = _modbusDriver.Read16BitModbusRegisters(register.Address, 2); break;
					case RegisterType.Float : 
						switch (Global.FloatRegisterKind) {
							case FloatRegisterKind.Two16Bits: rawData = _modbusDriver.Read16BitModbusRegisters(register.Address, 2); break;
							case FloatRegisterKind.One32Bits: rawData = _modbusDriver.Read32BitModbusRegisters(register.Address, 1); break;
							default: throw new NotSupportedException();
						}break;
					case RegisterType.CharArray: 
						rawData = _modbusDriver.Read16BitModbusRegisters(register.Address, register.DoubleCharCount); break;
					default: 
						throw new NotSupportedException();
				}
				register.SetData(rawData);
			}
			catch {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Uses the same counts as ReadRegister and sends GetModbusData, so the bytes leave in wire
		/// order; failures return false instead of throwing.
		/// </summary>
		public static bool WriteRegister(Register register) {
			try{
				switch (register.Type) {
					case RegisterType.Int16 : 
						_modbusDriver.Write16BitModbusRegisters(register.Address, 1, register.GetModbusData()); break;
					case RegisterType.Int32 : 
						_modbusDriver.Write16BitModbusRegisters(register.Address, 2, register.GetModbusData());  break;
					case RegisterType.Float : 
						switch (Global.FloatRegisterKind) {
							case FloatRegisterKind.Two16Bits: _modbusDriver.Write16BitModbusRegisters(register.Address, 2, register.GetModbusData()); break;
							case FloatRegisterKind.One32Bits: _modbusDriver.Write32BitModbusRegisters(register.Address, 1, register.GetModbusData()); break;
							default: throw new NotSupportedException();
						}break;
					case RegisterType.CharArray: 
						_modbusDriver.Write16BitModbusRegisters(register.Address, register.DoubleCharCount, register.GetModbusData()); break;
					default: 
						throw new NotSupportedException();
				}
			}
			catch  {
				return false;
			}
			return true;
		}

		internal Type GetRegistersType() {
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
