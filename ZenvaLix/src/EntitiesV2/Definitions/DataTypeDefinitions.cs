/*
 * Each definition carries a name that identifies a data type. Two definitions are equal when they
 * have the same runtime type and the same name. The display name is the name with spaces put
 * before capital letters. Every subclass except TextDataTypeDefinition passes a fixed name to the
 * base constructor.
 */
using System.Text;

namespace ZenvaLix.EntitiesV2.Definitions
{
    public class DataTypeDefinition
    {
        public string Name { get; set; }

        public DataTypeDefinition(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Virtual, so a subclass can replace the spaced name. For example, "RichText" becomes
        /// "Rich Text" and "DateTimePicker" becomes "Date Time Picker".
        /// </summary>
        public virtual string GetDisplayName()
        {
            return AddSpacesToSentence(Name);
        }

        public override bool Equals(object obj)
        {
            var otherObj = obj as DataTypeDefinition;

            // The type check is exact, so a TextDataTypeDefinition named "RichText" does not equal
            // a RichTextDataTypeDefinition, even though both names are the same.
            if (obj == null || GetType() != obj.GetType() || otherObj == null) return false;

            return otherObj.Name == Name;
        }

        /// <summary>
        /// This is lifted from http://stackoverflow.com/questions/272633/add-spaces-before-capital-letters
        /// </summary>
        private string AddSpacesToSentence(string text)
        {
            // A null, empty or whitespace-only name gives "", which also protects the text[0] read
            // below.
            if (string.IsNullOrWhiteSpace(text))
                return "";
            // Twice the length is room for the worst case, where a space is added before every
            // character.
            StringBuilder newText = new StringBuilder(text.Length * 2);
            newText.Append(text[0]);
            for (int i = 1; i < text.Length; i++)
            {
                // A space goes in only when a capital follows a character that is neither a space
                // nor a capital. Runs of capitals stay together: "ISOCode" is returned unchanged,
                // while "ShortText" becomes "Short Text".
                if (char.IsUpper(text[i]) && text[i - 1] != ' ' && !char.IsUpper(text[i - 1]))
                    newText.Append(' ');
                newText.Append(text[i]);
            }
            return newText.ToString();
        }
    }

    #region Text
    /// <summary>
    /// The only definition that takes its name from the caller; RichTextDataTypeDefinition fixes it
    /// to "RichText".
    /// </summary>
    public class TextDataTypeDefinition : DataTypeDefinition
    {
        public TextDataTypeDefinition(string name) : base(name)
        {
        }
    }

    public class RichTextDataTypeDefinition : TextDataTypeDefinition
    {
        public RichTextDataTypeDefinition() : base("RichText")
        {
        }
    }
    #endregion

    #region Media
    public class MediaDataTypeDefinition : DataTypeDefinition
    {
        public MediaDataTypeDefinition() : base("Media")
        {
        }
    }
    #endregion

    #region Content
    public class ContentDataTypeDefinition : DataTypeDefinition 
    {
        public ContentDataTypeDefinition() : base("Content")
        {
        }
    }

    public class EmailContentDataTypeDefinition : DataTypeDefinition
    {
        public EmailContentDataTypeDefinition() : base("EmailContent")
        {
        }
    }
    #endregion

    #region DateTime
    public class DateTimeTypeDefinition : DataTypeDefinition
    {
        public DateTimeTypeDefinition() : base("DateTime")
        {
        }
    }
    #endregion 

    #region Boolean
    public class BooleanDataTypeDefinition : DataTypeDefinition
    {
        public BooleanDataTypeDefinition() : base("Boolean")
        {
        }
    }

    #endregion

    #region Image Picker Multiselect
    /// <summary>
    /// The stored name differs from the class name, so GetDisplayName returns "Image Picker Multi
    /// Select".
    /// </summary>
    public class MediaMultiSelectDataTypeDefinition : DataTypeDefinition
    {
        public MediaMultiSelectDataTypeDefinition() : base("ImagePickerMultiSelect")
        {
        }
    }
    #endregion

    #region Strings
    public class ShortTextDataTypeDefinition : DataTypeDefinition
    {
        public ShortTextDataTypeDefinition() : base("ShortText")
        {
        }
    }

    public class LongTextDataTypeDefinition : DataTypeDefinition
    {
        public LongTextDataTypeDefinition() : base("LongText")
        {
        }
    }
    #endregion

    #region Numbers
    public class NumberDataTypeDefinition : DataTypeDefinition
    {
        public NumberDataTypeDefinition() : base("Number")
        {
        }
    }

    public class DatePickerDataTypeDefinition : DataTypeDefinition
    {
        public DatePickerDataTypeDefinition() : base("DatePicker")
        {
        }
    }

    public class DateTimePickerDataTypeDefinition : DataTypeDefinition
    {
        public DateTimePickerDataTypeDefinition() : base("DateTimePicker")
        {
        }
    }
    #endregion
}
