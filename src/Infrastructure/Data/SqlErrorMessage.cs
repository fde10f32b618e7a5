using System;

namespace Infrastructure.Data
{
    /// <summary>
    /// Holds up to three user texts. Each getter translates on every read, so the current language
    /// is applied when a text is read, not when the message is constructed.
    /// </summary>
    public sealed class SqlErrorMessage
    {
        private readonly string mainDescription;
        private readonly string smallText;
        private readonly string detailedDescription;

        /// <summary>
        /// Only message is required. The other two may be null, and they then read back as empty
        /// strings.
        /// </summary>
        public SqlErrorMessage( string message, string smallText = null, string description = null )
        {
            mainDescription = message;
            this.smallText = smallText;
            detailedDescription = description;
        }

        /// <summary>
        /// Gets the description text, which will be shown in a grey-box
        /// under the <see cref="SmallText"/>.
        /// </summary>
        public string MainDescription { get { return TranslateIfApplicable( mainDescription ); } }

        /// <summary>
        /// Gets the small-text, which will be shown in a small-box.
        /// 
        /// This property is optional and is empty when not set.
        /// </summary>
        public string SmallText { get { return TranslateIfApplicable( smallText ); } }

        /// <summary>
        /// Gets the detailed description text, which is shown below the
        /// <see cref="MainDescription"/> with a smaller font-size.
        ///
        /// This property is optional and is empty when not set.
        /// </summary>
        public string DetailedDescription { get { return TranslateIfApplicable( detailedDescription ); } }

        /// <summary>
        /// Null or empty input becomes string.Empty, so callers never receive null from the
        /// getters.
        /// </summary>
        private string TranslateIfApplicable( string message )
        {
            if( string.IsNullOrEmpty( message ) )
                return string.Empty;

            // Fast path: text without any LANG_ marker is returned unchanged and never split.
            if( !message.Contains( "LANG_", StringComparison.Ordinal ) )
                return message;

            var returnMessages = new System.Collections.Generic.List<string>();

            // Splits on single spaces only. Repeated spaces give empty words, which Join restores,
            // so the spacing is kept. A key with punctuation attached is looked up including that
            // punctuation.
            foreach( var word in message.Split( ' ' ) )
            {
                var langMessage = word;
                if( word.StartsWith( "LANG_", StringComparison.Ordinal ) )
                {
                    // Only words that start with LANG_ are looked up; all other words pass through
                    // as they are.
                    Languages.Language.TryGetLang( word, out langMessage );
                }

                returnMessages.Add( langMessage );
            }

            // Rejoins with single spaces, matching the Split above.
            return string.Join( " ", returnMessages );
        }
    }
}
