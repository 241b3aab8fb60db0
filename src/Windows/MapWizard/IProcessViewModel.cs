/*
 * Progress view model tied to an IMap: ProgressValue is a double measured against an integer
 * ProgressMaximum, alongside step text, a file name and an IsInProgress flag; WaitAsync returns a
 * Task to await.
 */
using ReadyShipper.Model.MapWizard;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ReadyShipper.Windows.MapWizard
{
    public interface IProcessViewModel : INotifyPropertyChanged
    {
        IMap Map { get; set; }
        double ProgressValue { get; set; }
        int ProgressMaximum { get; set; }
        bool IsInProgress { get; }
        string StepDescription { get; set; }
        string FileName { get; set; }

        void Clear();
        Task WaitAsync();
    }
}
