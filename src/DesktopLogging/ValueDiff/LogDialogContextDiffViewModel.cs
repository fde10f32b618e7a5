/*
 * Shortens a full diff into a context preview that keeps every changed segment and only the edges
 * of the unchanged text around it. It takes the list produced by LogDialogDiffViewModel.GetDiffs
 * and classifies each EQUAL segment by whether its neighbours are changes. Unchanged text with no
 * changed neighbour is dropped. If nothing survives, a single localized "no difference"
 * placeholder is shown. The base constructor calls this override, which works because the only
 * members it reads are constants.
 */
using System.Collections.Generic;
using System.Linq;
using Languages;

namespace Torvoza.Galtenix.ViewModel.LogDialog
{
    using Diff = AbrarJahin.DiffMatchPatch.Diff;
    using DiffMatchPatch = AbrarJahin.DiffMatchPatch.diff_match_patch;
    using Operation = AbrarJahin.DiffMatchPatch.Operation;
    public class LogDialogContextDiffViewModel : LogDialogDiffViewModel
    {
        /// <summary>
        /// Number of characters kept on each side of a change; longer unchanged text is cut and
        /// marked with the ellipsis.
        /// </summary>
        private const int MaxPreviewLength = 20;
        private const string Ellipsis = "...";

        public LogDialogContextDiffViewModel(string oldValue, string newValue) : base(oldValue, newValue)
        {
        }

        protected override IEnumerable<Diff> GetDiffs()
        {
            var result = base.GetDiffs();

            var diffs = new List<Diff>();
            for(var i = 0; i < result.Count(); ++i)
            {
                System.Func<Diff, bool> queryDiff = x => x.operation == Operation.DELETE || x.operation == Operation.INSERT;

                var current = result.ElementAt(i);
                // At either end of the list, the missing neighbour is treated as an empty EQUAL
                // segment, so it never counts as a change.
                var previous = i - 1 >= 0 ? result.ElementAt(i - 1) : new Diff(Operation.EQUAL, string.Empty);
                var next = i + 1 < result.Count() ? result.ElementAt(i + 1) : new Diff(Operation.EQUAL, string.Empty);

                if (queryDiff(current))
                {
                    //Change
                    diffs.Add(current);
                }
                else if (queryDiff(previous) && queryDiff(next))
                {
                    //Unchanged text between two changes
                    if (current.text.Length > MaxPreviewLength)
                    {
                        // A long gap between two changes keeps its first and last 20 characters on
                        // separate lines. For example, 50 unchanged characters become chars 1–20 +
                        // "...", a newline, then "..." + chars 31–50.
                        diffs.Add(new Diff(Operation.EQUAL, EllipsizeEnd(current.text)));
                        diffs.Add(new Diff(Operation.EQUAL, "\n"));
                        diffs.Add(new Diff(Operation.EQUAL, EllipsizeBeginning(current.text)));
                    }
                    else
                    {
                        diffs.Add(current);
                    }
                }
                else if (queryDiff(previous))
                {
                    //Unchanged text after a change
                    diffs.Add(new Diff(Operation.EQUAL, EllipsizeEnd(current.text)));
                }
                else if (queryDiff(next))
                {
                    //Unchanged text before a change
                    diffs.Add(new Diff(Operation.EQUAL, EllipsizeBeginning(current.text)));
                }
            }

            // This is reached when the list has no changes at all. For example, identical values
            // of five or more characters give one EQUAL diff with no changed neighbours, and it is
            // dropped.
            if (!diffs.Any())
                diffs.Add(new Diff(Operation.EQUAL, "(" + Language.GetLang("LANG_NO_DIFF") + ")"));

            return diffs;
        }

        private string EllipsizeBeginning(string text)
        {
            if (text.Length < MaxPreviewLength)
                return text;

            // Text of 20 characters or more keeps only its last 20 characters, prefixed by the
            // ellipsis. This keeps the part nearest the following change.
            return Ellipsis + text.Substring(text.Length - MaxPreviewLength, MaxPreviewLength);
        }

        private string EllipsizeEnd(string text)
        {
            if (text.Length < MaxPreviewLength)
                return text;

            // Keeps the first 20 characters, which sit nearest the preceding change.
            return text.Substring(0, MaxPreviewLength) + Ellipsis;
        }
    }
}
