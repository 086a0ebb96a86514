// Stand-in for the PropertyValueEditor of the WpfPropertyGrid library (not served on NuGet). Own code
// written from its callers: ValdeFen's Sample4 custom type editors derive from it with a parameterless
// constructor and call nothing else.
namespace WpfPropertyGrid
{
    /// <summary>Base of the editors that show and edit one property value in a property grid.</summary>
    public class PropertyValueEditor
    {
    }
}
