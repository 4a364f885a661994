// Stand-in for the maker's ElveRo.PG5.LanguageManagement.LanguageManager (saialib52.dll): the texts
// of one program, read from a plain language file in INI form. Section [Messages] holds the
// message ids ("@Success = Done."), every other section the texts of one window.
namespace ElveRo.PG5.LanguageManagement
{
    public class LanguageManager
    {
        private const string MessageSection = "Messages";
        private readonly IniFile texts = new IniFile();

        /// <summary>
        /// Reads the language file; a missing file leaves every text unknown.
        /// </summary>
        public LanguageManager(string languageFile)
        {
            texts.Read(languageFile);
        }

        /// <summary>
        /// The text of a message id; an unknown id is returned as it is.
        /// </summary>
        public string GetMessage(string id)
        {
            return texts.GetEntryValue(MessageSection, id, null) ?? id;
        }

        /// <summary>
        /// The text of a key in a section, null if unknown.
        /// </summary>
        public string GetString(string section, string key)
        {
            return texts.GetEntryValue(section, key, null);
        }
    }
}
