/*
 * Computes a character diff between two strings and renders it as styled WPF runs in a
 * LogDialogDiffRow. Removed text is red and struck through, inserted text sits on light green, and
 * unchanged text is plain. The constructor builds the view, stores both values, then reads Runs.
 * Runs calls the virtual GetDiffs and maps each diff through a run factory. Because GetDiffs runs
 * inside this constructor, an override executes before any derived constructor body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Torvoza.Galtenix.View.LogDialog;

namespace Torvoza.Galtenix.ViewModel.LogDialog
{
    using Diff = AbrarJahin.DiffMatchPatch.Diff;
    using DiffMatchPatch = AbrarJahin.DiffMatchPatch.diff_match_patch;
    using Operation = AbrarJahin.DiffMatchPatch.Operation;
    public class LogDialogDiffViewModel : ILogRow
    {
        /// <summary>
        /// If either value is shorter than 5 characters, the whole old value is shown as deleted
        /// and the whole new value as inserted. For example, "abc" → "abd" shows "abc" struck
        /// through and "abd" in green.
        /// </summary>
        private const int TooShortThreshold = 5;
        private readonly string oldValue;
        private readonly string newValue;

        /// <summary>
        /// The map holds factories rather than Run instances so each diff segment gets its own Run
        /// object. A WPF element can belong to only one parent collection.
        /// </summary>
        private readonly IDictionary<Operation, Func<Run>> transformationMap = new Dictionary<Operation, Func<Run>>
        {
            { Operation.DELETE, () => new Run
                {
                    Foreground = new SolidColorBrush(Colors.Red),
                    TextDecorations = new TextDecorationCollection
                    {
                        new TextDecoration()
                        {
                            Location = TextDecorationLocation.Strikethrough,
                            Pen = new Pen(new SolidColorBrush(Colors.Red), 1),
                        }
                    }
                }
            },
            { Operation.EQUAL, () => new Run() },
            { Operation.INSERT, () => new Run
                {
                    Background = new SolidColorBrush(Colors.LightGreen),
                }
            }
        };

        private readonly LogDialogDiffRow view;

        public LogDialogDiffViewModel(string oldValue, string newValue)
        {
            view = new LogDialogDiffRow();
            this.oldValue = oldValue;
            this.newValue = newValue;
            // Must come after the field assignments, since GetDiffs reads oldValue and newValue.
            // The runs are built once, here.
            view.SetRuns(Runs);
            view.DataContext = this;
        }
        public UserControl View { get { return view; } }

        private IEnumerable<Run> Runs { get { return GetDiffs().Select(ToRun); } }
        protected virtual IEnumerable<Diff> GetDiffs()
        {
            if (oldValue.Length < TooShortThreshold || newValue.Length < TooShortThreshold)
            {
                return new List<Diff>
                {
                    new Diff(Operation.DELETE, oldValue),
                    new Diff(Operation.INSERT, newValue),
                };
            }

            var dmp = new DiffMatchPatch();
            var diffs = dmp.diff_main(oldValue, newValue);
            // Semantic cleanup merges tiny character-level edits into larger, word-like chunks
            // that are easier to read.
            dmp.diff_cleanupSemantic(diffs);

            return diffs;
        }

        private Run ToRun(Diff diff)
        {
            // Every operation value has an entry, so the lookup cannot miss. The factory output
            // then receives the segment's text.
            var run = transformationMap[diff.operation]();
            run.Text = diff.text;
            return run;
        }
    }
}
