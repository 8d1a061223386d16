using System.Windows.Forms;
using BriveVan.Registers;

namespace BriveVan.Views
{
    /// <summary>
    /// This class asociates a control with a register so the
    /// UI builder can interact with it to get and set values
    /// </summary>
    public class RegisterControlAsoc
    {
        /// <summary>
        /// Pairs a screen control with the register it shows. The edit button and enable checkbox
        /// are optional companions.
        /// </summary>
        public Control Control;
        public Register Register;
        public Button EditButton;
        public CheckBox CheckBoxEnable;

        public RegisterControlAsoc()
        {
        }

    }
}
