/*
 * Lists what an automation rule acts on (line items, boxes or the order itself), with Display
 * attributes giving each value a UI name and description.
 */
using System.ComponentModel.DataAnnotations;

namespace ReadyShipper.ViewModels.Automation.Rules.Enumerators
{
    public enum RuleType
    {
        [Display(Name = "Line Items", Description = "Alter the line items (products) in the order")] Item,
        [Display(Name = "Boxes", Description = "Alter the boxes (individual parcels) in the order")] Box,
        [Display(Name = "Orders", Description = "Alter the order itself")] Order
    }
}
