/*
 * Static string helpers used for request signing and encoding: an MD5 hex digest and a Base64
 * form, each computed over the text's bytes in the named encoding, UTF-8 by default.
 */
using System;
using System.Security.Cryptography;
using System.Text;

class Encoder
{
    public static string EncodeMD5(string code, string code_type = "UTF-8")
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] codeBytes = System.Text.Encoding.GetEncoding(code_type).GetBytes(code);
            byte[] md5Byytes = md5.ComputeHash(codeBytes);
            var sb = new StringBuilder();
            for (int i = 0; i < md5Byytes.Length; i++)
            {
                // Two lowercase hex digits per byte turn the 16-byte digest into 32 characters.
                sb.Append(md5Byytes[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }

    public static string EncodeBase64(string code, string code_type = "UTF-8")
    {
        string encode = "";
        byte[] bytes = System.Text.Encoding.GetEncoding(code_type).GetBytes(code);
        try
        {
            encode = Convert.ToBase64String(bytes);

        }
        catch
        {
            // If the conversion throws, the unencoded input is returned instead.
            encode = code;
        }

        return encode;
    }
}
