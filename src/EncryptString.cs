/*
 * Static string helpers: a reversible UTF-8-to-Base64 encoding with a lenient decode, a Base64
 * shape check, and an MD5 hex digest. Encrypt and Decrypt only call Encrypt2 and Decrypt2. Decrypt
 * catches any decoding failure and returns its input unchanged, so callers can pass it both
 * encoded and plain stored values.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;
using System.Text.RegularExpressions;

public class EncryptString : MonoBehaviour 
{
    public static string Encrypt(string plainText)
    {
        return Encrypt2(plainText);
    }

    public static string Decrypt(string encryptedText)
    {
        try
        {
            return Decrypt2(encryptedText);
        } catch(Exception ex){
            //maybe non-encrypt
            Debug.Log("Could be non-encrpt. error " + ex.ToString());
            // Returning the input as is lets a plain value that was stored without encoding still
            // load.
            return encryptedText;
        }
    }

    public static string Decrypt2(string encryptedString)
    {
        var data = Convert.FromBase64String(encryptedString);
        return System.Text.Encoding.UTF8.GetString(data);
    }

    public static string Encrypt2(string decryptedString)
    {
        var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(decryptedString);
        return System.Convert.ToBase64String(plainTextBytes);
    }

    public static bool IsBase64String(string s)
    {
        s = s.Trim();
        // Whitespace at both ends is trimmed first. The length must then be a multiple of four,
        // and the text may hold only letters, digits, '+' and '/', followed by up to three '='
        // padding characters.
        return (s.Length % 4 == 0) && Regex.IsMatch(s, @"^[a-zA-Z0-9\+/]*={0,3}$", RegexOptions.None);

    }

    public static string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);
 
        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
 
        // Convert the hash bytes to a string (base 16)
        string hashString = "";
 
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, padded so that byte 0x0A gives "0a"
            // rather than "a".
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
 
        return hashString.PadLeft(32, '0');
    }
}
