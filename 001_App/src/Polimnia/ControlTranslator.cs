/*
 * Contract for controls exposing their translated texts and whether they are lists.
 */
using System.Collections.Specialized;
using KControls;

namespace Polimnia
{
    interface ControlTranslator
    {
        StringCollection TextTranslated { get; }
        bool isList { get; }
    }
}
