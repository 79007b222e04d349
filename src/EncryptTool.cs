/*
 * Turns text into an uppercase hex string with DES and back again, and hashes text into a
 * lowercase MD5 hex string. Encrypt and Decrypt share one key and IV, both cut from the same
 * 16-character constant, so Decrypt can only undo what Encrypt produced. Decrypt parses the hex
 * back to bytes, decrypts them and removes the line ending that Encrypt's WriteLine added.
 * Md5Encrypt is one-way and does not use the key.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The key is characters 0–7 and the IV characters 8–15 of _desKey, each rebuilt as 8 ASCII bytes
/// on every access, which is the size DES needs.
/// </summary>
public static class EncryptTool
{
    /// <summary>
    /// 密钥
    /// </summary>
    private const string _desKey = "KEY_HERE_IV_HERE";

    /// <summary>
    /// 加密KEY
    /// </summary>
    private static byte[] EncryptKey { get { return ASCIIEncoding.ASCII.GetBytes(_desKey.Substring(0, 8)); } }

    /// <summary>
    /// 加密IV
    /// </summary>
    private static byte[] EncryptIV { get { return ASCIIEncoding.ASCII.GetBytes(_desKey.Substring(8, 8)); } }

    public static string Encrypt(string PlainText)
    {
        StringBuilder strBuilder = new StringBuilder(); //创建一个StringBulider的实例

        //创建默认的服务提供者
        //采用的加密方法为DES标准
        var desCryptoProvider = new DESCryptoServiceProvider();

        try
        {
            using (var memStream = new MemoryStream())
            {
                //将数据链接到加密的流上
                var cryptoStream = new CryptoStream(memStream, desCryptoProvider.CreateEncryptor(EncryptKey, EncryptIV), CryptoStreamMode.Write);
                var cryptoWriter = new StreamWriter(cryptoStream, Encoding.UTF8);//设置加密的编码格式
                // WriteLine appends the platform newline after the text, and Decrypt strips it off
                // again.
                cryptoWriter.WriteLine(PlainText);
                // Closing the writer flushes the final padded block through cryptoStream into
                // memStream, so it has to happen before ToArray, which still works on a closed
                // MemoryStream.
                cryptoWriter.Close();
                cryptoStream.Close();

                // DES pads to 8-byte blocks, so this array's length is a multiple of 8 and the hex
                // string's length a multiple of 16 characters.
                byte[] bEncrypted = memStream.ToArray();
                memStream.Close();

                foreach (var item in bEncrypted)
                {
                    //密文并非可见字符，此处格式化成16进制格式
                    strBuilder.AppendFormat("{0:X2}", item);
                }
                return strBuilder.ToString();
            }
        }
        catch (IOException)
        {
            throw;
        }
        finally
        {
            desCryptoProvider.Dispose();
        }
    }

    public static string Decrypt(string CypherText)
    {
        int len;
        // Integer division means an odd-length input drops its last character, so "ABC" gives the
        // single byte 0xAB.
        len = CypherText.Length / 2;
        byte[] DecryptsourceBytes = new byte[len];
        for (int i = 0; i < len; i++)
        {
            // Each pair of hex digits becomes one byte; either letter case parses, and a pair that
            // is not hex throws FormatException.
            int tempInt = Convert.ToInt32(CypherText.Substring(i * 2, 2), 16);//将字符串转变成16进制数据
            DecryptsourceBytes[i] = (byte)tempInt;
        }

        //创建默认的服务提供者
        //采用的加密方法为DES标准
        var desCryptoProvider = new DESCryptoServiceProvider();

        try
        {
            using (var memStream = new MemoryStream(DecryptsourceBytes))
            {
                //将数据链接到加密的流上
                var cryptoStream = new CryptoStream(memStream, desCryptoProvider.CreateDecryptor(EncryptKey, EncryptIV), CryptoStreamMode.Read);
                //创建实例化读取流，并设置编码格式。
                var cryptoReader = new StreamReader(cryptoStream, Encoding.UTF8);
                // Encrypt writes the text as one line: all of it is read, less that line's end.
                var str = cryptoReader.ReadToEnd();
                str = str.Substring(0, str.Length - (str.EndsWith("\r\n") ? 2 : 1));
                cryptoReader.Close();
                cryptoStream.Close();
                memStream.Close();
                return str;
            }
        }
        catch (IOException)
        {
            throw;
        }
        finally
        {
            desCryptoProvider.Dispose();
        }
    }

    public static string Md5Encrypt(string input)
    {
        using (var md5Hash = MD5.Create())
        {
            // 将输入字符串转换为字节数组并计算哈希数据
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder sBuilder = new StringBuilder();
            // Each hash byte becomes two lowercase hex digits, so the 16-byte MD5 digest yields 32
            // characters.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }
            // 返回十六进制格式的哈希字符串
            return sBuilder.ToString().ToLower();
        }
    }
}
