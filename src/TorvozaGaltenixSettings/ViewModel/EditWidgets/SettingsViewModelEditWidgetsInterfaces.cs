/*
 * Contracts for settings edit widgets: a validity flag with error messages, and widgets that
 * report changes, dirty state, text data and view, with refresh, rollback and focus.
 */
using Torvoza.Galtenix.Settings.View.EditWidgets;
using System;
using System.Collections.Generic;

namespace Torvoza.Galtenix.Settings.ViewModel.EditWidgets
{
    public interface IValidable
    {
        bool IsValid { get; }
        IEnumerable<string> Errors { get; }
    }

    public interface IWidget : IValidable
    {
        event System.Action Changed;
        bool IsDirty { get; }
        string Data { get; }
        IWidgetView View { get; }
        void Refresh();
        void Rollback();
        void Focus();
    }
}
