/*
 * Names the claim fields that can carry an issue, such as the policy number or loss date.
 */
namespace ReadyShipper.ViewModels.Insurance.InsureShield.Issues
{
    public enum ClaimIssueType
    {
        PolicyNumber,
        LossDate,
        Commodity,
        MerchandiseDescription,
        Quantity,
        MerchandiseAmount
    }
}
