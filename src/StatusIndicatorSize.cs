/*
 * The three sizes a status indicator can be drawn at.
 */
namespace AlraVio
{
    public enum StatusIndicatorSize { Large, Medium, Small };
}
