/*
 * Base for fixed register sets. Subclasses fill the array in CreateRegisters, and callers reach
 * entries by address through GetRegister or as a whole through Items.
 */
using System;

namespace BriveVan.Registers
{
    public class BaseRegisters
    {
        private Register[] _registers;

        /// <summary>
        /// Calls the virtual CreateRegisters, so the subclass override runs before the subclass
        /// constructor body.
        /// </summary>
        public BaseRegisters()
        {
            CreateRegisters();
        }

        public BaseRegisters(Register[] registers)
        {
            // Array.Clone is shallow: the array is new, but its Register objects are shared with
            // the source.
            _registers = (Register[])registers.Clone();
        }

        protected virtual void CreateRegisters()
        {
        }

        protected Register[] Registers
        {
            set { _registers = value; }
            get { return _registers; }
        }

        public Register[] Items
        {
            get { return _registers; }
        }

        /// <summary>
        /// Linear scan that returns the first register at the address, or null when none matches.
        /// </summary>
        internal Register GetRegister(int address)
        {
            foreach (var r in _registers)
            {
                if (r.Address == address)
                {
                    return r;
                }
            }

            return null;
        }

        /// <summary>
        /// Needs a public parameterless constructor. The registers that constructor creates are
        /// then replaced by clones of each element.
        /// </summary>
        internal BaseRegisters DeepClone()
        {
            var newObj = (BaseRegisters)Activator.CreateInstance(GetType());
            newObj._registers = new Register[_registers.Length];
            for (int i=0; i<_registers.Length; ++i)
            {
                newObj._registers[i] = (Register)_registers[i].Clone();
            }
            return newObj;
        }
    }
}
