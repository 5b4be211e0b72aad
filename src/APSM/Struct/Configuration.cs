/*
 * Holds UI state for binding: a connection flag and three panel Visibility values, each of which
 * raises PropertyChanged with its own name when set, so bound views refresh. The constructor fixes
 * the starting state: not connected, searching and updating panels shown, firmware-version panel
 * collapsed.
 */
using System.ComponentModel;
using System.Windows;

namespace Norremex.APSM.Struct
{
    /// <summary>
    /// UI介面相關
    /// </summary>
    class Configuration : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until a view subscribes, which is why every setter checks for null before
        /// raising it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private bool onConnected;
        public bool OnConnected
        {
            get { return onConnected; }
            set
            {
                // The field is stored and the change is announced on every assignment, even when
                // the new value equals the old one.
                onConnected = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("OnConnected"));
            }
        }

        private Visibility searchingPanelVisibility;
        public Visibility SearchingPanelVisibility
        {
            get { return searchingPanelVisibility; }
            set
            {
                searchingPanelVisibility = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("SearchingPanelVisibility"));
            }
        }

        private Visibility fwVersionPanelVisibility;
        public Visibility FwVersionPanelVisibility
        {
            get { return fwVersionPanelVisibility; }
            set
            {
                fwVersionPanelVisibility = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("FwVersionPanelVisibility"));
            }
        }

        private Visibility updatingPanelVisibility;
        public Visibility UpdatingPanelVisibility
        {
            get { return updatingPanelVisibility; }
            set
            {
                updatingPanelVisibility = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("UpdatingPanelVisibility"));
            }
        }

        public Configuration()
        {
            // Assigning through the properties runs the setters, but no handler can be attached
            // yet during construction, so these lines only set the fields.
            this.OnConnected = false;
            this.SearchingPanelVisibility = Visibility.Visible;
            this.FwVersionPanelVisibility = Visibility.Collapsed;
            this.UpdatingPanelVisibility = Visibility.Visible;
        }

    }
}
