/*
 * Two visibility states, with Hidden as 0 and so the default.
 */
using KControls;
namespace App.Invoicing {
    enum Visibility { Hidden, Visible }
}
