/*
 * Tri-state checkbox tree node used to pick and filter named items. Checking a node pushes the
 * value down to every descendant, then each ancestor recomputes: a node with children is true or
 * false only when all its children agree, and null otherwise. Each node forwards its own property
 * change notifications to its parent, so subscribers on an ancestor also hear about changes below
 * it. Depth-first helpers find nodes by name prefix, by exact leaf name, or by checked state, and
 * UnMarkAll clears the filter marks on a whole subtree.
 */
using ReadyShipper.Utils.PropertyNotifiers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ReadyShipper.ViewModels
{
    public class TreeNodeViewModel : PropertyNotifier
    {
        #region private fileds
        private string _name = string.Empty;
        private TreeNodeViewModel _parent;
        private bool? _isChecked;
        private bool _isMarked;
        private ObservableCollection<TreeNodeViewModel> _childs = new ObservableCollection<TreeNodeViewModel>();
        #endregion
        #region public properties
        /// <summary>
        /// Название
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// Название в нижнем регистре
        /// </summary>
        public string LoweredName => _name.ToLower();

        /// <summary>
        /// Признак отмечен ли объект или нет
        /// </summary>
        public bool? IsChecked
        {
            get => _isChecked;

            set
            {
                // Two nulls compare equal here, so setting an indeterminate node to null does
                // nothing.
                if (_isChecked == value)
                {
                    return;
                }

                // The subtree and the ancestors are updated before the change is announced, so
                // listeners read consistent states.
                SetIsChecked(value);
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        /// <summary>
        /// Помечен ли объект (для ввода фильтра)
        /// </summary>
        public bool IsMarked
        {
            get => _isMarked;

            set
            {
                if (_isMarked == value)
                {
                    return;
                }

                _isMarked = value;
                OnPropertyChanged(nameof(IsMarked));
            }
        }

        /// <summary>
        /// Дочерние элементы
        /// </summary>
        public ObservableCollection<TreeNodeViewModel> Childs
        {
            get => _childs;

            private set
            {
                if (Equals(_childs, value))
                {
                    return;
                }

                _childs = value;
                OnPropertyChanged(nameof(Childs));
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Конструктор для дизайна
        /// </summary>
        public TreeNodeViewModel()
        {
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return;
            }

            FillViewModelWithTestData();
            return;
        }

        /// <summary>
        /// Конструктор узла
        /// </summary>
        public TreeNodeViewModel(
            TreeNodeViewModel parent,
            string name,
            bool? isChecked)
        {
            _parent = parent;
            _name = name;
            _isChecked = isChecked;
            
            // Adds itself to the parent's children unless it is already there, then the parent
            // recomputes so the new state is included.
            if (parent != null && !parent.Childs.Contains(this))
            {
                parent.Childs.Add(this);
            }

            // Example: adding a true child to a parent whose other children are all false turns
            // the parent, and possibly its ancestors, to null.
            parent?.UpdateIsChecked();
        }
        #endregion

        #region overrided methods
        /// <summary>
        /// Оповещение об изменении свойства с указанием имени
        /// вызвавшего его объекта свойства
        /// </summary>
        public override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            base.OnPropertyChanged(propertyName);
            // Passes the same property name up the chain, so a leaf's change also reaches the
            // PropertyChanged subscribers of every ancestor.
            _parent?.OnPropertyChanged(propertyName);
        }
        #endregion

        #region public methods
        /// <summary>
        /// Получить список вершин с частичным соответствием имен вершин 
        /// </summary>
        /// <param name="partialName">Частичное имя вершины</param>
        public IEnumerable<TreeNodeViewModel> GetTreeNodesByPartialName(string partialName)
        {
            // Case-insensitive prefix match. A null or empty prefix matches every node, including
            // an unnamed root.
            if (LoweredName.StartsWith((partialName ?? string.Empty).ToLower()))
            {
                yield return this;
            }

            // Pre-order: this node is yielded before its descendants, and children in collection
            // order.
            foreach (var child in
                Childs.SelectMany(child => child.GetTreeNodesByPartialName(partialName)))
            {
                yield return child;
            }
        }

        /// <summary>
        /// Получить вершину дерева по имени
        /// </summary>
        /// <param name="name">Имя вершины</param>
        public TreeNodeViewModel GetTreeNodeByName(string name)
        {
            // Only leaves can match by name, so a group node that shares a leaf's name is never
            // returned.
            if (Childs.Count == 0)
            {
                return LoweredName == (name ?? string.Empty).ToLower()
                    ? this
                    : null;
            }

            // Children are tried in order and, because LINQ is lazy, the search stops at the first
            // matching leaf; the result is null when none matches.
            return Childs
                .Select(child => child.GetTreeNodeByName(name))
                .Where(node => node != null && node.Childs.Count == 0)
                .FirstOrDefault();
        }

        /// <summary>
        /// Помечает все ноды как unmarked
        /// </summary>
        public void UnMarkAll()
        {
            IsMarked = false;
            foreach (var child in Childs)
            {
                child.UnMarkAll();
            }
        }

        /// <summary>
        /// Получить список всех нод, у которых <see cref="IsChecked"/> равно true 
        /// </summary>
        public IEnumerable<TreeNodeViewModel> GetAllCheckedTreeNodes()
        {
            // A null state counts as unchecked. Group nodes whose state is true are yielded too,
            // not only leaves.
            if (IsChecked ?? false)
                yield return this;

            foreach (var item in Childs.SelectMany(child => child.GetAllCheckedTreeNodes()))
            {
                yield return item;
            }
        }
        #endregion


        #region private methods

        /// <summary>
        /// Получить признак отмечена ли нода или нет
        /// </summary>
        private bool? GetIsChecked()
        {
            // A leaf has no children to derive from, so it keeps its stored value.
            if (Childs.Count == 0)
            {
                return _isChecked;
            }

            // Collects the distinct child states, at most three: true, false and null.
            var indeterminatedChilds =
                from child in Childs
                select child.IsChecked
                into isChecked
                group isChecked by isChecked
                into grouped
                select grouped.Key;

            // A single distinct value means all children agree, and that value is taken; two or
            // more give null. Example: {true, true} gives true, {true, false} gives null. The
            // result is also stored in the field.
            return _isChecked =
                indeterminatedChilds.Count() == 1 ?
                    indeterminatedChilds.Single() : default(bool?);
        }

        /// <summary>
        /// Установить признак <see cref="_isChecked"/> для всех 
        /// нод всех нод дерева
        /// </summary>
        /// <param name="value">Признак выбора</param>
        private void SetIsChecked(bool? value)
        {
            // Each child's setter makes this node recompute from its partly updated children, so
            // _isChecked can flip during the loop. Once every child holds value, the result equals
            // value again.
            _isChecked = value;
            foreach (var child in Childs)
            {
                child.IsChecked = value;
            }

            // Ancestors then recompute level by level from their now current children.
            _parent?.UpdateIsChecked();
        }

        /// <summary>
        /// Обновить признак <see cref="_isChecked"/> для всех ноды дерева
        /// </summary>
        private void UpdateIsChecked()
        {
            // Goes up to the root, because each level depends on the level below being current.
            _isChecked = GetIsChecked();
            _parent?.UpdateIsChecked();
        }

        /// <summary>
        /// Заполнить View-Model тестовыми данными
        /// </summary>
        private void FillViewModelWithTestData()
        {
            // Designer sample: Subject #1 has all leaves false, Subject #2 has all true plus a
            // nested leaf, and Subject #3 mixes false and true, so it and the root show as
            // indeterminate.
            new TreeNodeViewModel(this, "Subject #1", false);
            new TreeNodeViewModel(Childs[0], "Item #1", false);
            new TreeNodeViewModel(Childs[0], "Item #2", false);
            new TreeNodeViewModel(this, "Subject #2", true);
            new TreeNodeViewModel(Childs[1], "Item #3", true);
            new TreeNodeViewModel(Childs[1], "Item #4", true);
            new TreeNodeViewModel(Childs[1], "Item #5", true);
            new TreeNodeViewModel(Childs[1].Childs[1], "SubItem #01", true);
            new TreeNodeViewModel(this, "Subject #3", default(bool?));
            new TreeNodeViewModel(Childs[2], "Item #6", false);
            new TreeNodeViewModel(Childs[2], "Item #7", true);
        }
        #endregion
    }
}
