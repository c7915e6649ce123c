using System.Reflection;
using System.Windows.Forms;
using ArcMap;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using SelviTix.GeoData.RandomSampler;
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.Domain;
using SelviTix.GeoData.RandomSampler.Esri;
using SelviTix.GeoData.RandomSampler.License;
using SelviTix.GeoData.RandomSampler.ViewModels;
using SelviTix.Tests.GeoData;
using Xunit;

namespace SelviTix.Tests.Sampler
{
    /// <summary>The Random Sampler's tests share its statics (licence, table cache), so they run one after another.</summary>
    [CollectionDefinition("Sampler", DisableParallelization = true)]
    public class SamplerCollection
    {
    }

    /// <summary>
    /// A .gdb made from sampler.sql, opened as ArcMap's focus map by the stand-in host: Parcels (OBJECTID 1-10
    /// Residential, 11-16 Rural, 17-20 Commercial), the group layer Water with Hydrants (12) and Mains (6), and the
    /// standalone table Inspections (8).
    /// </summary>
    internal static class SamplerMap
    {
        /// <summary>A new map on a new .gdb, or on the given one (as a new ArcMap session).</summary>
        internal static ArcMapHost Open(bool withSampleTable = true, string gdbPath = null)
        {
            var host = new ArcMapHost(gdbPath ?? TestGdb.Create("../Sampler/sampler.sql", "sampler"), new[] { typeof(ProductManager).Assembly });
            if (withSampleTable && gdbPath == null)
            {
                GdrsTableFactory.CreateNewTable(host.Workspace);
            }
            // Each test's host stands for a new ArcMap process, which has its own sample grid window and makes its own
            // attempt to register the licence.
            typeof(UiManager).GetField("sampleGridDockableWindow", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            typeof(KeyManager).GetField("hasRegistered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(KeyManager.Instance, false);
            return host;
        }

        /// <summary>Starts ArcMap with the extension (its key manager's refusal answered), then licenses.</summary>
        internal static ArcMapHost Started(this ArcMapHost host)
        {
            using (new MessageBoxes())
            {
                host.Start();
            }
            License();
            return host;
        }

        /// <summary>The command on the Random Sampler menu whose ProgId ends in the name.</summary>
        internal static ICommand Command(this ArcMapHost host, string name) =>
            host.Menus.Single().Items.Single(i => i.ProgId.EndsWith("." + name)).Command;

        /// <summary>The sample grid dockable window when it is to be shown, shown as the host's dock shows it.</summary>
        internal static RandomSampleGridForm ShownGrid(this ArcMapHost host)
        {
            var grid = host.Application.DockableWindows.OfType<DockableWindowClass>().Where(w => w.Visible).Select(w => w.UserData).OfType<RandomSampleGridForm>().SingleOrDefault();
            grid?.Show();
            return grid;
        }

        /// <summary>What a registered site licence sets (the key service refuses here, so tests set it).</summary>
        internal static void License() => ProductManager.Instance.Create(ProductType.Site);

        internal static IFeatureLayer Layer(this ArcMapHost host, string name)
        {
            var layers = host.Map.get_Layers(null, true);
            for (var layer = layers.Next(); layer != null; layer = layers.Next())
            {
                if (layer.Name == name)
                {
                    return (IFeatureLayer)layer;
                }
            }
            throw new ArgumentException(name);
        }

        /// <summary>Creates samples through CreateSampleViewModel as the Create Sample dialog does; fails on its errors.</summary>
        internal static void CreateSamples(this ArcMapHost host, SampleDetails details, params string[] layerNames)
        {
            var viewModel = new CreateSampleViewModel(host.Application);
            UiItem<IEsriDatasetDetails>[] datasets = null;
            viewModel.DataSetsLoadComplete += (s, e) => datasets = e.Data;
            var errors = new List<string>();
            viewModel.ErrorOccured += (s, e) => errors.Add(e.Data.UiMessage);
            viewModel.Load();
            var layers = layerNames.Select(name => datasets.Single(d => d.Value.FeatureLayerName == name).Value).ToArray();
            viewModel.CreateSamples(new CreateSampleRequest { SampleDetails = details, Layers = layers });
            if (errors.Count > 0)
            {
                throw new InvalidOperationException(string.Join(Environment.NewLine, errors));
            }
        }

        internal static SampleDetails Details(string name, SampleMethods method, int size, string identifierField, int breakpoint = 100) => new SampleDetails
        {
            SampleName = name,
            SampleMethod = method,
            SampleType = method == SampleMethods.Absolute ? SampleType.AbsoluteValue : SampleType.Percentage,
            AbsoluteValue = size,
            SamplePercentage = size,
            Breakpoint = breakpoint,
            CustomColumnName = identifierField
        };

        internal static SampleRepository Samples(this ArcMapHost host) =>
            new SampleRepository(new RandomSamplerWorkspaceFactory().Create(host.Application));
    }

    /// <summary>
    /// Answers the save dialogs (Mono's file dialog form) shown while it is in use: keeps the suggested file name, in
    /// the given folder.
    /// </summary>
    internal sealed class SaveDialogs : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly HashSet<Form> answered = new HashSet<Form>();

        internal SaveDialogs(string folder)
        {
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm" && !answered.Contains(f));
                var save = dialog?.Controls.OfType<Button>().SingleOrDefault(b => b.Text == "Save");
                if (save == null)
                    return;
                var name = dialog.Controls.OfType<ComboBox>().Single(c => c.Text.EndsWith(".csv"));
                name.Text = Path.Combine(folder, name.Text);
                answered.Add(dialog);
                save.PerformClick();
            };
            timer.Start();
        }

        public void Dispose() => timer.Dispose();

        /// <summary>How many save dialogs it has answered.</summary>
        internal int Answered => answered.Count;
    }

    /// <summary>
    /// Answers the message boxes shown while it is in use and keeps their texts: it looks for Mono's message box form
    /// on the test's thread, whose modal loop runs the timer.
    /// </summary>
    internal sealed class MessageBoxes : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly Queue<DialogResult> answers;
        private readonly HashSet<Form> answered = new HashSet<Form>();

        internal MessageBoxes(params DialogResult[] answers)
        {
            this.answers = new Queue<DialogResult>(answers);
            timer.Tick += (s, e) => Answer();
            timer.Start();
        }

        internal List<string> Texts { get; } = new List<string>();

        public void Dispose() => timer.Dispose();

        private void Answer()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && answered.Add(f)).ToList())
            {
                Texts.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                form.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
            }
        }
    }
}
