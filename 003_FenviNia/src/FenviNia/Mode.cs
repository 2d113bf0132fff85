/*
 * Enumeration whose only member, None, has the underlying value zero.
 */
namespace FenviNia
{
  internal enum Mode
  {
    None = 0
  }
}
