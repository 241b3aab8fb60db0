using System.ComponentModel;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.ReadyCloud.Orders;

namespace ReadyShipper.ViewModels.Folders
{
    /// <summary>
    /// An order view defined on the ReadyCloud portal, shown as a folder of the orders the view
    /// selects. Whether it is shown is kept in the settings by the view's url; two folders with
    /// the same url are the same view.
    /// </summary>
    public class OrderViewFolder : ReadyCloudOrderFolder
    {
        public string Url { get; }

        public OrderViewFolder(string title, string url) : base(title)
        {
            Url = url;
            Filter.RC.Put("view", url).ApplyChanges();
            Settings7.Instance.PropertyChanged += Settings_PropertyChanged;
        }

        public bool ShouldShow
        {
            get => Settings7.Instance.OrderViews.Contains(Url);
            set
            {
                if (ShouldShow == value) return;
                var views = Settings7.Instance.OrderViews;
                if (value)
                    views.Add(Url);
                else
                    views.Remove(Url);
                Settings7.Instance.OrderViews = views;
            }
        }

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Settings7.OrderViews))
            {
                OnPropertyChanged(nameof(ShouldShow));
            }
        }

        public override bool Equals(object obj)
        {
            return obj is OrderViewFolder other && other.Url == Url;
        }

        public override int GetHashCode()
        {
            return Url?.GetHashCode() ?? 0;
        }
    }
}
