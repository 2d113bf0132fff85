/*
 * Holds either Text or Number; each constructor sets one and leaves the other at its default.
 */
namespace Evsalio
{
    class ComandaValue
    {
        internal string Text;
        internal int Number;

        internal ComandaValue(string text)
        {
            this.Text = text;
        }

        internal ComandaValue(int number)
        {
            this.Number = number;
        }
    }
}
