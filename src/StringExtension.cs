/*
 * Extension helpers for MD5 hashing, reversible integer masking, Base64, percent-encoding and a
 * JsonData key test. The key fields are computed once, when the type is initialized, from the
 * device identifier, so masked values depend on that identifier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using LitJson;


public static class StringExtension
{
    /// <summary>
    /// 用于加密的字符串
    /// </summary>
    public static readonly string KeyStr = SystemInfo.deviceUniqueIdentifier.Base64Encode();
    /// <summary>
    /// 用于加密的byte[]
    /// </summary>
    public static readonly byte[] KeyChars1 = Encoding.UTF8.GetBytes((KeyStr + "12345678").Substring(0, 8));
    /// <summary>
    /// KeyChars1 takes the first eight characters of KeyStr and KeyChars2 the last eight; the
    /// "12345678" padding only appears when KeyStr is shorter than eight characters.
    /// </summary>
    public static readonly byte[] KeyChars2 = Encoding.UTF8.GetBytes(("12345678" + KeyStr).Substring(("12345678" + KeyStr).Length - 8, 8));

    public static readonly int KeyInt = Mathf.Abs(SystemInfo.deviceUniqueIdentifier.GetHashCode());

    public static string Md5Hash(this string srcStr)
    {
        return Md5Hash(srcStr, string.Empty);
    }

    /// <summary>
    /// Hashes the UTF-8 bytes of srcStr with secretKey appended and returns lowercase hex, two
    /// characters per byte. MD5 gives 16 bytes, so the final PadLeft to 32 has nothing to add.
    /// </summary>
    public static string Md5Hash(this string srcStr, string secretKey)
    {
        UTF8Encoding utf8 = new UTF8Encoding();
        byte[] data = utf8.GetBytes(srcStr + secretKey);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] Md5ByteArray = md5.ComputeHash(data);
        string md5Str = string.Empty;
        for (int i = 0; i < Md5ByteArray.Length; ++i)
        {
            md5Str += Convert.ToString(Md5ByteArray[i], 16).PadLeft(2, '0');
        }
        return md5Str.PadLeft(32, '0');
    }
    /// <summary>
    /// 简单加密
    /// </summary>
    /// <param name="_srcInt">需要加密的整数</param>
    /// <returns>加密后的整数</returns>
    public static int Encrypt(this int _srcInt)
    {
        // Decrypt undoes this because both ~ and XOR with the same key are self-inverse. With key
        // 5 and value 3: 3^5 is 6 and ~6 is -7; decrypting gives ~(-7), which is 6, and 6^5, which
        // is 3.
        return ~(_srcInt ^ KeyInt);
    }

    /// <summary>
    /// 简单解密
    /// </summary>
    /// <param name="_srcInt">需要解密的整数</param>
    /// <returns>解密的整数</returns>
    public static int Decrypt(this int _srcInt)
    {
        // ~ binds tighter than ^, so this computes (~x) ^ KeyInt.
        return ~_srcInt ^ KeyInt;
    }

    /// <summary>
    /// Base64加密
    /// </summary>
    /// <param name="_srcStr">需要加密的字符串</param>
    /// <returns>加密的字符串</returns>
    public static string Base64Encode(this string _srcStr)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(_srcStr);
        return Convert.ToBase64String(bytes);
    }

    /// <summary>
    /// Base64解密
    /// </summary>
    /// <param name="_srcStr">需要解密的字符串</param>
    /// <returns>解密的字符串</returns>
    public static string Base64Decode(this string _srcStr)
    {
        byte[] bytes = Convert.FromBase64String(_srcStr);
        return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// URL编码
    /// </summary>
    /// <param name="_srcStr">需要URL编码的字符串</param>
    /// <returns>URL编码的字符串</returns>
    public static string UrlEncode(this string _srcStr)
    {
        StringBuilder sb = new StringBuilder();
        byte[] byStr = Encoding.UTF8.GetBytes(_srcStr);
        for (int i = 0; i < byStr.Length; i++)
        {
            // Every byte is escaped, letters included, in lowercase hex: "A" becomes "%41" and "é"
            // becomes "%c3%a9".
            sb.Append(@"%" + Convert.ToString(byStr[i], 16).PadLeft(2, '0'));
        }

        return (sb.ToString());
    }

    /// <summary>
    /// 判断是否包含某一key
    /// </summary>
    public static bool ContainsKey(this JsonData _jsondata, object _key)
    {
        // Treats the JsonData as an IDictionary, so Contains checks the object's keys.
        IDictionary dictionary = _jsondata as IDictionary;
        return dictionary.Contains(_key);
    }
}
