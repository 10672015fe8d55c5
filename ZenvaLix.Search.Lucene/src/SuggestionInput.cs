using System.Collections.Generic;
using Lucene.Net.Documents;
using Lucene.Net.Util;

namespace ZenvaLix.Search.Lucene
{
    public class SuggestionInput
    {
        public readonly string Id;
        public readonly BytesRef Term;
        /// <summary>
        /// Written to the document as the "weight" numeric doc values.
        /// </summary>
        public readonly long V;
        public readonly BytesRef Payload;
        public readonly bool HasPayloads;
        public readonly IEnumerable<BytesRef> Contexts;
        public readonly bool HasContexts;

        /// <summary>
        /// Every entry built from plain text gets the same weight of 1.
        /// </summary>
        public SuggestionInput(string term, string id)
            : this(new BytesRef(term), 1, null, false, null, false)
        {
            this.Id = id;
        }

        /// <summary>
        /// Id is not set here, so it stays null unless the other constructor assigns it.
        /// </summary>
        public SuggestionInput(BytesRef term, long v, BytesRef payload, bool hasPayloads, IEnumerable<BytesRef> contexts,
            bool hasContexts)
        {
            this.Term = term;
            this.V = v;
            this.Payload = payload;
            this.HasPayloads = hasPayloads;
            this.Contexts = contexts;
            this.HasContexts = hasContexts;
        }

        public Document ToDocument(string idField)
        {
            // The decoded text feeds "text", "textgrams" and "exacttext", while the raw Term bytes
            // go into the "text" doc values.
            var str = Term.Utf8ToString();
            // Indexed for matching only, with no frequencies, positions or norms.
            var textField = new FieldType(TextField.TYPE_NOT_STORED)
            {
                IndexOptions = global::Lucene.Net.Index.IndexOptions.DOCS_ONLY,
                OmitNorms = true
            };
            var document = new Document
            {
                new Field("text", str, textField),
                new Field("textgrams", str, textField),
                new StringField("exacttext", str, Field.Store.YES),
                new BinaryDocValuesField("text", Term),

                new NumericDocValuesField("weight", V),
                new StringField(idField, Id, Field.Store.YES)
            };

            // HasPayloads is not consulted here. A payload field is added only when Payload is
            // non-null.
            if (Payload != null)
            {
                document.Add(new BinaryDocValuesField("payloads", Payload));
            }

            if (Contexts != null)
            {
                // Each context is indexed as a stored string for filtering and as sorted-set doc
                // values. Duplicate contexts collapse in the doc values.
                foreach (var ctx in Contexts)
                {
                    document.Add(new StringField("contexts", ctx.Utf8ToString(), Field.Store.YES));
                    document.Add(new SortedSetDocValuesField("contexts", ctx));
                }
            }

            return document;
        }
    }
}
