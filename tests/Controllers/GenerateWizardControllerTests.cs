/*
 * Drives GenerateWizardController through a view that records each callback. It checks the order
 * of the step notifications as the wizard pages forward past its last step and then back past its
 * first.
 */
using SelviTix.GeoData.Sentry.Controllers.Generators;
using Xunit;

namespace SelviTix.Tests.Controllers
{
    public class GenerateWizardControllerTests
    {
        private class WizardView : IGenerateWizardView
        {
            public List<string> Calls { get; } = new();

            public void StepSelected(int step) => Calls.Add("step " + step);

            public void FinalStepSelected() => Calls.Add("final");

            public void InitialStepSelected() => Calls.Add("initial");
        }

        [Fact]
        public void NextAndBack_PageBetweenTheFirstAndLastStep()
        {
            var view = new WizardView();
            var controller = new GenerateWizardController(view, 1, 3);

            controller.Next();
            controller.Next();
            controller.Next();
            controller.Back();
            controller.Back();
            controller.Back();

            // Three Next calls starting from step 1 give steps 2 and 3, then the final page. Three
            // Back calls then give steps 2 and 1, then the initial page.
            Assert.Equal(new[] { "step 2", "step 3", "final", "step 2", "step 1", "initial" }, view.Calls);
        }
    }
}
