using System;
using Desktop.Common.MainViews;
using Desktop.Common.Notification;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>A perspective for tests that only need its panes (Views).</summary>
internal abstract class PerspectiveFake : IPerspectiveModule
{
    public abstract IViewsHandler Views { get; }
    public string Title => GetType().Name;
    public bool IsSelected { get; set; }
    public Type ViewConfigurationType => GetType();
}
