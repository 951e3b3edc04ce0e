/*
 * Colors a status indicator can show: green, yellow, red or gray.
 */
namespace AlraVio
{
    public enum StatusIndicatorColor { Green, Yellow, Red, Gray };
}
