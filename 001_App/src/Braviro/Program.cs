using System;

namespace Braviro
{
    static class Program
    {
        // The kitchen order monitor: its window shows itself (MainForm's constructor starts it).
        [STAThread]
        static void Main()
        {
            new MainForm();
        }
    }
}
