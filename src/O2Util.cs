/*
 * Static helpers for symmetric encryption, text decoding and struct marshalling. Encrypt and
 * Decrypt form a pair over DES with Base64 text, and RijndaelEncrypt and RijndaelDecrypt form a
 * pair over raw bytes. Each pair round-trips only with the same key string. ByteToStruct and
 * StructToByte convert between structs and byte arrays, and ByteToStruct advances a caller-held
 * offset so a buffer can be read one struct after another. No state is shared between calls.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System;
using System.Runtime.InteropServices;

public class O2Util {
	//////////////////////////////////////////////
	/// encoding
	public static string Encrypt(string strKey, string p_data)
    {
        // The ASCII bytes of strKey serve as both key and IV, so DES needs strKey to give exactly
        // 8 bytes, and other lengths make the Key setter throw. The UTF-8 bytes of p_data are
        // encrypted with the provider's default mode and padding, and the result is returned as
        // Base64.
        byte[] bKey = Encoding.ASCII.GetBytes(strKey);
        DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
        cryptoProvider.Key = bKey;
        cryptoProvider.IV = bKey;
        MemoryStream memStream = new MemoryStream();
        CryptoStream crypStream = new CryptoStream(memStream,
                                                    cryptoProvider.CreateEncryptor(),
                                                    CryptoStreamMode.Write);
        byte[] rgbKey = Encoding.UTF8.GetBytes(p_data.ToCharArray());
        crypStream.Write(rgbKey, 0, rgbKey.Length);
        crypStream.FlushFinalBlock();
        string strSendKey = Convert.ToBase64String(memStream.ToArray());
        return strSendKey;
    }
    //////////////////////////////////////////////
    /// decoding
    public static string Decrypt(string strKey, string p_data)
    {
        // Reverses Encrypt: Base64-decodes p_data, decrypts with the same key-and-IV rule, and
        // reads the resulting bytes as UTF-8.
        byte[] bKey = Encoding.ASCII.GetBytes(strKey);
        DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
        cryptoProvider.Key = bKey;
        cryptoProvider.IV = bKey;
        MemoryStream memStream = new MemoryStream();
        CryptoStream crypStream = new CryptoStream(memStream,
                                                    cryptoProvider.CreateDecryptor(),
                                                    CryptoStreamMode.Write);
        byte[] rgbKey = Convert.FromBase64String(p_data);
        crypStream.Write( rgbKey, 0, rgbKey.Length );
        crypStream.FlushFinalBlock();
        return Encoding.UTF8.GetString(memStream.ToArray());
    }

	public static string EUCKRToUtf8(byte[] buffer) {
        // Decodes with code page 51949 and keeps only the text before the first null character, so
        // a zero-filled fixed-size field like "AB\0\0" yields "AB".
        string s = Encoding.GetEncoding(51949).GetString(buffer);
		int nIndex = s.IndexOf('\0');
        if (nIndex < 0)
            return s;
        return s.Substring(0,nIndex);
    }
    
	/// <summary>
	/// Copies Marshal.SizeOf(T) bytes from buffer at nOffset through unmanaged memory into a new T,
	/// then advances nOffset by that size, so reading two 8-byte structs moves the offset 0, 8, 16.
	/// The buffer must hold that many bytes past nOffset or Marshal.Copy throws.
	/// </summary>
	public static T ByteToStruct<T>(byte[] buffer, ref int nOffset) {
		IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
        Marshal.Copy(buffer, (int)nOffset, ptr, Marshal.SizeOf(typeof(T)));
        T stuff = (T)Marshal.PtrToStructure(ptr, typeof(T));
        nOffset += Marshal.SizeOf(typeof(T));
        Marshal.FreeHGlobal(ptr);
        return stuff;
    }

    public static byte[] StructToByte<T>(T st)
    {
		// The array length is the marshaled size of T, which can differ from its managed size, so
		// the output has the layout ByteToStruct reads back.
		byte[] returnBytes = new byte[Marshal.SizeOf(typeof(T))];

		IntPtr ptr = Marshal.AllocHGlobal ( Marshal.SizeOf(typeof(T)));
		Marshal.StructureToPtr (st, ptr, false);

		Marshal.Copy (ptr, returnBytes, 0, Marshal.SizeOf(typeof(T)));
		Marshal.FreeHGlobal (ptr);

		return returnBytes;
	}

    public static byte[] RijndaelEncrypt(byte[] data, string strPassword)
    {
        // Uses the ASCII bytes of strPassword as the key and its first 16 bytes as the IV. The
        // password therefore needs at least 16 bytes for the copy and a valid Rijndael key length
        // such as 16, 24 or 32. Zero padding rounds output up to a 16-byte block: 20 bytes in give
        // 32 bytes out.
        byte[] arrKey = Encoding.ASCII.GetBytes(strPassword);
        byte[] arrIV = new byte[16];
        Array.Copy(arrKey, arrIV, 16);

        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.Mode = CipherMode.CBC;
        rijndael.Padding = PaddingMode.Zeros;
        rijndael.IV = arrIV;
        rijndael.Key = arrKey;

        ICryptoTransform encryptor = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);
        
        MemoryStream memoryStream = new MemoryStream();
        
        CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write );
        cryptoStream.Write(data, 0, data.Length);
        cryptoStream.FlushFinalBlock();

        return memoryStream.ToArray();
    }

    public static byte[] RijndaelDecrypt(byte[] data, string strPassword)
    {
        // Mirrors RijndaelEncrypt with the same key and IV rule. Zero padding is not removed, so
        // the 20-byte example comes back as 32 bytes with trailing zeros.
        byte[] arrKey = Encoding.ASCII.GetBytes(strPassword);
        byte[] arrIV = new byte[16];
        Array.Copy(arrKey, arrIV, 16);

        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.Mode = CipherMode.CBC;
        rijndael.Padding = PaddingMode.Zeros;
        rijndael.IV = arrIV;
        rijndael.Key = arrKey;

        ICryptoTransform decryptor = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);
        
        MemoryStream memoryStream = new MemoryStream();
        
        CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write );
        cryptoStream.Write(data, 0, data.Length);
        cryptoStream.FlushFinalBlock();

        return memoryStream.ToArray();
    }

}
