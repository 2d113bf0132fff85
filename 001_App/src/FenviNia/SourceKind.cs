/*
 * Declares SourceKind with only Unknown, plus Polimnia's three-choice bc.
 */
#pragma     warning disable    1591
#pragma     warning disable  3016
namespace FenviNia
{
    enum SourceKind
    {
        Unknown,
    };
}
namespace Polimnia
{
    public enum bc { none, number, onlybig };

}
