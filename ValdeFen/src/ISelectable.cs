/*
 * Contract for objects exposing a selection flag that can be read and set.
 */
namespace ValdeFen
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
