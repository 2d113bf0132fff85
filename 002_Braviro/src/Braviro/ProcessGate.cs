/*
 * Lets only one operation run at a time through a non-blocking busy flag, and blocks new work at
 * shutdown. TryAcquire succeeds only while the gate is neither busy nor closing. Release clears
 * the flag, and WaitUntilFree closes the gate and then waits for the flag to clear.
 */
using System.Windows.Forms;
using Polimnia;
using PolimniaRounded;

namespace Braviro
{
    internal class ProcessGate
    {
        private bool closing;

        private bool busy;

        internal void WaitUntilFree()
        {
            closing = true;
            System.Threading.Thread.Sleep(100);
            var num = 0;
            while (busy)
            {
                System.Threading.Thread.Sleep(100);
                num++;
                // The wait is capped at 40 polls of 100 ms, about four seconds after the first
                // sleep, and then returns even if the gate is still busy.
                if (num == 40)
                {
                    return;
                }
            }
        }

        internal bool TryAcquire()
        {
            if (closing)
            {
                return false;
            }

            if (busy)
            {
                return false;
            }

            busy = true;
            return true;
        }

        internal void Release()
        {
            busy = false;
        }
    }
}
