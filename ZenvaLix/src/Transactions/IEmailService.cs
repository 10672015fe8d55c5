using System.Collections.Generic;
using System.Net.Mail;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Globalization;

namespace ZenvaLix.Transactions
{
    /// <remarks>
    /// @example
    /// <code>
    /// using System.Collections.Generic;
    /// using System.Net.Mail;
    /// using ZenvaLix.EntitiesV2;
    /// using ZenvaLix.Infrastructure.Globalization;
    /// using ZenvaLix.Runtime;
    /// using ZenvaLix.Transactions;
    /// 
    /// var emailProfile = EmailProfile.FirstOrDefault(e => e.Name == "SimpleMailProfile");
    /// IDictionary<string string> templateParameters = new Dictionary<string string>();
    /// templateParameters.Add("OrderNumber" "12345");
    /// ILocalizationContext context = LocalizationContext.FromName("en-US");
    /// string result = ObjectFactory.Instance.Resolve<IEmailService>().Send(context emailProfile "PurchaseCompleted"
    /// new MailAddress("customer@shop.example") templateParameters);
    /// 
    /// if (result != "Success!") Console.WriteLine("Errors found"); else Console.WriteLine("Completed!");
    /// </code>
    /// </remarks>
    public interface IEmailService
    {
        /// <summary>
        /// Send an email using the provided <paramref name="profile"/> (Defining how connections and from-addresses are handled), providing a reference to the type of the emails
        /// wich can a referenece to any template type supported in the implementation wich is used to resolve subject and the content to render.
        /// </summary>
        /// <param name="profile">The email profile to use.</param>
        /// <param name="emailTypeName">Name of the email type.</param>
        /// <param name="to">To.</param>
        /// <param name="templateParameters">The template parameters (Available as NVelocity variables in the email template).</param>
        /// <param name="localizationContext">The localization context.</param>
        string Send(ILocalizationContext localizationContext, EmailProfile profile, string emailTypeName, MailAddress to, IDictionary<string, string> templateParameters);
    }
}
