/*
 * Encrypts or decrypts one argument with Windows DPAPI, scoped to the current user. The arguments
 * are a mode, a text format, the data and an optional entropy. The chosen format decodes both the
 * data and the entropy, and it also encodes the result that is written to stdout. Each failure
 * returns its own exit code.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace WinProtect
{
    class Program
    {
        static int Main(string[] args)
        {
            // Three or four arguments are required, because the fourth, entropy, is optional.
            if (args.Length < 3 || args.Length > 4)
                return 1;

            Func<byte[], byte[], byte[]> Cipher;

            // Mode matching ignores case, and an unknown mode leaves Cipher null so the program
            // returns 2.
            switch (args[0].ToLower())
            {
                case "protect":
                    Cipher = (b, e) => ProtectedData.Protect(b, e, DataProtectionScope.CurrentUser);
                    break;
                case "unprotect":
                    Cipher = (b, e) => ProtectedData.Unprotect(b, e, DataProtectionScope.CurrentUser);
                    break;
                default:
                    Cipher = null;
                    break;
            }

            if (Cipher == null)
                return 2;

            Converters Converters;

            switch (args[1].ToLower())
            {
                case "base64":
                    Converters = new Converters
                    {
                        In = Convert.FromBase64String,
                        Out = Convert.ToBase64String
                    };
                    break;
                case "utf8":
                    Converters = new Converters
                    {
                        In = Encoding.UTF8.GetBytes,
                        Out = Encoding.UTF8.GetString
                    };
                    break;
                default:
                    Converters = null;
                    break;
            }

            if (Converters == null)
                return 3;

            if (String.IsNullOrEmpty(args[2]))
                return 4;

            try
            {
                // One In converter decodes both the data and the entropy, so in base64 mode both
                // must be base64. Unprotect needs the same entropy that protect used.
                Console.Write(
                    Converters.Out(
                        Cipher(
                            Converters.In(args[2]),
                            Converters.In(args.Length > 3 ? args[3] : String.Empty)
                        )
                    )
                );
                return 0;
            }
            catch (Exception ex)
            {
                // Any decoding or DPAPI failure prints only the exception message, with no
                // newline.
                Console.Write(ex.Message);
                return 5;
            }
        }
    }
}
