/*
 * Filter contracts: each raises FilterChanged; a folder filter pairs a ReadyCloud filter, with
 * query string, filter pairs, sort key and sorting event, and a native filter testing one entity
 * through IsApplied.
 */
using System;
using System.Collections.Generic;

namespace ReadyShipper.Model.Filters
{
    public interface IFilter
    {
        event EventHandler FilterChanged;
    }

    public interface IFolderFilter<T>
    {
        IReadyCloudFilter RC { get; }
        INativeFilter<T> Native { get; }
    }

    public interface INativeFilter<T> : IFilter
    {
        Boolean IsApplied(T entity);
    }

    public interface IReadyCloudFilter : IFilter
    {
        string Q { get; set; }
        IReadOnlyDictionary<string, string> Filters { get; }
        string OrderByKey { get; }
        event EventHandler SortingChanged;
    }
}
