/*
 * Base for wizard pages that run a lengthy process over a map, exposing bindable progress, step
 * text and file name. Each setter raises change notification only when the value differs from the
 * current one. Clear puts the progress bar back to 0 out of 100 before a new run. WaitAsync gives
 * derived classes a task callers can await, and in this base it completes at once.
 */
using System;
using ReadyShipper.Model.MapWizard;
using System.Threading.Tasks;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.ViewModels.MapWizard
{
    /// <summary>Implements base properties and methods of IProcessViewModel for all derived classes.</summary>
    public abstract class ProcessViewModel : PropertyNotifier, IProcessViewModel
    {
        /// <summary>
        /// Used as the starting maximum and restored by Clear.
        /// </summary>
        private const int progressMaximumDefault = 100;

        private IMap map;
        private double progressValue;
        private int progressMaximum = progressMaximumDefault;
        private string stepDescription;
        private string fileName;

        public abstract bool IsInProgress { get; }

        public IMap Map { 
            get => map; 
            set
            {
                if (Equals(map, value))
                    return;
                map = value;
                OnPropertyChanged();
            }
        }

        public double ProgressValue {
            get => progressValue;
            set
            {
                // Exact double comparison: only an identical value is skipped.
                if (progressValue == value)
                    return;
                progressValue = value;
                OnPropertyChanged();
            }
        }

        public int ProgressMaximum {
            get => progressMaximum;
            set
            {
                if (progressMaximum == value)
                    return;
                progressMaximum = value;
                OnPropertyChanged();
            }
        }

        public string StepDescription
        {
            get => stepDescription;
            set
            {
                // Uses ordinal comparison, so null and an empty string count as different values.
                if (string.Equals(stepDescription, value, StringComparison.Ordinal))
                    return;
                stepDescription = value;
                OnPropertyChanged();
            }
        }

        public virtual string FileName
        {
            get => fileName;
            set
            {
                // Null and empty are also distinct here, so changing one to the other raises a
                // notification.
                if (string.Equals(fileName, value, StringComparison.Ordinal))
                    return;
                fileName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only the progress is reset; StepDescription and FileName keep their last values. Derived
        /// overrides can reset more.
        /// </summary>
        public virtual void Clear()
        {
            /** Set properties for getting started to their default values  */
            ProgressValue = 0; //need to reset progress bar
            ProgressMaximum = progressMaximumDefault;
        }
        /// <summary>
        /// Completes immediately unless a derived class overrides it.
        /// </summary>
        public virtual async Task WaitAsync()
        {
            // Do nothing
            await Task.CompletedTask;
        }
    }
}
