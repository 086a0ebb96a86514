/*
 * Declares a property-grid value editor type that adds no behavior of its own.
 */
namespace Sample4.CustomTypeEditors.MyEditors
{
    using WpfPropertyGrid;

    public class MyExtendedStringEditor : PropertyValueEditor
    {
        public MyExtendedStringEditor()
        {
        }
    }
}
