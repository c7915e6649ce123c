/*
 * Field-picking view shown with a parent form, exposing the selected field names.
 */
namespace SelviTix.GeoData.RandomSampler
{
    using System.Windows.Forms;

    public interface ISelectFieldsView
    {
        DialogResult Show(Form parent);

        string[] SelectedFields { get; }
    }
}
