/*
 * Steps a wizard view forward and back between fixed first and last step numbers. It keeps the
 * current step and reports each move to the view. It also tells the view when a move lands on the
 * first or last step.
 */
namespace SelviTix.GeoData.Sentry.Controllers.Generators
{

    public class GenerateWizardController
    {
        private readonly int finalStep;
        private readonly int initialStep;
        private readonly IGenerateWizardView view;
        private int currentStep;

        public GenerateWizardController(IGenerateWizardView view, int initialStep, int finalStep)
        {
            this.view = view;
            this.initialStep = initialStep;
            this.finalStep = finalStep;
            currentStep = initialStep;
        }

        public int InitialStep
        {
            get { return initialStep; }
        }

        public int FinalStep
        {
            get { return finalStep; }
        }

        /// <summary>
        /// For example, with steps 0 to 3 and the current step at 2, Next selects step 3 and then
        /// calls FinalStepSelected. At step 3, Next does nothing.
        /// </summary>
        public void Next()
        {
            if (currentStep < finalStep)
            {
                view.StepSelected(++currentStep);
                if (currentStep == finalStep)
                {
                    view.FinalStepSelected();
                }
            }
        }

        /// <summary>
        /// Back mirrors Next: a move that lands on the initial step also calls InitialStepSelected,
        /// and at the initial step Back does nothing.
        /// </summary>
        public void Back()
        {
            if (currentStep > initialStep)
            {
                view.StepSelected(--currentStep);
                if (currentStep == initialStep)
                {
                    view.InitialStepSelected();
                }
            }
        }
    }
}
