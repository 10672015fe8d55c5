/*
 * Hashes key1, input and key2 joined in that order; swapping the keys changes the digest.
 */
namespace ZenvaLix.Transactions.Payments.Payer
{
    public class PayerMd5Computer : AbstractMd5Computer
    {
        public string GetMd5Key(string input, string key1, string key2)
        {
            return GetMd5Hash(key1 + input + key2);
        }
    }
}
