/*
 * Keeps two window collections. The journal acts as a back stack: only its last entry is shown and
 * earlier ones are hidden. The second list holds windows opened on top of the journal, and each
 * drops out when it closes. Initialize seeds the journal once, NavigateTo pushes onto it, and
 * NavigateBack pops it and re-shows the new top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ReadyShipper.ViewModels.Login;
using ReadyShipper.ViewModels.Main;
using ReadyShipper.Windows;

namespace ReadyShipper.Utils
{
    /// <summary>
    /// Keeps track of window history and of windows opened on top of it.
    /// </summary>
    public static class NavigationController
    {

        /// <summary>
        /// Ordered oldest first; the last element is the current window.
        /// </summary>
        private static List<Window> _journalEntry = new List<Window>();
        private static List<Window> _openedWindows = new List<Window>();
        private static bool _initialized = false;

        /// <summary>
        /// Must be the first call; a second call throws NotSupportedException.
        /// </summary>
        public static void Initialize(Window wnd)
        {
            if (_initialized)
            {
                throw new NotSupportedException("Navigation already was initilized. Something went wrong");
            }
            _initialized = true;
            _journalEntry.Add(wnd);
            wnd.Show();
        }

        public static void HardCloseOpenedWindows() 
        {
            try { 
                // Each window's Closed handler is detached first, so closing the window does not
                // remove it from the list during this loop, which would throw on the next
                // iteration. The list itself is not cleared here.
                foreach (Window wnd in _openedWindows) 
                {
                    wnd.Closed -= NewWindow_Closed;
                    wnd.Close();
                }
            } 
            catch(Exception ex) 
            {
                UIDiagnostic.Error(ex);
            }
        }

        public static void NavigateTo(Window newWindow)
        {
            _journalEntry.LastOrDefault()?.Hide();
            newWindow.Show();
            _journalEntry.Add(newWindow);
        }

        public static void OpenNew(Window newWindow)
        {
            // Removing before adding keeps a single subscription if the same window passes through
            // here twice.
            newWindow.Closed -= NewWindow_Closed;
            newWindow.Closed += NewWindow_Closed;
            _openedWindows.Add(newWindow);
            newWindow.Show();

        }

        public static T GetWindow<T>() where T : class, ILoginView
        {
            // Returns the most recently pushed journal window of type T, or null when none
            // matches.
            return _journalEntry.OfType<T>().LastOrDefault();
        }

        public static void CloseLastOpenedWindow()
        {
            // Close raises Closed, and NewWindow_Closed then removes the window from the list.
            _openedWindows.LastOrDefault()?.Close();
        }

        private static void NewWindow_Closed(object sender, EventArgs e)
        {
            _openedWindows.Remove(sender as Window);
        }

        /// <summary>
        /// Example: with a journal of [login, main, settings] and numberOfTimes 1, this closes
        /// settings, then shows and returns main. Popping every entry leaves the list empty, and
        /// the indexing below throws ArgumentOutOfRangeException. A count of zero or less just
        /// re-shows the top.
        /// </summary>
        public static Window NavigateBack(int numberOfTimes = 1)
        {
            while (numberOfTimes > 0)
            {
                _journalEntry[_journalEntry.Count - 1]?.Close();
                _journalEntry.RemoveAt(_journalEntry.Count - 1);
                numberOfTimes--;
            }

            var currentWindow = _journalEntry[_journalEntry.Count - 1];
            currentWindow.Show();
            return currentWindow;
        }
    }
}
