/*
 * Wraps an AggregateType value with a display name that the constructor picks once from language
 * resources, so a list can show None, Count or Sum.
 */
using Frontend.WPF.ViewModel;

using Reports.Contracts;

namespace Desktop.Reports.Editors
{
    public class AggregateTypeViewModel : ViewModelBase
    {
        public AggregateTypeViewModel(AggregateType type)
        {
            Type = type;

            switch (Type)
            {
                case AggregateType.None:
                    Name = Languages.Language.GetLang("LANG_NON"); // Heading Aggregate: None
                    break;
                case AggregateType.Count:
                    Name = Languages.Language.GetLang("LANG_COUNT"); // Heading Aggregate: Count
                    break;
                case AggregateType.Sum:
                    Name = Languages.Language.GetLang("LANG_SUM"); // Heading Aggregate: Sum
                    break;
                // Any other enum value, including a number cast to the enum, still gets a name:
                // the unknown text followed by the raw value in parentheses.
                default:
                    Name = $"{Languages.Language.GetLang("LANG_UNKNOWN")} ({Type})"; // Heading Aggregate: Unknown ({type})
                    break;
            }
        }

        public AggregateType Type { get; }

        public string Name { get; }
    }
}
