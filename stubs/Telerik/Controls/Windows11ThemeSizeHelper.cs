// Stands in for Telerik.Windows.Controls.Windows11ThemeSizeHelper (Telerik UI for WPF): the
// Windows 11 theme's size switch; the stand-in controls draw in WPF's own theme and only keep it.
using System.ComponentModel;

namespace Telerik.Windows.Controls
{
    public class Windows11ThemeSizeHelper : INotifyPropertyChanged
    {
        private bool isInCompactMode;

        private Windows11ThemeSizeHelper()
        {
        }

        public static Windows11ThemeSizeHelper Helper { get; } = new Windows11ThemeSizeHelper();

        public bool IsInCompactMode
        {
            get => isInCompactMode;
            set
            {
                if (isInCompactMode == value) return;
                isInCompactMode = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsInCompactMode)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
