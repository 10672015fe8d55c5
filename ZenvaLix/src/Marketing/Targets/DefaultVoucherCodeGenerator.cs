/*
 * Generates the requested number of distinct voucher codes. Each code is built from random
 * characters drawn with a cryptographic generator and can be wrapped in a prefix and suffix, each
 * joined by a dash. GenerateCodes keeps drawing until it has enough distinct codes and relies on
 * NextIndex for evenly spread character picks.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace ZenvaLix.Marketing.Targets {

  public class DefaultVoucherCodeGenerator :IVoucherCodeGenerator {
    private static RandomNumberGenerator random = RandomNumberGenerator.Create();

    #region IVoucherCodeGenerator Members

    public IList<string> GenerateCodes(int numberToGen, int lengthOfVoucher, string prefix, string suffix) {
      string prefixDash = "";
      string suffixDash = "";
      if (!string.IsNullOrEmpty(prefix)) {
        prefixDash = "-";
      }
      if (!string.IsNullOrEmpty(suffix)) {
        suffixDash = "-";
      }

      // The dictionary keys de-duplicate the codes, so a repeated random draw simply leads to
      // another attempt.
      Dictionary<string, int> codes = new Dictionary<string, int>();
      char[] charArray = new char[] {'2','3','4','5','6','7','8','9','A','B','C','D','E','F','G','H','J','K','L','M','N','P','Q','R','S','T','U','V','W','X','Y','Z'};
      StringBuilder random = new StringBuilder();
      StringBuilder voucher = new StringBuilder();
      int numberUnique = 0;
      int numberOfCodes = 0;

      while (numberOfCodes < numberToGen) {
        random.Length = 0;
        voucher.Length = 0;
        for (int i = 0; i < lengthOfVoucher; i++) {
          random.Append(charArray[NextIndex(charArray.Length)]);
        }

        // Example: prefix "AB", six random characters and no suffix give "AB-X7K2PQ"; an empty
        // prefix or suffix adds no dash.
        voucher.AppendFormat("{0}{1}{2}{3}{4}", prefix, prefixDash, random, suffixDash, suffix).ToString();

        if (!codes.ContainsKey(voucher.ToString())) {
          codes.Add(voucher.ToString(), numberUnique);
          numberOfCodes++;
        }

        numberUnique++;
      }

      return new List<string>(codes.Keys);
    }
    #endregion

    private static int NextIndex(int maxExclusive) {
      byte[] bytes = new byte[4];
      // Rejection sampling: for 32 symbols, limit = 4294967295 - 31 = 4294967264, which is a
      // multiple of 32, so drawing only below it makes every remainder equally likely.
      uint limit = uint.MaxValue - uint.MaxValue % (uint)maxExclusive;
      uint value;
      do {
        DefaultVoucherCodeGenerator.random.GetBytes(bytes);
        value = BitConverter.ToUInt32(bytes, 0);
      } while (value >= limit);

      return (int)(value % (uint)maxExclusive);
    }
  }
}
