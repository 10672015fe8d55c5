namespace ZenvaLix.Infrastructure.Globalization
{
    /// <summary>
    /// A language model class
    /// </summary>
    public class Language
    {
        /// <summary>
        /// Gets or setst the language name
        /// </summary>
        public string LanguageName { get; set; }

        /// <summary>
        /// Gets or sets the culture code
        /// </summary>
        public string CultureCode { get; set; }

        /// <summary>
        /// Initializes a new instance of the Language class, given a name string and a culture code string
        /// </summary>
        /// <param name="name">The language name</param>
        /// <param name="cultureCode">The culture code for the language</param>
        public Language(string name, string cultureCode)
        {
            // Both values are stored as given, with no validation.
            this.LanguageName = name;
            this.CultureCode = cultureCode;
        }
        
        public Language()
        {
            
        }
    }
}
