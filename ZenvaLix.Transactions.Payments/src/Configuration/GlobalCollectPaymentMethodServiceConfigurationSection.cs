/*
 * Exposes GlobalCollect payment settings from a .NET configuration section, each property reading
 * its named attribute from the base section; when the attribute is omitted, "live" falls back to
 * false, "securityCheck" to IpCheck and "paymentProductId" to 0.
 */
using System.Configuration;
using ZenvaLix.Infrastructure.Configuration;

namespace ZenvaLix.Transactions.Payments.Configuration
{
	public class GlobalCollectPaymentMethodServiceConfigurationSection : ExternalPaymentConfigurationSection
	{
		[ConfigurationProperty("merchantId")]
		public int MerchantId
		{
			get { return GetValue<int>("merchantId"); }
		}

		[ConfigurationProperty("live", DefaultValue = false)]
		public bool Live
		{
			get { return GetValue<bool>("live"); }
		}

		[ConfigurationProperty("securityCheck", DefaultValue = SecurityCheck.IpCheck)]
		public SecurityCheck Security
		{
			get
			{
				// Unlike the other properties, this reads through the indexer and casts the value
				// to the nested enum, so the attribute must hold one of its names.
				return (SecurityCheck)this["securityCheck"];
			}
		}

		[ConfigurationProperty("paymentProductId", DefaultValue = 0)]
		public int PaymentProductId
		{
			get { return GetValue<int>("paymentProductId"); }
		}

		[ConfigurationProperty("country")]
		public string Country
		{
			get { return GetValue<string>("country"); }
		}

		[ConfigurationProperty("resultUrl")]
		public string ResultUrl {
			get { return GetValue<string>("resultUrl"); }
		}


        /// <summary>
        /// Used for most payment methods. Used for hosted page redirect URL
        /// </summary>
		[ConfigurationProperty("acceptUrl")]
        public string AcceptUrl
        {
            get { return GetValue<string>("acceptUrl"); }
        }

        /// <summary>
        /// Used for most payment methods. Used for hosted page redirect URL
        /// </summary>
		[ConfigurationProperty("declineUrl")]
        public string DeclineUrl
        {
            get { return GetValue<string>("declineUrl"); }
        }

        /// <summary>
        /// No DefaultValue is declared here, unlike "live".
        /// </summary>
        [ConfigurationProperty("instantCapture")]
        public bool InstantCapture
        {
            get { return GetValue<bool>("instantCapture"); }
        }

        /// <summary>
        /// The members have fixed numbers so that IpCheck, the declared default for
        /// "securityCheck", stays 0.
        /// </summary>
        public enum SecurityCheck
		{
			IpCheck = 0,
			ClientAuthentication = 1
		}
	}
}
