/*
 * Carries a status text and a bitmap for a loading display, both set through the constructor and
 * changeable later. Each setter returns early when the new value equals the old one, so bound
 * views refresh only on real changes.
 */
using System;
using System.Windows.Media.Imaging;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.LoadingStatus
{
    public class LoadingStatusViewModel : PropertyNotifier
    {
        private string _progressText;
        public string ProgressText
        {
            get => _progressText;
            set
            {
                // The ordinal comparison treats a case-only change as new text, so it still raises
                // the notice.
                if (string.Equals(_progressText, value, StringComparison.Ordinal)) return;
                _progressText = value;
                OnPropertyChanged();
            }
        }

        private BitmapImage _progressImage;
        public BitmapImage ProgressImage
        {
            get => _progressImage;
            set
            {
                if (Equals(_progressImage, value)) return;
                _progressImage = value;
                OnPropertyChanged();
            }
        }

        public LoadingStatusViewModel(string text, BitmapImage progressImage)
        {
            ProgressText = text;
            ProgressImage = progressImage;
        }
        
    }
}
