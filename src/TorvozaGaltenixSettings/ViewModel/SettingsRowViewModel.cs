/*
 * Wraps one SettingsRow for display, exposing its values as text and as booleans plus a background
 * brush colored by the row's state. Refresh raises change notifications for all three because they
 * are computed from the row on each read.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using Torvoza.Galtenix.Settings.Model;
using System.Linq;


namespace Torvoza.Galtenix.Settings.ViewModel
{
    public class SettingsRowViewModel : INotifyPropertyChanged
    {
        private IDictionary<SettingsRowState, System.Windows.Media.Color> colorMap = new Dictionary<SettingsRowState, System.Windows.Media.Color>
        {
            { SettingsRowState.Default, System.Windows.Media.Colors.Black },
            { SettingsRowState.Edited, System.Windows.Media.Colors.DarkGoldenrod },
            { SettingsRowState.New, System.Windows.Media.Colors.Green },
            { SettingsRowState.Deleted, System.Windows.Media.Colors.DarkRed }
        };

        public SettingsRowViewModel(SettingsRow row)
        {
            this.Row = row;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public SettingsRow Row { get; private set; }

        public IEnumerable<string> Values
        {
            get { return this.Row.Values; }
        }

        public IEnumerable<bool> ValuesToBool
        {
            // Case-insensitive match on "true": "True" gives true, while "1", "yes" or null give
            // false.
            get { return this.Row.Values.Select(x => x != null && x.ToLower() == "true").ToArray(); }
        }

        public object StateBackground
        {
            // A new brush is built on every read from the color mapped to the current state.
            get { return new SolidColorBrush(colorMap[Row.State]); }
        }

        public void Refresh()
        {
            OnPropertyChanged("Values");
            OnPropertyChanged("ValuesToBool");
            OnPropertyChanged("StateBackground");
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
