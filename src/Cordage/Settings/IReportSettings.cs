/*
 * Report settings: a tag list and a flag for skipping by tags.
 */
using System.Collections.Generic;

namespace ReadyShipper.Cordage.Settings
{
    public interface IReportSettings
    {
        List<string> Tags { get; set; }
        bool IsSkippingWithTags { get; set; }
    }
}
