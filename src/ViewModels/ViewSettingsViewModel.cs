/*
 * Turns reflected properties into a two-level column chooser. Under an unnamed root sit groups
 * named by each property's Display group name, or "Unknown", and each group holds one leaf per
 * column name. Group and column order come from the public constant strings of OTGroups and OT,
 * which the static constructor reads once. Visibility is read and written through leaves looked up
 * by name, and each leaf's change notification is relayed as OnColumnVisibilityChanged. When no
 * visible columns are known, DefaultColumnInitializer is called from Init or from
 * SetVisibleColumns.
 */
using ReadyShipper.Constants;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace ReadyShipper.ViewModels {
    /// <summary>
    /// Вью-модель для настроек отображения
    /// </summary>
    public class ViewSettingsViewModel {
        #region delgates

        public delegate void ColumnVisibilityChangedHandler(string name, bool state);

        #endregion delgates

        #region events

        public event ColumnVisibilityChangedHandler OnColumnVisibilityChanged;

        #endregion events

        #region protected fields

        /// <summary>
        /// Корневой элемент дерева
        /// </summary>
        public TreeNodeViewModel Root { get; private set; }

        private static string[] _groupSortingMatrix;
        private static string[] _sortingMatrix;
        /// <summary>
        /// Kept as passed, possibly null, so Init can tell whether any saved columns were given.
        /// </summary>
        private List<string> visibleColumns;

        public Action DefaultColumnInitializer { get; set; }

        #endregion protected fields

        #region constructors

        /// <summary>
        /// Static constructor
        /// </summary>
        static ViewSettingsViewModel() {
            // Both orders are built once for the type. Each constant value is cast to string.
            _groupSortingMatrix = ViewSettingsViewModel.GetSortingMatrix(typeof(OTGroups));
            _sortingMatrix = ViewSettingsViewModel.GetSortingMatrix(typeof(OT));
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ViewSettingsViewModel() : this(new PropertyInfo[0], default(List<string>)) {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ViewSettingsViewModel(PropertyInfo[] propretiesInfos, List<string> visibleColumns) {
            this.visibleColumns = visibleColumns;
            //  строим дерево вершин
            BuildPropertiesTree(propretiesInfos, visibleColumns ?? new List<string>());
        }

        public void Init() {
            // Kept apart from the constructor so the caller can set DefaultColumnInitializer
            // first; it runs only when no saved columns were given.
            if (visibleColumns == null || visibleColumns.Count == 0)
                InvokeDefaultColumnInitializer();
        }

        private void InvokeDefaultColumnInitializer() {
            if (DefaultColumnInitializer != null)
                DefaultColumnInitializer();
        }

        #endregion constructors

        #region public methods

        /// <summary>
        /// Получить признак видимости колонки по её имени
        /// </summary>
        /// <param name="columnTitle">Заголовок колонки</param>
        public bool GetVisible(string columnTitle) =>
            Root.GetTreeNodeByName(columnTitle)?.IsChecked ?? false;

        /// <summary>
        /// Установить признак видимости колонки по имени
        /// </summary>
        /// <param name="columnTitle">Заголовок колонки</param>
        /// <param name="value">Признак видимости</param>
        public void SetVisible(string columnTitle, bool value) {
            // Titles that match no leaf, group names included, are ignored.
            var node = Root.GetTreeNodeByName(columnTitle);
            if (node != null)
                node.IsChecked = value;
        }

        public int GetDisplayIndex(string columnTitle) {
            // Returns -1 when the title is none of the OT constants; otherwise its position in the
            // order reflection returned the fields.
            var index = Array.IndexOf(_sortingMatrix, columnTitle);
            return index;
        }

        /// <summary>
        /// Получить список видимых колонок
        /// </summary>
        public List<string> GetVisibleColumns() =>
            Root.GetAllCheckedTreeNodes()
                .Where(node => node.Childs.Count == 0 && (node.IsChecked ?? false))
                .Select(node => node.Name).ToList();

        /// <summary>
        /// Устанавливает видимыми колонки
        /// </summary>
        /// <param name="columns">Список названий колон</param>
        public void SetVisibleColumns(List<string> columns) {
            // Clears everything first: setting the root to false pushes false to every node. Then
            // each named leaf is checked and its group recomputes; with columns checked in only
            // one of its two leaves, a group shows null. The list must not be null.
            Root.IsChecked = default(bool);
            foreach (var title in columns) {
                var treeNode = Root.GetTreeNodeByName(title);
                if (treeNode != null)
                    treeNode.IsChecked = true;
            }

            // An empty list leaves everything unchecked and falls back to the default initializer.
            if (columns.Count == 0)
                InvokeDefaultColumnInitializer();
        }

        /// <summary>
        /// Помечает те элементы, имена которых соответствуют текстовому фильтру
        /// </summary>
        /// <param name="text">Фильтр</param>
        public void MarkMatched(string text) {
            // Marks are cleared first, so a blank filter leaves nothing marked.
            Root.UnMarkAll();

            if (string.IsNullOrWhiteSpace(text))
                return;

            // Every node whose name starts with the text is marked, group nodes included; the lazy
            // query is enumerated by the loop.
            var matchedNodes = Root.GetTreeNodesByPartialName(text.ToLower());

            foreach (var tvm in matchedNodes)
                tvm.IsMarked = true;
        }
        #endregion public methods

        #region Privat methods

        /// <summary>
        /// Строит дерево вершин
        /// </summary>
        /// <param name="propretiesInfos">Информация о свойстваз</param>
        private void BuildPropertiesTree(PropertyInfo[] propretiesInfos, List<string> checkedProperties) {
            // Drops properties marked Browsable(false), takes the Display name or else the
            // property name, and groups by the Display group name, defaulting to "Unknown".
            var groupsInfo =
                from pi in propretiesInfos
                where !Attribute.IsDefined(pi, typeof(BrowsableAttribute)) || Attribute.GetCustomAttributes(pi, typeof(BrowsableAttribute), false).OfType<BrowsableAttribute>().First().Browsable
                let attr = Attribute.GetCustomAttributes(pi, typeof(DisplayAttribute), false)
                    .OfType<DisplayAttribute>()
                    .FirstOrDefault()
                group attr?.Name ?? pi.Name by (attr?.GroupName ?? "Unknown")
                into gr
                select gr;

            Root = new TreeNodeViewModel(null, string.Empty, default(bool?));

            // Names missing from the constant lists get index -1 and sort first, then
            // alphabetically; columns follow the same rule against OT.
            foreach (var group in groupsInfo.OrderBy(p => Array.IndexOf(_groupSortingMatrix, p.Key)).ThenBy(p => p.Key)) {
                var parent = new TreeNodeViewModel(Root, group.Key, default(bool?));

                // The "Order Issues [Icon]" column never becomes a leaf, so it cannot be toggled
                // here.
                foreach (var name in group.Where(p => p != "Order Issues [Icon]").OrderBy(p => Array.IndexOf(_sortingMatrix, p)).ThenBy(p => p)) {
                    // A leaf starts checked when its name is in the saved list. Each new leaf
                    // makes its group recompute, so a group with mixed leaves ends up null.
                    var child = new TreeNodeViewModel(parent, name, checkedProperties.Contains(name));
                    // Only leaves are subscribed, and a leaf has no children forwarding to it, so
                    // the handler hears only that leaf's own changes.
                    child.PropertyChanged += Child_PropertyChanged;
                }
            }
        }

        private void Child_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // The handler ignores which property changed, so an IsMarked change also reports the
            // leaf's current visibility, and a null state is reported as false.
            var model = sender as TreeNodeViewModel;
            if (model != null)
#pragma warning disable CC0031 // Check for null with nameof
                OnColumnVisibilityChanged?.Invoke(model.Name, model.IsChecked ?? false);
#pragma warning restore CC0031 // Check for null with nameof
        }

        private static string[] GetSortingMatrix(Type type) {
            // Public static literal fields of the type and its bases; each value must be a string,
            // or the cast throws.
            return type
                .GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy)
                .Where(fi => fi.IsLiteral && !fi.IsInitOnly)
                .Select(fi => (string)fi.GetValue(null))
                .ToArray();
        }

        #endregion Privat methods
    }
}
