/*
 * A wizard page is a navigation participant that also carries a settable title.
 */
namespace ReadyShipper.Windows.MapWizard
{
    public interface IMapWizardPage : IMapWizardNavigation
    {
        string Title { get; set; }
    }
}
