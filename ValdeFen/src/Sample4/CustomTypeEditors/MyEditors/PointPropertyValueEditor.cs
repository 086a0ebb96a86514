/*
 * An empty PropertyValueEditor subclass with only a public parameterless constructor.
 */
using ValdeFen;

namespace Sample4.CustomTypeEditors.MyEditors
{
    public class PointPropertyValueEditor:WpfPropertyGrid.PropertyValueEditor
    {
        public PointPropertyValueEditor() { }       
    }
}
