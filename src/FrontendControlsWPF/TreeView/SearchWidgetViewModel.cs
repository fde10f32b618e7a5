/*
 * Drives a search box for a tree view. Edits to SearchTerm go through a throttling command into
 * SearchAsync, which raises Search with the term and this instance. Results come back through
 * UpdateMatchesAsync, which stores them and raises GoNext for the first match. NextCommand cycles
 * through the stored matches, raising GoNext each time. ClearCommand fires a no-match search and
 * resets the text and counter. The visibility and count properties are computed from the matches
 * and term, and are re-announced through Notify after each change.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.ViewModel;

namespace Frontend.Controls.WPF.TreeView;

[SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "The commands are NOT used by another component.")]
public sealed class SearchWidgetViewModel : ViewModelBase<SearchWidgetView>
{
    /// <summary>
    /// Invoked from the SearchTerm setter with the new text; it calls SearchAsync.
    /// </summary>
    private readonly AsyncThrottlingCommand<string> searchTermChanged;

    /// <summary>
    /// Stays false until a search runs, and is reset by a clear, so MatchingCount is empty in both
    /// states.
    /// </summary>
    private bool hasSearchedOnce;
    private List<ITreeItemViewModel> matches = [];
    /// <summary>
    /// The match last sent through GoNext; ViewNextMatchAsync advances from it.
    /// </summary>
    private ITreeItemViewModel? current;
    private string searchTerm = string.Empty;

    public AsyncWeakEvent<ITreeItemViewModel> GoNext { get; set; } = new ();

    public AsyncWeakEvent<string, SearchWidgetViewModel> Search { get; set; } = new ();

    public SearchWidgetViewModel(SearchWidgetView view)
        : base(view)
    {
        NextCommand = new AsyncDelegateCommand(ViewNextMatchAsync);
        ClearCommand = new AsyncDelegateCommand(ClearMatchesAsync);
        searchTermChanged = new AsyncThrottlingCommand<string>(SearchAsync);
    }

    public ICommand NextCommand { get; }

    public ICommand ClearCommand { get; }

    /// <summary>
    /// With three matches this shows the localized matches label plus ": 3"; with none after a
    /// search it shows the no-matches text.
    /// </summary>
    public string MatchingCount => hasSearchedOnce is false
                                       ? string.Empty
                                       : matches.Any()
                                           ? Languages.Language.GetLang("LANG_MATCHES") + ": " + matches.Count
                                           : Languages.Language.GetLang("LANG_NO_MATCHES");

    public string SearchTerm
    {
        get => searchTerm;

        set
        {
            // SetProperty returns false for an unchanged value, so setting the same text again
            // starts no search.
            if (SetProperty(ref searchTerm, value) is false)
            {
                return;
            }

            searchTermChanged.Execute(value);
        }
    }

    public Visibility NextVisibility => matches.Any() is false
                                            ? Visibility.Collapsed
                                            : Visibility.Visible;

    public Visibility ClearVisibility => string.IsNullOrEmpty(searchTerm) is false
                                             ? Visibility.Visible
                                             : Visibility.Collapsed;

    public async Task UpdateMatchesAsync(IEnumerable<ITreeItemViewModel> newMatches)
    {
        // Copied to a list so Count, IndexOf and indexing work on a fixed set.
        matches = newMatches.ToList();

        if (matches.Any())
        {
            current = matches.First();

            await GoNext.FireAsync(matches.First());
        }

        // Runs even for an empty result so Next hides and the count shows no matches.
        Refresh();
    }

    private async Task ClearMatchesAsync(CancellationToken cancellationToken)
    {
        await Search.FireAsync("§", this, cancellationToken); // Paragraph as a hack to get a no-match when searching.

        // Writes the field directly, bypassing the setter, so clearing does not queue another
        // search.
        searchTerm = string.Empty;

        Notify(() => SearchTerm);
        Notify(() => ClearVisibility);

        hasSearchedOnce = false;
        Notify(() => MatchingCount);
    }

    private async Task SearchAsync(string newSearchTerm, CancellationToken cancellationToken)
    {
        hasSearchedOnce = true;
        // Emptied first; it only refills if a Search handler calls UpdateMatchesAsync.
        matches = [];

        await Search.FireAsync(string.IsNullOrWhiteSpace(searchTerm) ? "§" : newSearchTerm, this, cancellationToken); // Paragraph as a hack to get a no-match when the search term is empty.

        Notify(() => MatchingCount);
        Notify(() => ClearVisibility);
    }

    private async Task ViewNextMatchAsync(CancellationToken cancellationToken)
    {
        if (matches.Any() is false)
        {
            return;
        }

        // Wraps around: with three matches, the last goes back to the first. If current is null or
        // absent, IndexOf gives -1, so index 0 is chosen.
        current = current == matches.Last()
                      ? matches.First()
                      : matches[matches.IndexOf(current) + 1];

        await GoNext.FireAsync(current, cancellationToken);
    }

    private void Refresh()
    {
        Notify(() => NextVisibility);
        Notify(() => ClearVisibility);
        Notify(() => MatchingCount);
    }
}
