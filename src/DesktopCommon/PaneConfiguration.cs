using System;

namespace Desktop.Common
{
    /// <summary>The pane a saved layout entry stands for.</summary>
    public sealed class PaneConfiguration
    {
        public PaneConfiguration(Type paneViewModelType, object parameter)
        {
            PaneViewModelType = paneViewModelType;
            Parameter = parameter;
        }

        public Type PaneViewModelType { get; }

        /// <summary>What the pane is created with, or null.</summary>
        public object Parameter { get; }
    }
}
