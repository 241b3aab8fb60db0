namespace ReadyShipper.ViewModels.MapWizard
{
    /// <summary>Implements arbitrary data for the Introduction page of the wizard.</summary>
    public class IntroductionViewModel : INavigationViewModel
    {
        #region Properties

        /// <summary>
        /// Always true, so the introduction page never blocks Continue.
        /// </summary>
        public bool IsContinueEnabled => true;

        /// <summary>
        /// Set without any change notification.
        /// </summary>
        public bool IsCopyEnabled { get; set; }

        #endregion
    }
}
