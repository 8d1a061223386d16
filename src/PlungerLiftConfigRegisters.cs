/*
 * Describes the plunger lift configuration as fourteen Register entries: cycle timers, auto-mode
 * timers and enable flags. CreateRegisters builds an array of _registerCount slots and fills each
 * one at the position its RegisterIndex value names. Every public property then reads or replaces
 * the entry at that same position. The enum, the count and the assignments must stay in step,
 * because an index past the end throws and an unfilled slot stays null.
 */
using System;
using BriveVan.Registers;

namespace BriveVan
{
    public class PlungerLiftConfigRegisters:BaseRegisters
    {
        /// <summary>
        /// Must equal the number of RegisterIndex members, 0 to 13. A larger count leaves null
        /// slots, and a smaller one makes the highest-index assignments throw
        /// IndexOutOfRangeException.
        /// </summary>
        private const int _registerCount = 14;

        /// <summary>
        /// Array position, not the first Register argument, sets the order. For example,
        /// CompleteSyncCycleTime at position 10 uses 4337, below every timer's number, and
        /// ArrivalsAllowed at 13 uses 2670 while MinimumArrivalTime at 12 uses 2671.
        /// </summary>
        private enum RegisterIndex
        {
            OnTime = 0,
            DelayTime = 1,
            OffTime = 2,
            ShutDownTime = 3,

            AutoOnTime = 4,
            AutoOffTime = 5,

            ArrivalSensorEnable = 6,
            AutoTimeEnable = 7,
            ControlEnable = 8,
            WellSyncEnable = 9,
            CompleteSyncCycleTime = 10,
            EarlyArrivalProtectionEnable = 11,
            MinimumArrivalTime = 12,
            ArrivalsAllowed = 13
        }

        protected override void CreateRegisters()
        {
            Registers = new Register[_registerCount];

            // The four cycle timers are Int32 with TimeInSeconds format, and their first arguments
            // run 4339, 4341, 4343 and 4345, two apart.
            Registers[(int)RegisterIndex.OnTime] =
                new Register(4339, 0, Register.RegisterFormat.TimeInSeconds, "Plunger on cycle timer in seconds", RegisterType.Int32);
            Registers[(int)RegisterIndex.DelayTime] =
                new Register(4341, 0, Register.RegisterFormat.TimeInSeconds, "Plunger delay cycle timer in seconds", RegisterType.Int32);
            Registers[(int)RegisterIndex.OffTime] =
                new Register(4343, 0, Register.RegisterFormat.TimeInSeconds, "Plunger off cycle timer in seconds", RegisterType.Int32);
            Registers[(int)RegisterIndex.ShutDownTime] =
                new Register(4345, 0, Register.RegisterFormat.TimeInSeconds, "Plunger mandatory shut down cycle timer in seconds", RegisterType.Int32);

            // Both auto-mode timers use TimeInMinutes format and continue the Int32 run at 4347
            // and 4349.
            Registers[(int)RegisterIndex.AutoOnTime] =
                new Register(4347, 0, Register.RegisterFormat.TimeInMinutes, "Auto-mode plunger on timer in hours", RegisterType.Int32);
            Registers[(int)RegisterIndex.AutoOffTime] =
                new Register(4349, 0, Register.RegisterFormat.TimeInMinutes, "Auto-mode plunger off timer in hours", RegisterType.Int32); 

            // The switches from here are Int16 with no format. The descriptions of the first three
            // give 1 as the enabling value.
            Registers[(int)RegisterIndex.ArrivalSensorEnable] =
                new Register(2606, 0, Register.RegisterFormat.None, "Arrival sesor on/off (1=enable)", RegisterType.Int16);
            Registers[(int)RegisterIndex.AutoTimeEnable] =
                new Register(2607, 0, Register.RegisterFormat.None, "Plunger mode (1=time based on/off)", RegisterType.Int16);
            Registers[(int)RegisterIndex.ControlEnable] =
                new Register(2608, 0, Register.RegisterFormat.None, "Time based plunger lift control (1=enable)", RegisterType.Int16);
            Registers[(int)RegisterIndex.WellSyncEnable] =
                new Register(2609, 0, Register.RegisterFormat.None, "Use well synchonization", RegisterType.Int16); 
            // Sits between the flags in the array but is built like the timers: Int32 with
            // TimeInMinutes format.
            Registers[(int)RegisterIndex.CompleteSyncCycleTime] =
                new Register(4337, 0, Register.RegisterFormat.TimeInMinutes, "Complete cycle time sync", RegisterType.Int32);
            Registers[(int)RegisterIndex.EarlyArrivalProtectionEnable] =
                new Register(2610, 0, Register.RegisterFormat.None, "Use early arrival protection", RegisterType.Int16); 
            // Unlike the cycle timers, this seconds value is Int16.
            Registers[(int)RegisterIndex.MinimumArrivalTime] =
                new Register(2671, 0, Register.RegisterFormat.TimeInSeconds, "Minimum arrival time", RegisterType.Int16);
            Registers[(int)RegisterIndex.ArrivalsAllowed] =
                new Register(2670, 0, Register.RegisterFormat.None, "Maximum arrivals allowed", RegisterType.Int16);         
        }

        //
        // Configuration Timers
        //
        public Register OnTime { get { return Registers[(int)RegisterIndex.OnTime]; } set { Registers[(int)RegisterIndex.OnTime] = value; } }
        /// <summary>
        /// Each setter stores the given Register straight into the shared array, so later reads
        /// through Registers see it too. A null value is stored as is.
        /// </summary>
        public Register DelayTime { get { return Registers[(int)RegisterIndex.DelayTime]; } set { Registers[(int)RegisterIndex.DelayTime] = value; } }
        public Register OffTime { get { return Registers[(int)RegisterIndex.OffTime]; } set { Registers[(int)RegisterIndex.OffTime] = value; } }
        public Register ShutDownTime { get { return Registers[(int)RegisterIndex.ShutDownTime]; } set { Registers[(int)RegisterIndex.ShutDownTime] = value; } }

        //
        // Auto on, off timer
        //
        public Register AutoOnTime { get { return Registers[(int)RegisterIndex.AutoOnTime]; } set { Registers[(int)RegisterIndex.AutoOnTime] = value; } }
        public Register AutoOffTime { get { return Registers[(int)RegisterIndex.AutoOffTime]; } set { Registers[(int)RegisterIndex.AutoOffTime] = value; } }   

        //
        // Optional controls
        //
        public Register ArrivalSensorEnable { get { return Registers[(int)RegisterIndex.ArrivalSensorEnable]; } set { Registers[(int)RegisterIndex.ArrivalSensorEnable] = value; } }
        public Register AutoTimeEnable { get { return Registers[(int)RegisterIndex.AutoTimeEnable]; } set { Registers[(int)RegisterIndex.AutoTimeEnable] = value; } }
        public Register ControlEnable { get { return Registers[(int)RegisterIndex.ControlEnable]; } set { Registers[(int)RegisterIndex.ControlEnable] = value; } } 
        public Register WellSyncEnable { get { return Registers[(int)RegisterIndex.WellSyncEnable]; } set { Registers[(int)RegisterIndex.WellSyncEnable] = value; } }
        public Register CompleteSyncCycleTime { get { return Registers[(int)RegisterIndex.CompleteSyncCycleTime]; } set { Registers[(int)RegisterIndex.CompleteSyncCycleTime] = value; } } 
        public Register EarlyArrivalProtectionEnable { get { return Registers[(int)RegisterIndex.EarlyArrivalProtectionEnable]; } set { Registers[(int)RegisterIndex.EarlyArrivalProtectionEnable] = value; } } 
        public Register MinimumArrivalTime { get { return Registers[(int)RegisterIndex.MinimumArrivalTime]; } set { Registers[(int)RegisterIndex.MinimumArrivalTime] = value; } } 
        /// <summary>
        /// Last slot, index 13 = _registerCount - 1. A new register needs a new enum member, a
        /// higher count and its own assignment in CreateRegisters.
        /// </summary>
        public Register ArrivalsAllowed { get { return Registers[(int)RegisterIndex.ArrivalsAllowed]; } set { Registers[(int)RegisterIndex.ArrivalsAllowed] = value; } } 
    }
}
