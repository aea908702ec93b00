/*
 * Holds a filtered item list and a nullable selected index for a pager. Commands step forward or
 * back, or jump to an object or an index, and two flags tell the view whether a previous or next
 * item exists. InitializeAsync fills the list and sets the starting selection. Before it runs, the
 * Next, Previous and SelectIndex commands change nothing because AvailableItems is null. Changing
 * the list or the index also raises SelectedItem, because that value is derived from both.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.ViewModels
{
    using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;

    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Prism.Commands;

    using Xamarin.Forms;

    public class NavigationManager<T> : NotifyPropertyChanged
    {
        private int? _selectedIndex;

        private IList<T> availableItems;
        private bool hasNextItem;
        private bool hasPreviousItem;
        private DelegateCommand nextCommand;
        private DelegateCommand previousCommand;
        private Command<int> selectIndexCommand;
        private Command<T> selectObjectCommand;

        public NavigationManager()
        {
            this.NextCommand = new DelegateCommand(() =>
            {
                // Lifted nullable comparison: it is false when either SelectedIndex or
                // AvailableItems is null. With 3 items at index 1, 2 < 3 moves to index 2; at
                // index 2, 3 < 3 fails and the selection stays.
                if ((this.SelectedIndex + 1) < this.AvailableItems?.Count)
                {
                    this.SelectedIndex = this.SelectedIndex + 1;
                    this.SetPagerVisibility();
                }
            });

            this.PreviousCommand = new DelegateCommand(() =>
            {
                // At index 0, -1 >= 0 fails, so the first item stays selected.
                if ((this.SelectedIndex - 1) >= 0)
                {
                    this.SelectedIndex = this.SelectedIndex - 1;
                    this.SetPagerVisibility();
                }
            });

            this.SelectObjectCommand = new Command<T>((T select) =>
            {
                // IndexOf uses the list's equality and yields -1 for an absent item, which leaves
                // the selection unchanged.
                int? index = this.AvailableItems?.IndexOf(select);

                if (index != -1)
                {
                    this.SelectedIndex = index;
                    this.SetPagerVisibility();
                }
            });

            this.SelectIndexCommand = new Command<int>(idx =>
            {
                // Unlike the other commands, this path does not call SetPagerVisibility, so
                // HasNextItem and HasPreviousItem keep their previous values.
                if (idx >= 0 && idx < this.AvailableItems?.Count)
                {
                    this.SelectedIndex = idx;
                }
            });
        }

        public IList<T> AvailableItems
        {
            get => this.availableItems;
            private set
            {
                if (Equals(this.AvailableItems, value))
                {
                    return;
                }

                this.availableItems = value;
                // SelectedItem is raised before the list itself, since the same index may now
                // point to a different item.
                this.OnPropertyChanged(nameof(this.SelectedItem));
                this.OnPropertyChanged();
            }
        }

        public bool HasNextItem
        {
            get => this.hasNextItem;
            set
            {
                if (this.hasNextItem == value)
                {
                    return;
                }

                this.hasNextItem = value;
                this.OnPropertyChanged();
            }
        }

        public bool HasPreviousItem
        {
            get => this.hasPreviousItem;
            set
            {
                if (this.hasPreviousItem == value)
                {
                    return;
                }

                this.hasPreviousItem = value;
                this.OnPropertyChanged();
            }
        }

        public DelegateCommand NextCommand
        {
            get => this.nextCommand;
            set
            {
                if (Equals(this.nextCommand, value))
                {
                    return;
                }

                this.nextCommand = value;
                this.OnPropertyChanged();
            }
        }

        public DelegateCommand PreviousCommand
        {
            get => this.previousCommand;
            set
            {
                if (Equals(this.previousCommand, value))
                {
                    return;
                }

                this.previousCommand = value;
                this.OnPropertyChanged();
            }
        }

        public int? SelectedIndex
        {
            get => this._selectedIndex;
            private set
            {
                if (Equals(this.SelectedIndex, value))
                {
                    return;
                }

                this._selectedIndex = value;
                this.OnPropertyChanged(nameof(this.SelectedItem));
                this.OnPropertyChanged();
            }
        }

        public T SelectedItem
        {
            get
            {
                // Returns default when nothing is selected or the index is past the end, for
                // example index 3 with 2 items.
                if (!this.SelectedIndex.HasValue || this.SelectedIndex.Value >= this.AvailableItems.Count)
                {
                    return default;
                }
                else
                {
                    return this.AvailableItems[this.SelectedIndex.Value];
                }
            }
        }

        public Command<int> SelectIndexCommand
        {
            get => this.selectIndexCommand;
            set
            {
                if (Equals(this.SelectIndexCommand, value))
                {
                    return;
                }

                this.selectIndexCommand = value;
                this.OnPropertyChanged();
            }
        }

        public Command<T> SelectObjectCommand
        {
            get => this.selectObjectCommand;
            set
            {
                if (Equals(this.SelectObjectCommand, value))
                {
                    return;
                }

                this.selectObjectCommand = value;
                this.OnPropertyChanged();
            }
        }

        public async Task InitializeAsync(IEnumerable<T> availableItems, T selectedItem)
        {
            // Null entries are dropped before storing, so all indexes refer to the filtered list.
            var availableItemsList = await availableItems.Where(x => x is not null).ToListInBackgroundAsync();
            this.AvailableItems = availableItemsList;
            // The ?? 0 fallback applies only when the list is null. An item that is not in the
            // list gives -1, and an empty list fails Any(); both lead to the else branch, which
            // clears the selection.
            var selectedIndex = this.AvailableItems?.IndexOf(selectedItem) ?? 0;

            if (this.AvailableItems?.Any() == true && selectedIndex >= 0 && selectedIndex < this.AvailableItems.Count)
            {
                this.SelectedIndex = selectedIndex;
                this.SetPagerVisibility();
            }
            else
            {
                this.SelectedIndex = null;
            }
        }

        private void SetPagerVisibility()
        {
            // With 3 items: at index 0, HasPrevious is false and HasNext is true (0 < 2); at index
            // 2, HasPrevious is true and HasNext is false.
            this.HasPreviousItem = this.SelectedIndex != 0;
            this.HasNextItem = this.SelectedIndex < this.AvailableItems.Count - 1;
        }
    }
}
