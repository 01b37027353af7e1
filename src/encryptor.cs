/*
 * Encrypts a string with AES-256 (CBC mode, PKCS7 padding) under a fixed key and IV and returns
 * Base64; decrypt reverses this. Text is converted as ASCII both ways, so characters outside ASCII
 * don't round-trip. Both methods set up the cipher the same way and must stay matched for decrypt
 * to read what encrypt wrote.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

public class encryptor
{
    static string key = "PLACEHOLDER_KEY_32_CHARACTERS___";//must be 32 bytes
    static string IV = "PLACEHOLDER_IV16";//must be 16 bytes

    public static string encrypt(string text)
    {
        byte[] original = System.Text.Encoding.ASCII.GetBytes(text);
        RijndaelManaged myRijndael = new RijndaelManaged();
        myRijndael.BlockSize = 128;
        myRijndael.KeySize = 256;
        // Key and IV byte lengths must match KeySize (32 bytes) and BlockSize (16 bytes), or
        // assigning them throws.
        myRijndael.Key = System.Text.Encoding.ASCII.GetBytes(key);
        myRijndael.IV = System.Text.Encoding.ASCII.GetBytes(IV);
        myRijndael.Padding = PaddingMode.PKCS7;
        myRijndael.Mode = CipherMode.CBC;
        ICryptoTransform encryptor = myRijndael.CreateEncryptor(myRijndael.Key, myRijndael.IV);
        // PKCS7 pads to the next multiple of 16 bytes; 5 bytes of text give 16, and 16 bytes give
        // 32.
        byte[] encrypted = encryptor.TransformFinalBlock(original, 0, original.Length);
        encryptor.Dispose();
        // Base64 turns the cipher bytes into text that can be stored as a string.
        return System.Convert.ToBase64String(encrypted);
    }

    public static string decrypt(string encrypted)
    {
        // Input that isn't valid Base64 throws a FormatException here.
        byte[] toDecrypt = System.Convert.FromBase64String(encrypted);
        RijndaelManaged myRijndael = new RijndaelManaged();
        myRijndael.BlockSize = 128;
        myRijndael.KeySize = 256;
        myRijndael.Key = System.Text.Encoding.ASCII.GetBytes(key);
        myRijndael.IV = System.Text.Encoding.ASCII.GetBytes(IV);
        myRijndael.Padding = PaddingMode.PKCS7;
        myRijndael.Mode = CipherMode.CBC;
        ICryptoTransform decryptor = myRijndael.CreateDecryptor(myRijndael.Key, myRijndael.IV);

        // Padding is removed here, so the result has the original text's length.
        byte[] original = decryptor.TransformFinalBlock(toDecrypt, 0, toDecrypt.Length);
        decryptor.Dispose();
        return System.Text.Encoding.ASCII.GetString(original);
    }
}
