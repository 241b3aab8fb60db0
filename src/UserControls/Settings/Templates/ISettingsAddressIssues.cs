/*
 * Tracks which address fields have problems: each field is a boolean flag except Country, which
 * holds a NativeOrderIssue. AddIssue takes a System.Enum, so a value of any enum type can be
 * passed.
 */
using System;
using ReadyShipper.Model;

namespace ReadyShipper.UserControls.Settings.Templates
{
    public interface ISettingsAddressIssues
    {
        bool CompanyName { get; }
        bool Name { get; }
        bool Address { get; }
        bool City { get; }
        bool State { get; }
        bool PostalCode { get; }
        bool Phone { get; }
        bool Email { get; }
        NativeOrderIssue Country { get; }

        void CleanIssues();
        void AddIssue(Enum issueType);
    }
}
