/*
 * Generic, asynchronous encryption of a token object to a string and decryption back to T.
 * EncryptToken infers T from its argument.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ZenvaLix.Headless.Application.Services
{
    public interface ITokenCryptoService
    {
        Task<T> DecryptToken<T>(string encryptedData, CancellationToken token);

        Task<string> EncryptToken<T>(T token, CancellationToken cToken);
    }
}
