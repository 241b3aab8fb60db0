/*
 * Date range choices with display names: fixed lookbacks of 1, 3, 7 and 30 days, then Custom at 4.
 */
using System.ComponentModel.DataAnnotations;

namespace ReadyShipper.Enumerators
{
    public enum DateRangeType
    {
        [Display( Name = "Last Day" )]
        LastDay = 0,

        [Display( Name = "Last 3 Days" )]
        Last3Days = 1,

        [Display( Name = "Last 7 Days" )]
        Last7Days = 2,

        [Display( Name = "Last 30 Days" )]
        Last30Days = 3,

        [Display( Name = "Custom Range" )]
        Custom = 4
    }
}
