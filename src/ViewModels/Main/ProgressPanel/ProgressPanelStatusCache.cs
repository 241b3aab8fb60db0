/*
 * Tracks the progress messages that are currently active. When one ends, the panel can fall back
 * to the most recently added one that is still active. GetOrAdd records or removes a message under
 * a lock and returns the entry the panel should show.
 */
using System.Collections.Generic;
using System.Linq;

namespace ReadyShipper.ViewModels.Main.ProgressPanel
{
    public class ProgressPanelStatusCache
    {
        /// <summary>
        /// A list rather than a dictionary keeps insertion order and allows several entries of the
        /// same type.
        /// </summary>
        private readonly List<KeyValuePair<ProgressType, string>> _progressCache = new List<KeyValuePair<ProgressType, string>>();

        public ProgressPanelStatusEntry GetOrAdd(bool isVisible, ProgressType type, string text)
        {
            lock (_progressCache)
            {
                if (!isVisible)
                {
                    // Every entry of this type is removed, including duplicates.
                    _progressCache.RemoveAll(p => p.Key == type);

                    // For example, with A then B added, hiding B returns A as visible with its
                    // text. Hiding the last one returns the hidden entry as passed in.
                    if (_progressCache.Any())
                        return new ProgressPanelStatusEntry(true, _progressCache.Last().Key, _progressCache.Last().Value);
                }
                else
                    _progressCache.Add(new KeyValuePair<ProgressType, string>(type, text));

                return new ProgressPanelStatusEntry(isVisible, type, text);
            }
        }

        public virtual void Clear()
        {
            lock (_progressCache)
            {
                _progressCache.Clear();
            }
        }
    }

    public class ProgressPanelStatusEntry
    {
        public bool IsVisible { get; }
        public ProgressType Type { get; }
        public string Text { get; }

        public ProgressPanelStatusEntry(bool isVisible, ProgressType type, string text)
        {
            IsVisible = isVisible;
            Type = type;
            Text = text;
        }
    }
}
