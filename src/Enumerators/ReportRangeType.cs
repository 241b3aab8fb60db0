using System.ComponentModel.DataAnnotations;

namespace ReadyShipper.Enumerators
{
    public enum ReportRangeType
    {
        [Display(Name = "Default")]
        None, // this is default of enum too(zero item) it means that default behaviour should be used
        /// <summary>
        /// Selection alone has no Display name among these members.
        /// </summary>
        Selection,
        [Display(Name = "Order View")]
        BaseFolder,
        [Display(Name = "Recent Orders")]
        Recent
    }
}
