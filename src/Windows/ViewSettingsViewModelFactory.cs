/*
 * Builds ViewSettingsViewModel instances for orders and products from the public properties of
 * OrderViewModel or ProductViewModel, together with the caller's list of visible columns. Each
 * method assigns a default-column callback that marks seven named columns visible, then calls
 * Init, so the callback is already set when Init runs.
 */
using System.Collections.Generic;
using System.Reflection;
using ReadyShipper.ViewModels;

namespace ReadyShipper.Windows
{
    public class ViewSettingsViewModelFactory
    {
        /// <summary>
        /// Private constructor, so only the static methods are used.
        /// </summary>
        private ViewSettingsViewModelFactory()
        {

        }

        public static ViewSettingsViewModel OfOrder(List<string> visibleColumns)
        {
            var result = new ViewSettingsViewModel(typeof(OrderViewModel).GetProperties(), visibleColumns);

            // The lambda captures result, so whenever the callback runs, SetVisible acts on this
            // same view model.
            result.DefaultColumnInitializer = () =>
            {
                result.SetVisible("Order Issues [Icon]", true);
                result.SetVisible("Order Number", true);
                result.SetVisible("Ship To", true);
                result.SetVisible("Order Date", true);
                result.SetVisible("Calculated Weight", true);
                result.SetVisible("# Items", true);
                result.SetVisible("Tracking Number(s)", true);
            };

            result.Init();
            return result;
        }

        public static ViewSettingsViewModel OfProduct(List<string> visibleColumns)
        {
            var result =
                new ViewSettingsViewModel(typeof(ViewModels.Products.ProductViewModel).GetProperties(), visibleColumns);

            result.DefaultColumnInitializer = () =>
            {
                result.SetVisible("SKU", true);
                result.SetVisible("Description", true);
                result.SetVisible("Link", true);
                result.SetVisible("Pick Location", true);
                result.SetVisible("Unit Weight", true);
                result.SetVisible("Unit Price", true);
                result.SetVisible("Packaging", true);
            };

            result.Init();
            return result;
        }
    }
}
