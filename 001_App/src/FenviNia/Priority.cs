/*
 * Four priority levels in rising order, with Low as 0.
 */
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Data.SqlClient;
using KControls;

namespace FenviNia
{
    enum Priority { Low, Medium, High, Critical }
}
