namespace ZenvaLix.Infrastructure.Logging.Capturing
{
    /// <summary>
    /// Renders a message template: its named holes, such as "{basketId}", take the values in order.
    /// </summary>
    public static class MessageTemplateParser
    {
        /// <summary>False, with a null message, for a null template.</summary>
        public static bool TryParse(string messageTemplate, object[] propertyValues, out string message)
        {
            message = LoggingServiceExtensions.Render(messageTemplate, propertyValues);
            return message != null;
        }
    }
}
