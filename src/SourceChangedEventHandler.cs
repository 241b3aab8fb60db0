/*
 * Handler receiving a sender plus old and new source, all typed Object.
 */
using System;

namespace ReadyShipper
{
    public delegate void SourceChangedEventHandler(Object sender, Object oldSource, Object newSource);
}
