/*
 * Lists the columns of an export map's write sequence and lets the user reorder them, writing each
 * move back to the map at once. LoadColumns fills Columns from the map, so it has to run after Map
 * is set; a map that is not an ExportOrderMap gives an empty list. The selection is held as column
 * text, and a move finds the selected column's position by that text.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ReadyShipper.Model.Export;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.ViewModels.Export
{
    /// <summary>
    /// The order the linked columns are written in; moving a column takes effect on the map at once.
    /// </summary>
    public class ExportFieldsSequenceViewModel : PropertyNotifier, IMapFieldsViewModel
    {
        private IMap _map;
        private bool _isCopyEnabled;
        private string _selectedColumn;

        public IMap Map
        {
            get => _map;
            set
            {
                if (Equals(_map, value))
                    return;
                _map = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<string> Columns { get; } = new ObservableCollection<string>();

        public string SelectedColumn
        {
            get => _selectedColumn;
            set
            {
                if (string.Equals(_selectedColumn, value, StringComparison.Ordinal))
                    return;
                _selectedColumn = value;
                OnPropertyChanged();
            }
        }

        public bool IsContinueEnabled => true;

        public bool IsCopyEnabled
        {
            get => _isCopyEnabled;
            set
            {
                if (_isCopyEnabled == value)
                    return;
                _isCopyEnabled = value;
                OnPropertyChanged();
            }
        }

        public void LoadColumns()
        {
            // Cleared first so that loading again replaces the list instead of appending to it.
            Columns.Clear();
            ((Map as ExportOrderMap)?.Sequence ?? new string[0]).ToList().ForEach(Columns.Add);
        }

        /// <summary>
        /// Moves the selected column up (-1) or down (+1); nothing happens at either end.
        /// </summary>
        public void MoveSelectedColumn(int offset)
        {
            // IndexOf finds the first match, so with two columns of the same name the first one
            // moves; a selected name not in the list gives -1 and nothing moves.
            var index = Columns.IndexOf(SelectedColumn);
            var newIndex = index + offset;
            // Example: with 3 columns and the last one selected, index 2 + 1 gives 3, which is out
            // of range, so the move is skipped; a non-export map also stops it before the list
            // changes.
            if (index < 0 || newIndex < 0 || newIndex >= Columns.Count || !(Map is ExportOrderMap map))
                return;
            // Kept so it can be set again after the move; the setter raises a change only if the
            // selection differs by then.
            var column = SelectedColumn;
            Columns.Move(index, newIndex);
            // The map gets a new array of the whole reordered list, not just the two entries that
            // swapped.
            map.Sequence = Columns.ToArray();
            SelectedColumn = column;
        }
    }
}
