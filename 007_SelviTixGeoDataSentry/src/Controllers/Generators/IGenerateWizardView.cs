namespace SelviTix.GeoData.Sentry.Controllers.Generators
{
    /// <summary>
    /// The wizard form that GenerateWizardController pages through.
    /// </summary>
    public interface IGenerateWizardView
    {
        void StepSelected(int step);

        void FinalStepSelected();

        void InitialStepSelected();
    }
}
