/*
 * Defines the register map for a 22-slot gas composition and heating value table. CreateRegisters
 * fills the inherited Registers array: 21 consecutive Int32 entries at addresses 4205 to 4245 in
 * steps of two, plus one heating value entry at 4657. The public properties give names to those
 * array slots. Three sets of names (Detail, Gross1 and Gross2) point at overlapping slots, so what
 * a slot means depends on which set the caller uses. Reads and writes through any of these names
 * reach the same array element.
 */
using System;
using System.Windows.Forms;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using BriveVan.Registers;

namespace BriveVan
{
    /// <summary>
    /// Register map whose slots are addressed by RegisterIndex ordinals. It inherits the Registers
    /// array and the CreateRegisters hook from BaseRegisters.
    /// </summary>
    public class AgaRegisters : BaseRegisters
    {
        #region Register Indexes

        /// <summary>
        /// Each member's ordinal is its position in Registers, so Percent0..Percent20 are slots
        /// 0..20 and HeatingValue is slot 21. Reordering members moves every property to a
        /// different register, and adding one requires raising _registerCount.
        /// </summary>
        private enum RegisterIndex
        {
            Percent0,
            Percent1,
            Percent2,
            Percent3,
            Percent4,
            Percent5,
            Percent6,
            Percent7,
            Percent8,
            Percent9,
            Percent10,
            Percent11,
            Percent12,
            Percent13,
            Percent14,
            Percent15,
            Percent16,
            Percent17,
            Percent18,
            Percent19,
            Percent20,
            /// <summary>
            /// Last ordinal (21). It is the only slot whose address does not follow the 4205+2n
            /// pattern.
            /// </summary>
            HeatingValue,
        }

        #endregion Register Indexes


        /// <summary>
        /// Must equal the number of RegisterIndex members (22). If it were 21, assigning the
        /// HeatingValue slot would throw IndexOutOfRangeException.
        /// </summary>
        private const int _registerCount = 22;


        /// <summary>
        /// Allocates a new array and replaces the inherited one. Any Register objects assigned
        /// earlier through the setters are dropped.
        /// </summary>
        protected override void CreateRegisters() 
        {
            Registers = new Register[_registerCount];

            // Slot n uses address 4205 + 2n. For example, Percent7 gives 4205 + 14 = 4219, and
            // Percent20 gives 4245. Every entry here passes 4 as its second argument, Int32 as its
            // type and no format.
            Registers[(Int32)RegisterIndex.Percent0] = 
                new Register(4205, 4, Register.RegisterFormat.None, "Percent0", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent1] =
                new Register(4207, 4, Register.RegisterFormat.None, "Percent1", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent2] =
                new Register(4209, 4, Register.RegisterFormat.None, "Percent2", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent3] =
                new Register(4211, 4, Register.RegisterFormat.None, "Percent3", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent4] =
                new Register(4213, 4, Register.RegisterFormat.None, "Percent4", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent5] =
                new Register(4215, 4, Register.RegisterFormat.None, "Percent5", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent6] =
                new Register(4217, 4, Register.RegisterFormat.None, "Percent6", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent7] =
                new Register(4219, 4, Register.RegisterFormat.None, "Percent7", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent8] =
                new Register(4221, 4, Register.RegisterFormat.None, "Percent8", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent9] =
                new Register(4223, 4, Register.RegisterFormat.None, "Percent9", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent10] =
                new Register(4225, 4, Register.RegisterFormat.None, "Percent10", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent11] =
                new Register(4227, 4, Register.RegisterFormat.None, "Percent11", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent12] =
                new Register(4229, 4, Register.RegisterFormat.None, "Percent12", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent13] =
                new Register(4231, 4, Register.RegisterFormat.None, "Percent13", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent14] =
                new Register(4233, 4, Register.RegisterFormat.None, "Percent14", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent15] =
                new Register(4235, 4, Register.RegisterFormat.None, "Percent15", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent16] =
                new Register(4237, 4, Register.RegisterFormat.None, "Percent16", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent17] =
                new Register(4239, 4, Register.RegisterFormat.None, "Percent17", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent18] =
                new Register(4241, 4, Register.RegisterFormat.None, "Percent18", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent19] =
                new Register(4243, 4, Register.RegisterFormat.None, "Percent19", RegisterType.Int32);
            Registers[(Int32)RegisterIndex.Percent20] =
                new Register(4245, 4, Register.RegisterFormat.None, "Percent20", RegisterType.Int32);

            // Sits apart from the percentage block at 4657, so it cannot be read as part of the
            // contiguous 4205–4246 range.
            Registers[(Int32)RegisterIndex.HeatingValue] =
                new Register(4657, 4, Register.RegisterFormat.None, "Heating value", RegisterType.Int32);

        }


        #region Public Properties

        /// <summary>
        /// The Detail names cover all 21 percentage slots in order: Methane is slot 0 and Argon is
        /// slot 20.
        /// </summary>
        public Register DetailMethane
        {
            get { return Registers[(Int32)RegisterIndex.Percent0]; }
            // The setter replaces the Register object in the array rather than changing its value,
            // so every alias of slot 0 sees the new object.
            set { Registers[(Int32)RegisterIndex.Percent0] = value; }


        }
        

        public Register DetailNitrogen
        {
            get { return Registers[(Int32)RegisterIndex.Percent1]; }
            set { Registers[(Int32)RegisterIndex.Percent1] = value; }


        }
        

        public Register DetailCarbonDioxide
        {
            get { return Registers[(Int32)RegisterIndex.Percent2]; }
            set { Registers[(Int32)RegisterIndex.Percent2] = value; }


        }
        

        public Register DetailEthane
        {
            get { return Registers[(Int32)RegisterIndex.Percent3]; }
            set { Registers[(Int32)RegisterIndex.Percent3] = value; }


        }
        

        public Register DetailPropane
        {
            get { return Registers[(Int32)RegisterIndex.Percent4]; }
            set { Registers[(Int32)RegisterIndex.Percent4] = value; }


        }
        

        public Register DetailWater
        {
            get { return Registers[(Int32)RegisterIndex.Percent5]; }
            set { Registers[(Int32)RegisterIndex.Percent5] = value; }


        }
        

        public Register DetailHydrogenSulfide
        {
            get { return Registers[(Int32)RegisterIndex.Percent6]; }
            set { Registers[(Int32)RegisterIndex.Percent6] = value; }


        }
        

        public Register DetailHydrogen
        {
            get { return Registers[(Int32)RegisterIndex.Percent7]; }
            set { Registers[(Int32)RegisterIndex.Percent7] = value; }


        }
        

        public Register DetailCarbonMonoxide
        {
            get { return Registers[(Int32)RegisterIndex.Percent8]; }
            set { Registers[(Int32)RegisterIndex.Percent8] = value; }


        }
        

        /// <summary>
        /// Slot 9 (address 4223); the property name is kept as spelled.
        /// </summary>
        public Register DetailOxigen
        {
            get { return Registers[(Int32)RegisterIndex.Percent9]; }
            set { Registers[(Int32)RegisterIndex.Percent9] = value; }


        }
        

        public Register DetailIButane
        {
            get { return Registers[(Int32)RegisterIndex.Percent10]; }
            set { Registers[(Int32)RegisterIndex.Percent10] = value; }


        }
        

        public Register DetailNButane
        {
            get { return Registers[(Int32)RegisterIndex.Percent11]; }
            set { Registers[(Int32)RegisterIndex.Percent11] = value; }


        }
        

        public Register DetailIPentane
        {
            get { return Registers[(Int32)RegisterIndex.Percent12]; }
            set { Registers[(Int32)RegisterIndex.Percent12] = value; }


        }
        

        public Register DetailNPentane
        {
            get { return Registers[(Int32)RegisterIndex.Percent13]; }
            set { Registers[(Int32)RegisterIndex.Percent13] = value; }


        }
        

        public Register DetailNHexane
        {
            get { return Registers[(Int32)RegisterIndex.Percent14]; }
            set { Registers[(Int32)RegisterIndex.Percent14] = value; }


        }
        

        public Register DetailNHeptane
        {
            get { return Registers[(Int32)RegisterIndex.Percent15]; }
            set { Registers[(Int32)RegisterIndex.Percent15] = value; }


        }
        

        public Register DetailNOctane
        {
            get { return Registers[(Int32)RegisterIndex.Percent16]; }
            set { Registers[(Int32)RegisterIndex.Percent16] = value; }


        }
        

        public Register DetailNNonane
        {
            get { return Registers[(Int32)RegisterIndex.Percent17]; }
            set { Registers[(Int32)RegisterIndex.Percent17] = value; }


        }
        

        public Register DetailNDecane
        {
            get { return Registers[(Int32)RegisterIndex.Percent18]; }
            set { Registers[(Int32)RegisterIndex.Percent18] = value; }


        }
        

        public Register DetailHelium
        {
            get { return Registers[(Int32)RegisterIndex.Percent19]; }
            set { Registers[(Int32)RegisterIndex.Percent19] = value; }


        }
        

        public Register DetailArgon
        {
            get { return Registers[(Int32)RegisterIndex.Percent20]; }
            set { Registers[(Int32)RegisterIndex.Percent20] = value; }


        }
        

        /// <summary>
        /// Gross1 names alias slots 0–2, the same objects as DetailMethane, DetailNitrogen and
        /// DetailCarbonDioxide. For example, Gross1Hydrogen and DetailNitrogen return the same
        /// Register.
        /// </summary>
        public Register Gross1CarbonDioxide
        {
            get { return Registers[(Int32)RegisterIndex.Percent0]; }
            set { Registers[(Int32)RegisterIndex.Percent0] = value; }


        }
        

        public Register Gross1Hydrogen
        {
            get { return Registers[(Int32)RegisterIndex.Percent1]; }
            set { Registers[(Int32)RegisterIndex.Percent1] = value; }


        }
        

        public Register Gross1CarbonMonoxide
        {
            get { return Registers[(Int32)RegisterIndex.Percent2]; }
            set { Registers[(Int32)RegisterIndex.Percent2] = value; }


        }
        

        /// <summary>
        /// The only property with no alias; it is also the only way to reach slot 21 by name.
        /// </summary>
        public Register HeatingValue
        {
            get { return Registers[(Int32)RegisterIndex.HeatingValue]; }
            set { Registers[(Int32)RegisterIndex.HeatingValue] = value; }


        }
        

        /// <summary>
        /// Gross2 names alias slots 0–3 with yet another order. Slot 2, for instance, is
        /// DetailCarbonDioxide, Gross1CarbonMonoxide and Gross2Hydrogen at once, so setting any one
        /// of them replaces the Register seen by all three.
        /// </summary>
        public Register Gross2Nitrogen
        {
            get { return Registers[(Int32)RegisterIndex.Percent0]; }
            set { Registers[(Int32)RegisterIndex.Percent0] = value; }


        }
        

        public Register Gross2CarbonDioxide
        {
            get { return Registers[(Int32)RegisterIndex.Percent1]; }
            set { Registers[(Int32)RegisterIndex.Percent1] = value; }


        }
        

        public Register Gross2Hydrogen
        {
            get { return Registers[(Int32)RegisterIndex.Percent2]; }
            set { Registers[(Int32)RegisterIndex.Percent2] = value; }


        }
        

        public Register Gross2CarbonMonoxide
        {
            get { return Registers[(Int32)RegisterIndex.Percent3]; }
            set { Registers[(Int32)RegisterIndex.Percent3] = value; }


        }
        
        #endregion Public Properties

    }
}
