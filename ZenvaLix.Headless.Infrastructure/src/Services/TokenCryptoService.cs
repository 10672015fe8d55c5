/*
 * Turns any object whose type carries a TokenAttribute into a Base64 string and back. Encryption
 * serializes the object to BSON, encrypts it with a key built from a master key and the type's
 * identifier, then wraps the key id, a random IV and the ciphertext in a BSON container that is
 * Base64-encoded. Decryption reverses these steps using the key id stored in the container. The
 * caller must decrypt with the same T used for encryption, otherwise a different key is derived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Domain;

namespace ZenvaLix.Headless.Infrastructure.Services
{
    /// TokenCryptoService uses AES-256 symmetric encryption.
    /// Keys are derived for each token type.
    public class TokenCryptoService : ITokenCryptoService
    {
        private readonly int _currentKeyId;
        private readonly Dictionary<int, byte[]> _masterKeys;
        private readonly RandomNumberGenerator _secureRandom;
        
        public TokenCryptoService()
        {
            _secureRandom = RandomNumberGenerator.Create();
            _masterKeys = new Dictionary<int, byte[]> { { 1, Encoding.UTF8.GetBytes("<MASTER_KEY>") } };
            // New tokens always use the highest key id; with keys 1 and 2, new tokens get KeyId 2
            // while tokens carrying KeyId 1 still decrypt as long as key 1 stays in the
            // dictionary.
            _currentKeyId = _masterKeys.Keys.Max();
        }
        
        public async Task<T> DecryptToken<T>(string encryptedData, CancellationToken token = default)
        {
            if (encryptedData == null) throw new ArgumentNullException(nameof(encryptedData));

            TokenCryptoContainer tokenCryptoContainer;
            try
            {
                tokenCryptoContainer = BsonDeserialize<TokenCryptoContainer>(Convert.FromBase64String(encryptedData));
                // A null container is turned into an exception so the catch below reports it as
                // TokenCryptoException like any other parse failure.
                if (tokenCryptoContainer == null) throw new NullReferenceException();
            } 
            catch (Exception ex)
            {
                throw new TokenCryptoException("TokenCryptoContainer could not be deserialized", ex);
            }
            
            // The key id comes from the token itself; an id not in the dictionary throws
            // TokenCryptoException from AesCgm.
            var aes = AesCgm<T>(tokenCryptoContainer.KeyId);

            try
            {
                // Ciphertext is written through the decryptor and plaintext collects in ms;
                // FlushFinalBlock strips PKCS7 padding and throws CryptographicException when the
                // padding is invalid. Only that exception type is translated here, so errors from
                // parsing the plaintext BSON propagate unchanged.
                using var ms = new System.IO.MemoryStream();
                using var cs =
                    new CryptoStream(ms, aes.CreateDecryptor(aes.Key, tokenCryptoContainer.Iv),
                        CryptoStreamMode.Write);
                await cs.WriteAsync(tokenCryptoContainer.Ciphertext, 0, tokenCryptoContainer.Ciphertext.Length, token);
                cs.FlushFinalBlock();
                return BsonDeserialize<T>(ms.ToArray());
            }
            catch (CryptographicException ex)
            {
                throw new TokenCryptoException("Decryption failed (invalid authentication, padding or initialization vector)", ex);
            } 
        }

        public async Task<string> EncryptToken<T>(T token, CancellationToken cToken = default)
        {
            if (token == null) throw new ArgumentNullException(nameof(token));

            // 16 bytes is the AES block size; a fresh IV per call makes equal tokens encrypt to
            // different strings, and it is stored in the container for decryption.
            var iv = new byte[16];
            _secureRandom.GetBytes(iv);
            
            var data = BsonSerialize(token);
            
            var aes = AesCgm<T>(_currentKeyId);
            
            using var ms = new System.IO.MemoryStream();
            using var encryptor = aes.CreateEncryptor(aes.Key, iv);
            using var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
            await cs.WriteAsync(data, 0, data.Length, cToken);
            // This must run before ms.ToArray so that the padded last block is included in the
            // ciphertext.
            cs.FlushFinalBlock();

            var ct = BsonSerialize(new TokenCryptoContainer
            {
                KeyId = _currentKeyId,
                Iv = iv,
                Ciphertext = ms.ToArray()
            });
            
            return Convert.ToBase64String(ct);
        }

        /// <summary>
        /// The key is SHA-256 over the master key bytes followed by the type identifier bytes, so
        /// the 32-byte hash is exactly a 256-bit key and token types sharing a master key still get
        /// distinct keys; the cipher mode is the AesManaged default, CBC.
        /// </summary>
        private AesManaged AesCgm<T>(int keyId)
        {
            if (!_masterKeys.ContainsKey(keyId))
            {
                throw new TokenCryptoException("KeyId is invalid");
            }
                
            var identifier = GetIdentifier<T>();
            var masterKey = _masterKeys[keyId];

            // Concat
            var crossByte = masterKey.Concat(identifier).ToArray();

            // SHA 256
            var crossByteHash = new SHA256Managed().ComputeHash(crossByte);
            
            var aes = new AesManaged
            {
                KeySize = 256,
                Padding = PaddingMode.PKCS7,
                Key = crossByteHash
            };

            return aes;
        }
        
        /// <summary>
        /// Stored dates are read back as UTC DateTime values.
        /// </summary>
        private static T BsonDeserialize<T>(byte[] bytes)
        {
            using var reader = new System.IO.MemoryStream(bytes);
            using var r = new BsonDataReader(reader)
            {
                DateTimeKindHandling = DateTimeKind.Utc
            };
            var serializer = new JsonSerializer();
            return serializer.Deserialize<T>(r);
        }    
        
        private static byte[] BsonSerialize<T>(T token)
        {
            using var ms = new System.IO.MemoryStream();
            using var writer = new BsonDataWriter(ms);
            var serializer = new JsonSerializer();
            serializer.Serialize(writer, token);
            return ms.ToArray();
        }

        /// <summary>
        /// A type without TokenAttribute throws a plain Exception rather than TokenCryptoException,
        /// so callers catching only the latter will not see it.
        /// </summary>
        private static byte[] GetIdentifier<T>()
        {
            var attribute = typeof(T).GetCustomAttribute<TokenAttribute>();
            if (attribute == null)
            {
                throw new Exception("Token types must have be configured with $TokenAttribute.");
            }

            return Encoding.UTF8.GetBytes(attribute.Identifier);
        }
        
        /// <summary>
        /// This is the serialized envelope of an encrypted token; its public fields are what
        /// JsonSerializer writes to and reads from BSON.
        /// </summary>
        private class TokenCryptoContainer
        {
            public byte[] Ciphertext;
            public byte[] Iv;
            public int KeyId;
        }
    }
}
