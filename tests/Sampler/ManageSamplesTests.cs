using SelviTix.GeoData;
using SelviTix.GeoData.RandomSampler;
using SelviTix.GeoData.RandomSampler.DataAccess;
using SelviTix.GeoData.RandomSampler.ViewModels;
using Xunit;

namespace SelviTix.Tests.Sampler
{
    [Collection("Sampler")]
    public class ManageSamplesTests
    {
        [Fact]
        public void ManageSamplesLoadsTheSamplesSavesAReviewerUnlocksAndDeletesButLeavesAnotherUsersLock()
        {
            SamplerMap.License();
            var host = SamplerMap.Open();
            host.CreateSamples(SamplerMap.Details("Mine", SampleMethods.Absolute, 2, "PARCEL_ID"), "Parcels");
            host.CreateSamples(SamplerMap.Details("Theirs", SampleMethods.Absolute, 2, "ASSET_ID"), "Mains");
            var viewModel = new ManageSamplesViewModel(host.Application);
            var errors = new List<string>();
            viewModel.ErrorOccured += (s, e) => errors.Add(e.Data.UiMessage);
            SortableBindingList<SampleDetailsViewObject> loaded = null;
            viewModel.LoadSampleNamesDone += (s, e) => loaded = e.Data;
            SampleDetailsViewObject Loaded(string name) => loaded.Single(o => o.SampleName == name);

            viewModel.Load();
            Assert.Equal(new[] { "Mine", "Theirs" }, loaded.Select(o => o.SampleName));
            var mine = Loaded("Mine").SampleDetails;
            var theirs = Loaded("Theirs").SampleDetails;
            LockAsAnotherUser(host, theirs.SampleId);
            mine.Reviewer = "QA Reviewer";
            theirs.Reviewer = "GIS Analyst";

            viewModel.UpdateSamples(new[] { mine, theirs });
            Assert.Equal("QA Reviewer", Loaded("Mine").Reviewer);
            Assert.False(Loaded("Mine").IsLocked);
            Assert.Equal("", Loaded("Theirs").Reviewer);
            Assert.Equal("someone.else", Loaded("Theirs").LastEditUserId);

            Assert.True(host.Samples().TryLock(Loaded("Mine").SampleDetails));
            viewModel.Load();
            Assert.True(Loaded("Mine").IsLocked);
            viewModel.UnlockSample(Loaded("Mine").SampleDetails.SampleId);
            viewModel.UnlockSample(Loaded("Theirs").SampleDetails.SampleId);
            viewModel.Load();
            Assert.False(Loaded("Mine").IsLocked);
            Assert.True(Loaded("Theirs").IsLocked);

            viewModel.DeleteSamples(loaded.Select(o => o.SampleDetails).ToList());
            Assert.Equal(new[] { "Theirs" }, loaded.Select(o => o.SampleName));
            Assert.Empty(errors);
        }

        private static void LockAsAnotherUser(ArcMap.ArcMapHost host, int sampleId)
        {
            var row = host.Workspace.OpenTable(GdrsTableFactory.GeoDataRandomSamplesTableName).GetRow(sampleId);
            row.set_Value(row.Fields.FindField("Locked"), 1);
            row.set_Value(row.Fields.FindField("UserID"), "someone.else");
            row.Store();
        }
    }
}
