/*
 * Wrappers report emptiness and raise SourceChanged; the generic form also exposes the wrapped
 * value.
 */
using System;

namespace ReadyShipper
{
    public interface INativeWrapper
    {
        Boolean IsEmpty { get; }

        event SourceChangedEventHandler SourceChanged;
    }

    public interface INativeWrapper<T> : INativeWrapper
    {
        T WrappedValue { get; }
    }
}
