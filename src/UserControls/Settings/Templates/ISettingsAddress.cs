/*
 * Describes a readable and writable address record for settings: name, company, phone, email, two
 * street lines, city, state, postal code, country and a residential flag. Every member is a string
 * except IsResidential.
 */
using System.ComponentModel.DataAnnotations;
using ReadyShipper.Enumerators;

namespace ReadyShipper.UserControls.Settings.Templates
{
    public interface ISettingsAddress
    {
        string Name { get; set; }
        string CompanyName { get; set; }
        string Phone { get; set; }
        string Email { get; set; }
        string Address { get; set; }
        string Address2 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string PostalCode { get; set; }
        string Country { get; set; }
        bool IsResidential { get; set; }
    }
}
