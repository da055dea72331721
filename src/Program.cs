/*
 * Entry point: turns on visual styles and GDI-based control text rendering, then runs Form_Main as
 * the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace ModbusSlaveSimulation
{
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form_Main());
        }

    }

}
