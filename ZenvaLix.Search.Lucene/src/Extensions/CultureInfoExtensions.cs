using Lucene.Net.Analysis.Ar;
using Lucene.Net.Analysis.Bg;
using Lucene.Net.Analysis.Br;
using Lucene.Net.Analysis.Ca;
using Lucene.Net.Analysis.Cz;
using Lucene.Net.Analysis.Da;
using Lucene.Net.Analysis.De;
using Lucene.Net.Analysis.El;
using Lucene.Net.Analysis.En;
using Lucene.Net.Analysis.Es;
using Lucene.Net.Analysis.Eu;
using Lucene.Net.Analysis.Fa;
using Lucene.Net.Analysis.Fi;
using Lucene.Net.Analysis.Fr;
using Lucene.Net.Analysis.Ga;
using Lucene.Net.Analysis.Gl;
using Lucene.Net.Analysis.Hi;
using Lucene.Net.Analysis.Hu;
using Lucene.Net.Analysis.Hy;
using Lucene.Net.Analysis.Id;
using Lucene.Net.Analysis.It;
using Lucene.Net.Analysis.Lv;
using Lucene.Net.Analysis.Nl;
using Lucene.Net.Analysis.No;
using Lucene.Net.Analysis.Pt;
using Lucene.Net.Analysis.Ro;
using Lucene.Net.Analysis.Ru;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Analysis.Sv;
using Lucene.Net.Analysis.Tr;
using System.Globalization;
using Lucene.Net.Analysis;
using LuceneVersion = Lucene.Net.Util.LuceneVersion;

namespace ZenvaLix.Search.Lucene.Extensions
{
    public static class CultureInfoExtensions
    {
        /// <summary>
        /// Every analyzer and query in this file uses this one version value, so changing it
        /// affects indexing and searching alike.
        /// </summary>
        public static LuceneVersion Version => LuceneVersion.LUCENE_48; // New releases are done by moving this global along; taking advantage of Luceneg Backwards Compatibility
        
        /// <summary>
        /// Returns an Analyzer matching the locale. This analyzer is used to clean up content before indexing and 
        /// also for making a sensible processing of search terms.
        /// </summary>
        /// <remarks>
        /// For example the English locale has a analyzer which strips stop words and knows about prefixes that can
        /// be ignored and provides stemming. Some non-Latin and Right-to-left languages has specialists analyzers, 
        /// but also regular Standard analyzers for cases where that might be relevant.
        /// </remarks>        
        public static Analyzer GetAnalyzer(this CultureInfo cultureInfo)
        {
            // Only the two-letter language is used, so region variants such as en-GB and en-US
            // share one analyzer. Index and search must resolve the same culture, or terms are
            // tokenized differently and will not match.
            switch (cultureInfo.TwoLetterISOLanguageName.ToLower())
            {
                case "ar":
                    return new ArabicAnalyzer(Version);
                case "bg":
                    return new BulgarianAnalyzer(Version);
                // Matches the language code "br", which is not the code for Portuguese; Portuguese
                // cultures reach the "pt" case instead.
                case "br":
                    return new BrazilianAnalyzer(Version);
                case "ca":
                    return new CatalanAnalyzer(Version);
                // Chinese has no dedicated analyzer here; the standard tokenizer is used instead.
                case "zh":
                    return new StandardAnalyzer(Version);
                case "cs":
                    return new CzechAnalyzer(Version);
                case "da":
                    return new DanishAnalyzer(Version);
                case "de":
                    return new GermanAnalyzer(Version);
                case "el":
                    return new GreekAnalyzer(Version);
                case "en":
                    return new EnglishAnalyzer(Version);
                case "es":
                    return new SpanishAnalyzer(Version);
                case "eu":
                    return new BasqueAnalyzer(Version);
                case "fa":
                    return new PersianAnalyzer(Version);
                case "fi":
                    return new FinnishAnalyzer(Version);
                case "fr":
                    return new FrenchAnalyzer(Version);
                case "ga":
                    return new IrishAnalyzer(Version);
                case "gl":
                    return new GalicianAnalyzer(Version);
                case "hi":
                    return new HindiAnalyzer(Version);
                case "hu":
                    return new HungarianAnalyzer(Version);
                case "hy":
                    return new ArmenianAnalyzer(Version);
                case "id":
                    return new IndonesianAnalyzer(Version);
                case "it":
                    return new ItalianAnalyzer(Version);
                case "lv":
                    return new LatvianAnalyzer(Version);
                case "nl":
                    return new DutchAnalyzer(Version);
                case "no":
                    return new NorwegianAnalyzer(Version);
                case "pt":
                    return new PortugueseAnalyzer(Version);
                case "ro":
                    return new RomanianAnalyzer(Version);
                case "ru":
                    return new RussianAnalyzer(Version);
                case "sv":
                    return new SwedishAnalyzer(Version);
                case "tr":
                    return new TurkishAnalyzer(Version);                
                // Unlisted languages only split on non-letters and lowercase, with no stemming or
                // stop words, so digits are dropped from terms.
                default:
                    return new global::Lucene.Net.Analysis.Core.SimpleAnalyzer(Version);
            }
        }
    }
}
