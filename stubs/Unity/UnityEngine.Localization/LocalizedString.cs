// Stand-in for the Localization package's UnityEngine.Localization.LocalizedString: it holds the
// text of the current locale; a new StringChanged subscriber is called with it at once, as in the
// package.
namespace UnityEngine.Localization
{
    public class LocalizedString
    {
        private readonly string localizedText;
        private ChangeHandler handlers;

        public LocalizedString(string localizedText)
        {
            this.localizedText = localizedText;
        }

        public delegate void ChangeHandler(string value);

        public event ChangeHandler StringChanged
        {
            add
            {
                handlers += value;
                value(localizedText);
            }
            remove => handlers -= value;
        }

        public string GetLocalizedString() => localizedText;
    }
}
