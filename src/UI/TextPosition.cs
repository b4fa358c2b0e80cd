/*
 * Three text placements, Wide, Left and Right, numbered 0 to 2.
 */
namespace Zenritix.UI
{
    public enum TextPosition
    {
        Wide,
        Left,
        Right
    }
}
