/*
 * Gives a nested cell its list, from the row item and cell value.
 */
namespace GridAndRepeater
{
    using System.Windows.Forms;

    public interface INestedGridElementDataSourceProvider
    {
        BindingSource GetBindingSource(object dataBoundItem, object value);
    }
}
