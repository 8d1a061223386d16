/*
 * Describes plunger lift run data as 28 Register entries: cycle counters, an average and twenty
 * previous travel times, open valve time, remaining time, early arrivals and the current stage.
 * CreateRegisters allocates _registerCount slots and fills each at its RegisterIndex position, and
 * every public property reads or replaces the slot with the same enum value. The Int32 counters
 * and open valve time take first arguments 4253 to 4259. The Int16 entries form one unbroken run
 * from 3056 to 3079 that is split between the start and the end of the array.
 */
using System;
using BriveVan.Registers;

namespace BriveVan
{
    public class PlungerLiftRegisters : BaseRegisters
    {
	    /// <summary>
	    /// Equals the 28 RegisterIndex members, 0 through CurrentStage = 27. Changing the enum
	    /// without this count either leaves null slots or makes an assignment throw.
	    /// </summary>
	    private const int _registerCount = 28;

        /// <summary>
        /// History indexes run opposite to the history number: PreviousN sits at index 24 - N, so
        /// Previous20TravelTime is 4 and Previous1TravelTime is 23.
        /// </summary>
        private enum RegisterIndex
        {
            /// <summary>
            /// The counters come first at 0 to 2, and their order follows their first arguments,
            /// unlike the Int16 tail at 25 to 27.
            /// </summary>
            CompleteCycles = 0,
            SuccessfulCycles = 1,
            UnsuccessfulCycles = 2,

            AveragePlungerTravelTime = 3,
            Previous20TravelTime = 4,
            Previous19TravelTime = 5,
            Previous18TravelTime = 6,
            Previous17TravelTime = 7,
            Previous16TravelTime = 8,
            Previous15TravelTime = 9,
            Previous14TravelTime = 10,
            Previous13TravelTime = 11,
            Previous12TravelTime = 12,
            Previous11TravelTime = 13,
            Previous10TravelTime = 14,
            Previous9TravelTime = 15,
            Previous8TravelTime = 16,
            Previous7TravelTime = 17,
            Previous6TravelTime = 18,
            Previous5TravelTime = 19,
            Previous4TravelTime = 20,
            Previous3TravelTime = 21,
            Previous2TravelTime = 22,
            Previous1TravelTime = 23,
            /// <summary>
            /// OpenValveTime at 24 splits the Int16 run. RemainingTime, EarlyPlungerArrivals and
            /// CurrentStage come after it in the array but carry first arguments 3056 to 3058, just
            /// below the average's 3059.
            /// </summary>
            OpenValveTime = 24,
            RemainingTime = 25,
            EarlyPlungerArrivals = 26,
            CurrentStage = 27
        }

        protected override void CreateRegisters()
        {
            // Each call builds a fresh array, so any Register set earlier through a property is
            // replaced by the new ones below.
            Registers = new Register[_registerCount];

            // The three cycle counters are Int32 with no format, with first arguments 4253, 4255
            // and 4257, two apart.
            Registers[(int)RegisterIndex.CompleteCycles] = 
                new Register(4253, 0, Register.RegisterFormat.None, "Number of complete cycles", RegisterType.Int32);
            Registers[(int)RegisterIndex.SuccessfulCycles] = 
                new Register(4255, 0, Register.RegisterFormat.None, "Successful cycles (Attemps)", RegisterType.Int32);
            Registers[(int) RegisterIndex.UnsuccessfulCycles] =
                new Register(4257, 0, Register.RegisterFormat.None, "Unsuccessful cycles (Attemps)", RegisterType.Int32);

            // The average and all twenty travel-time entries share second argument 1,
            // TimeInSeconds format and Int16 type. Only the first argument and the description
            // change.
            Registers[(int)RegisterIndex.AveragePlungerTravelTime] =
                new Register(3059, 1, Register.RegisterFormat.TimeInSeconds, "Average plunger travel time", RegisterType.Int16);
            // The first argument climbs as the history number falls: PreviousN uses 3080 - N, so
            // Previous20 gets 3060 and Previous1 gets 3079.
            Registers[(int)RegisterIndex.Previous20TravelTime] =
                new Register(3060, 1, Register.RegisterFormat.TimeInSeconds, "Previous 20th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous19TravelTime] =
                new Register(3061, 1, Register.RegisterFormat.TimeInSeconds, "Previous 19th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous18TravelTime] =
                new Register(3062, 1, Register.RegisterFormat.TimeInSeconds,  "Previous 18th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous17TravelTime] =
                new Register(3063, 1, Register.RegisterFormat.TimeInSeconds, "Previous 17th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous16TravelTime] =
                new Register(3064, 1, Register.RegisterFormat.TimeInSeconds, "Previous 16th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous15TravelTime] =
                new Register(3065, 1, Register.RegisterFormat.TimeInSeconds, "Previous 15th travel time", RegisterType.Int16);
            // A mid-history example: Previous14TravelTime is index 24 - 14 = 10 with first
            // argument 3080 - 14 = 3066.
            Registers[(int)RegisterIndex.Previous14TravelTime] =
                new Register(3066, 1, Register.RegisterFormat.TimeInSeconds, "Previous 14th travel time", RegisterType.Int16); 
            Registers[(int)RegisterIndex.Previous13TravelTime] =
                new Register(3067, 1, Register.RegisterFormat.TimeInSeconds,  "Previous 13th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous12TravelTime] =
                new Register(3068, 1, Register.RegisterFormat.TimeInSeconds, "Previous 12th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous11TravelTime] =
                new Register(3069, 1, Register.RegisterFormat.TimeInSeconds, "Previous 11th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous10TravelTime] =
                new Register(3070, 1, Register.RegisterFormat.TimeInSeconds, "Previous 10th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous9TravelTime] =
                new Register(3071, 1, Register.RegisterFormat.TimeInSeconds,  "Previous 9th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous8TravelTime] =
                new Register(3072, 1, Register.RegisterFormat.TimeInSeconds, "Previous 8th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous7TravelTime] =
                new Register(3073, 1, Register.RegisterFormat.TimeInSeconds, "Previous 7th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous6TravelTime] =
                new Register(3074, 1, Register.RegisterFormat.TimeInSeconds, "Previous 6th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous5TravelTime] =
                new Register(3075, 1, Register.RegisterFormat.TimeInSeconds, "Previous 5th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous4TravelTime] =
                new Register(3076, 1, Register.RegisterFormat.TimeInSeconds, "Previous 4th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous3TravelTime] =
                new Register(3077, 1, Register.RegisterFormat.TimeInSeconds,  "Previous 3th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous2TravelTime] =
                new Register(3078, 1, Register.RegisterFormat.TimeInSeconds, "Previous 2th travel time", RegisterType.Int16);
            Registers[(int)RegisterIndex.Previous1TravelTime] =
                new Register(3079, 1, Register.RegisterFormat.TimeInSeconds, "Previous 1th travel time", RegisterType.Int16);
            // Returns to the Int32 group: 4259 follows the unsuccessful-cycles counter's 4257,
            // with TimeInSeconds format and second argument 0.
            Registers[(int)RegisterIndex.OpenValveTime] =
                new Register(4259, 0, Register.RegisterFormat.TimeInSeconds, "Open valve time", RegisterType.Int32);

            // RemainingTime and EarlyPlungerArrivals are Int16 with second argument 0, and only
            // the first is formatted as time.
            Registers[(int)RegisterIndex.RemainingTime] =
                new Register(3056, 0, Register.RegisterFormat.TimeInSeconds, "Remaining time", RegisterType.Int16);
            Registers[(int)RegisterIndex.EarlyPlungerArrivals] =
                new Register(3057, 0, Register.RegisterFormat.None, "Early plunger arrivals", RegisterType.Int16);

            // This is the only entry here that uses the PlungerStage format.
            Registers[(int)RegisterIndex.CurrentStage] =
                new Register(3058, 0, Register.RegisterFormat.PlungerStage, "Current plunger lift stage", RegisterType.Int16);
        }

        //
        // Plunger lift statistics
        //
        public Register CompleteCycles { get { return Registers[(int)RegisterIndex.CompleteCycles]; } set { Registers[(int)RegisterIndex.CompleteCycles] = value; } }
        /// <summary>
        /// Every property indexes the array by its RegisterIndex member and returns whatever the
        /// slot holds, so a slot CreateRegisters skipped reads as null.
        /// </summary>
        public Register SuccessfulCycles { get { return Registers[(int)RegisterIndex.SuccessfulCycles]; } set { Registers[(int)RegisterIndex.SuccessfulCycles] = value; } }
        public Register UnsuccessfulCycles { get { return Registers[(int)RegisterIndex.UnsuccessfulCycles]; } set { Registers[(int)RegisterIndex.UnsuccessfulCycles] = value; } }

        /// <summary>
        /// AveragePlungerTravelTime reads index 3 with first argument 3059, directly before the
        /// history entries in both the array and the argument sequence.
        /// </summary>
        public Register AveragePlungerTravelTime { get { return Registers[(int)RegisterIndex.AveragePlungerTravelTime]; } set { Registers[(int)RegisterIndex.AveragePlungerTravelTime] = value; } }
        /// <summary>
        /// Previous20TravelTime reads index 4, the first history slot after the average; the
        /// history numbers count down from here.
        /// </summary>
        public Register Previous20TravelTime { get { return Registers[(int)RegisterIndex.Previous20TravelTime]; } set { Registers[(int)RegisterIndex.Previous20TravelTime] = value; } }
        public Register Previous19TravelTime { get { return Registers[(int)RegisterIndex.Previous19TravelTime]; } set { Registers[(int)RegisterIndex.Previous19TravelTime] = value; } }
        public Register Previous18TravelTime { get { return Registers[(int)RegisterIndex.Previous18TravelTime]; } set { Registers[(int)RegisterIndex.Previous18TravelTime] = value; } }      
        public Register Previous17TravelTime { get { return Registers[(int)RegisterIndex.Previous17TravelTime]; } set { Registers[(int)RegisterIndex.Previous17TravelTime] = value; } }
        public Register Previous16TravelTime { get { return Registers[(int)RegisterIndex.Previous16TravelTime]; } set { Registers[(int)RegisterIndex.Previous16TravelTime] = value; } }
        public Register Previous15TravelTime { get { return Registers[(int)RegisterIndex.Previous15TravelTime]; } set { Registers[(int)RegisterIndex.Previous15TravelTime] = value; } }
        public Register Previous14TravelTime { get { return Registers[(int)RegisterIndex.Previous14TravelTime]; } set { Registers[(int)RegisterIndex.Previous14TravelTime] = value; } }      
        public Register Previous13TravelTime { get { return Registers[(int)RegisterIndex.Previous13TravelTime]; } set { Registers[(int)RegisterIndex.Previous13TravelTime] = value; } }
        public Register Previous12TravelTime { get { return Registers[(int)RegisterIndex.Previous12TravelTime]; } set { Registers[(int)RegisterIndex.Previous12TravelTime] = value; } }
        public Register Previous11TravelTime { get { return Registers[(int)RegisterIndex.Previous11TravelTime]; } set { Registers[(int)RegisterIndex.Previous11TravelTime] = value; } }
        /// <summary>
        /// Previous10TravelTime reads index 24 - 10 = 14, with first argument 3080 - 10 = 3070.
        /// </summary>
        public Register Previous10TravelTime { get { return Registers[(int)RegisterIndex.Previous10TravelTime]; } set { Registers[(int)RegisterIndex.Previous10TravelTime] = value; } }      
        public Register Previous9TravelTime { get { return Registers[(int)RegisterIndex.Previous9TravelTime]; } set { Registers[(int)RegisterIndex.Previous9TravelTime] = value; } }
        public Register Previous8TravelTime { get { return Registers[(int)RegisterIndex.Previous8TravelTime]; } set { Registers[(int)RegisterIndex.Previous8TravelTime] = value; } }
        public Register Previous7TravelTime { get { return Registers[(int)RegisterIndex.Previous7TravelTime]; } set { Registers[(int)RegisterIndex.Previous7TravelTime] = value; } }
        public Register Previous6TravelTime { get { return Registers[(int)RegisterIndex.Previous6TravelTime]; } set { Registers[(int)RegisterIndex.Previous6TravelTime] = value; } }      
        public Register Previous5TravelTime { get { return Registers[(int)RegisterIndex.Previous5TravelTime]; } set { Registers[(int)RegisterIndex.Previous5TravelTime] = value; } }
        public Register Previous4TravelTime { get { return Registers[(int)RegisterIndex.Previous4TravelTime]; } set { Registers[(int)RegisterIndex.Previous4TravelTime] = value; } }
        public Register Previous3TravelTime { get { return Registers[(int)RegisterIndex.Previous3TravelTime]; } set { Registers[(int)RegisterIndex.Previous3TravelTime] = value; } }
        public Register Previous2TravelTime { get { return Registers[(int)RegisterIndex.Previous2TravelTime]; } set { Registers[(int)RegisterIndex.Previous2TravelTime] = value; } }     
        /// <summary>
        /// Previous1TravelTime reads index 23, the last history slot, with first argument 3079, the
        /// highest in the Int16 run.
        /// </summary>
        public Register Previous1TravelTime { get { return Registers[(int)RegisterIndex.Previous1TravelTime]; } set { Registers[(int)RegisterIndex.Previous1TravelTime] = value; } }
        /// <summary>
        /// OpenValveTime at 24 is the only Int32 entry outside the three counters.
        /// </summary>
        public Register OpenValveTime { get { return Registers[(int)RegisterIndex.OpenValveTime]; } set { Registers[(int)RegisterIndex.OpenValveTime] = value; } }
        /// <summary>
        /// RemainingTime, EarlyPlungerArrivals and CurrentStage read the last three slots, 25 to
        /// 27.
        /// </summary>
        public Register RemainingTime { get { return Registers[(int)RegisterIndex.RemainingTime]; } set { Registers[(int)RegisterIndex.RemainingTime] = value; } }
        public Register EarlyPlungerArrivals { get { return Registers[(int)RegisterIndex.EarlyPlungerArrivals]; } set { Registers[(int)RegisterIndex.EarlyPlungerArrivals] = value; } }
        /// <summary>
        /// Highest index, 27 = _registerCount - 1. Appending a register means a new enum member
        /// after it, a count of 29 and a matching assignment in CreateRegisters.
        /// </summary>
        public Register CurrentStage { get { return Registers[(int)RegisterIndex.CurrentStage]; } set { Registers[(int)RegisterIndex.CurrentStage] = value; } }  
    }
}
