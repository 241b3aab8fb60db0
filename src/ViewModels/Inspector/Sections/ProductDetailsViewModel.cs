/*
 * Keeps a list of selected products and shows their fields through it. Each string property reads
 * through GetValue, which yields a value only when every product agrees. Each setter writes the
 * new value into every product in the list and then raises the change. ClearAndAddRange replaces
 * the whole list but raises no property change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReadyShipper.Model;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    /// <summary>
    /// Details of the products selected in the products table: a value shows when every product
    /// shares it, and an edit is written to every product.
    /// </summary>
    public class ProductDetailsViewModel : PropertyNotifier
    {
        private readonly List<Product> _products = new List<Product>();

        public void ClearAndAddRange(IEnumerable<Product> products)
        {
            _products.Clear();
            _products.AddRange(products);
        }

        public string PartNumber
        {
            get => GetValue(product => product.PartNumber);
            set
            {
                // The check compares against the merged getter. When the products differ it reads
                // null, so assigning null changes nothing, while assigning "A" to products holding
                // "A" and "B" writes "A" to both. With no products the check passes, nothing is
                // written, and the change is still raised.
                if (string.Equals(PartNumber, value, StringComparison.Ordinal))
                    return;
                _products.ForEach(product => product.PartNumber = value);
                OnPropertyChanged(nameof(PartNumber));
            }
        }

        public string Description
        {
            get => GetValue(product => product.Description);
            set
            {
                if (string.Equals(Description, value, StringComparison.Ordinal))
                    return;
                _products.ForEach(product => product.Description = value);
                OnPropertyChanged(nameof(Description));
            }
        }

        public string PickLocation
        {
            get => GetValue(product => product.PickLocation);
            set
            {
                if (string.Equals(PickLocation, value, StringComparison.Ordinal))
                    return;
                _products.ForEach(product => product.PickLocation = value);
                OnPropertyChanged(nameof(PickLocation));
            }
        }

        /// <summary>
        /// Null when the products differ or none is selected.
        /// </summary>
        private string GetValue(Func<Product, string> getter)
        {
            // Distinct uses ordinal string equality, so "A" and "a" count as two values and the
            // result is null. A null field takes part like any other value: two products that both
            // hold null give one distinct null, and the result is null.
            var values = _products.Select(getter).Distinct().ToList();
            return values.Count == 1 ? values.First() : null;
        }
    }
}
