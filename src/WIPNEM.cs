using System;
using System.Windows.Forms;

namespace WIPNEM
{
    /// <summary>
    /// Entry point. The form runs on a single-threaded apartment, as Windows Forms requires.
    /// </summary>
    static class WIPNEM
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles and text rendering must be set before the first form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new WIPNEMForm());
        }
    }
}
