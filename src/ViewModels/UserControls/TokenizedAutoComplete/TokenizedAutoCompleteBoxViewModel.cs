/*
 * Keeps the ordered list of tag strings behind a tokenized autocomplete box. Every add goes
 * through NormalizeToken, which trims the text, pads it with '_' to at least 2 characters, cuts it
 * to 32, and replaces forbidden characters with '_'. Blank results and tags already in the list
 * are ignored. Each add or removal that actually changes the list raises TokensChanged once, in
 * addition to the collection's own change events.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ReadyShipper.Utils.PropertyNotifiers;


namespace ReadyShipper.ViewModels.UserControls.TokenizedAutoComplete {
    /// <summary>
    /// Вью-модель для контрола TokenizedAutoCompleteBox
    /// </summary>
    public class TokenizedAutoCompleteBoxViewModel: PropertyNotifier {
        #region public constants
        public const byte MIN_TAG_LENGTH = 2;
        public const byte MAX_TAG_LENGTH = 32;
        public const char MASK = '_';
        #endregion// public constants

        #region public fields

        /// <summary>
        /// Characters that NormalizeToken replaces with MASK.
        /// </summary>
        public readonly char[] FORBIDDEN_CHARS = new char[] { '/', '\\', '?', '#', ',' };
        
        /// <summary>
        /// Событие, извещающее об изменении тэгов
        /// </summary>
        public event Action TokensChanged;

        #endregion// public fields

        #region private fields

        private ObservableCollection<string> _tokens = new ObservableCollection<string>();

        #endregion // private fields

        #region public properties

        /// <summary>
        /// Содержит список тэгов
        /// </summary>
        public ObservableCollection<string> Tokens {
            get => _tokens;
            set {
                if (Equals(_tokens, value)) {
                    return;
                }

                _tokens = value;
                OnPropertyChanged(nameof(Tokens));
            }
        }

        #endregion

        #region Конструктор

        /// <summary>
        /// Конструктор
        /// </summary>
        public TokenizedAutoCompleteBoxViewModel() {
        }

        #endregion

        #region public methods

        /// <summary>
        /// Удалить тэг
        /// </summary>
        /// <param name="token">Тэг</param>
        public void DeleteToken(string token) {
            if (!Tokens.Contains(token))
                return;

            // Remove deletes the first equal entry.
            Tokens.Remove(token);
            if (TokensChanged != null)
                TokensChanged();
        }

        /// <summary>
        /// Добавить тэг
        /// </summary>
        /// <param name="token">Тэг</param>
        public void AddToken(string token) {
            token = NormalizeToken(token);
            // The duplicate check runs on the normalized form, so " ab " and "ab" count as the
            // same tag; the comparison is case-sensitive.
            if (Tokens.Contains(token) || string.IsNullOrWhiteSpace(token))
                return;
            Tokens.Add(token);
            if (TokensChanged != null)
                TokensChanged();
        }

        /// <summary>
        /// Удалить последний тэг
        /// </summary>
        public void RemoveLastToken() {
            if (!Tokens.Any())
                return;
            // Remove deletes the first entry equal to the last value.
            Tokens.Remove(Tokens.Last());
            if (TokensChanged != null)
                TokensChanged();
        }

        /// <summary>
        /// Удалить тэг предшествующий тэгу, переданному  параметре
        /// </summary>
        /// <param name="token">Тэг</param>
        public void RemovePreviousToken(string token) {
            if (!Tokens.Contains(token))
                return;
            // Takes the tags that come before the first occurrence of token and keeps the last of
            // them. When token is first, nothing precedes it, so the result is null and nothing is
            // removed. Example: in [a, b, c], passing c removes b.
            var previousToken = Tokens.TakeWhile(p => p != token).LastOrDefault();
            if (previousToken == null)
                return;

            Tokens.Remove(previousToken);
            if (TokensChanged != null)
                TokensChanged();
        }

        /// <summary>
        /// Нормализовать тэг
        /// </summary>
        /// <param name="token">Тэг</param>
        public string NormalizeToken(string token) {
            // Null stays null, and blank input comes back as an empty string, so AddToken rejects
            // both.
            token = token?.Trim();
            if (string.IsNullOrWhiteSpace(token))
                return token; // empty string - empty token

            // append tag mask to publish-tag to make it minimal length of 2
            while (token.Length < MIN_TAG_LENGTH)
                token += MASK;

            // here token length >= 2
            if (token.Length > MAX_TAG_LENGTH)
                token = string.Join(string.Empty, token.Take(MAX_TAG_LENGTH));

            // Padding and truncation come first; replacing characters does not change the length.
            // Examples: "a" becomes "a_", "x/y" becomes "x_y", and a 40-character tag keeps its
            // first 32 characters.
            foreach (char ch in FORBIDDEN_CHARS)
                token = token?.Replace(ch, MASK);
            return token;
        }

        #endregion
    }

}
