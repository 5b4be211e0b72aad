/*
 * Holds the progress of an update step (the item being updated, a state, a status text and a
 * percentage) and raises PropertyChanged from each setter so that bound views refresh. Every
 * setter raises the event even when the new value equals the old one. The constructor writes the
 * fields directly, while Clear goes through the properties so that listeners see each reset.
 */
using System;
using System.ComponentModel;
namespace Norremex.APSM.Struct
{
    public class UpdateInfo : INotifyPropertyChanged
    {
        private String onUpdating;
        private UpdateState updateState;
        private String stateText;
        private int statePercent;
        public event PropertyChangedEventHandler PropertyChanged;

        public String OnUpdating
        {
            get { return onUpdating; }
            set
            {
                onUpdating = value;
                // The null check skips raising the event when nothing has subscribed. The string
                // passed in the event args must match the property name, or bindings to that
                // property will not refresh.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("OnUpdating"));
            }
        }

        public UpdateState UpdateState
        {
            get { return updateState; }
            set
            {
                updateState = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("UpdateState"));
            }
        }
        public String StateText
        {
            get { return stateText; }
            set
            {
                stateText = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("StateText"));
            }
        }
        public int StatePercent
        {
            get { return statePercent; }
            set
            {
                statePercent = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("StatePercent"));
            }
        }

        public UpdateInfo()
        {
            updateState = UpdateState.Init;
            stateText = "";
            statePercent = 0;
        }

        /// <summary>
        /// Resets state, text and percent in that order, raising one PropertyChanged for each, but
        /// leaves OnUpdating untouched.
        /// </summary>
        public void Clear()
        {
            UpdateState = UpdateState.Init;
            StateText = "";
            StatePercent = 0;
        }

    }
}
