/*
 * Ways to show a bit value: hexadecimal, decimal or binary.
 */
namespace AlraVio
{
    public enum eBitFormat { eHex, eDec, eBinary };
}
