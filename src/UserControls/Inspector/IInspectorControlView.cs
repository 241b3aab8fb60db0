/*
 * Declares what a view model can ask of the inspector view: remove or move selected boxes into a
 * new order, take a scale weight, refresh rates, move focus to a weight control or to an address
 * field, verify an address, and show a rates loading indicator.
 */
using ReadyShipper.Enumerators;
using ReadyShipper.UserControls.SearchTextBox;
using ReadyShipper.ViewModels.Inspector;
using System.Collections.Generic;
using System.Windows;

namespace ReadyShipper.UserControls.Inspector
{
    public interface IInspectorControlView
    {
        void RemoveSelectedBoxes();
        void MoveSelectedBoxesIntoNewOrder();

        void TakeScaleWeight();
        void RefreshRates();
        void GoToWeightControl();

        SearchBox SearchBox { get; }

        InspectorViewModel ViewModel { get; }

        Visibility Visibility { get; set; }

        /// <summary>
        /// missingField names the field within the address of the given AddressType.
        /// </summary>
        void GoToAddressField(AddressType type, string missingField);
        void VerifyAddress();

        void AddBoxWithoutItem();

        void SetRatesLoadingIndicatorVisibility(bool show);
        void ClearFocus();

        /// <summary>
        /// Section order is read and applied as a list of strings.
        /// </summary>
        List<string> GetCurrentSectionSequence();
        void ApplySectionsSequence(List<string> sections);
    }
}
