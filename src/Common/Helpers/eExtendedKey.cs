/*
 * Keys the line editor distinguishes, passed to its ExtendedKeyPressed method.
 */
namespace AlraVio.Common.Helpers
{
    enum eExtendedKey { eKey_Up, eKey_Down, eKey_Left, eKey_Right, eKey_BackSpace, eKey_Character, eKey_Return }
}
