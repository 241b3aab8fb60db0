/*
 * Bundles a target with its set of updater actions, where duplicates in the given list collapse,
 * and a new ProcessingEvent for the handshake around its processing.
 */
using System.Collections.Generic;

namespace ReadyShipper.Utils.Updater
{
    using Enumerators;

    public class ProcessingEntry<T>
    {
        public T Target { get; }

        public ProcessingEvent ProcessedEvent { get; }

        public HashSet<UpdaterAction> Actions { get; }



        public ProcessingEntry(T target, IList<UpdaterAction> actions)
        {
            Target = target;
            Actions = new HashSet<UpdaterAction>(actions);
            ProcessedEvent = new ProcessingEvent();
        }
    }
}
