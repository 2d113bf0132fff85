/*
 * Three access modes: Read is 0, Write 1, Append 2.
 */
namespace FenviNia {
    internal enum AccessMode {
        Read,


        Write,


        Append}
}
