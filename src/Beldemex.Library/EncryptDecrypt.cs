/*
 * Converts a password to a byte buffer and back with a reversible keyed transformation.
 * EncryptPassword writes the string as UTF-16 with a zero terminator and padding to whole
 * four-byte groups, shuffles the bytes inside each group, XORs every 32-bit word with
 * ENCRYPT_KEY_1, adds fixed offsets to alternating bytes, then XORs with ENCRYPT_KEY_2.
 * DecryptPassword undoes those steps in reverse order and returns the characters in a
 * SecureString, giving an empty one for null, all-zero or undecodable input.
 */
using System;
using System.Security;
using System.Text;

namespace Beldemex.Library
{
    public static class EncryptDecrypt
    {
        private static int NUM_DWORD_BYTES = 4;
        private static uint ENCRYPT_KEY_1 = 0x39FC194D;
        private static uint ENCRYPT_KEY_2 = 0xA2D54775;

        /// <summary>
        /// Decrypts the password
        /// </summary>
        /// <param name="acPasswordData"></param>
        /// <returns>The decrypted string of the password</returns>
        public static SecureString DecryptPassword(byte[] acPasswordData)
        {
            var ssPassword = new SecureString();
            // EncryptPassword stores an empty password as a buffer of zeros, left unencrypted.
            if (acPasswordData == null || Array.TrueForAll(acPasswordData, b => b == 0))
            {
                return ssPassword;
            }
            try
            {
                // acBuffer is the caller's array, so decryption overwrites acPasswordData in
                // place.
                byte[] acBuffer = acPasswordData;
                var cNumDwords = acBuffer.Length / NUM_DWORD_BYTES;
                var rgulBuffer = new uint[cNumDwords];
                // A length that is not a multiple of four makes this copy throw; the catch then
                // returns the still-empty SecureString.
                Buffer.BlockCopy(acBuffer, 0, rgulBuffer, 0, acBuffer.Length);
                for (int i = 0; i < cNumDwords; i++)
                {
                    rgulBuffer[i] ^= ENCRYPT_KEY_2;
                }
                Buffer.BlockCopy(rgulBuffer, 0, acBuffer, 0, acBuffer.Length);
                for (int i = 0; i < acBuffer.Length; i += 2)
                {
                    acBuffer[i] -= 0x11;
                    acBuffer[i + 1] -= 0x04;
                }
                Buffer.BlockCopy(acBuffer, 0, rgulBuffer, 0, acBuffer.Length);
                for (int i = 0; i < cNumDwords; i++)
                {
                    rgulBuffer[i] ^= ENCRYPT_KEY_1;
                }
                Buffer.BlockCopy(rgulBuffer, 0, acBuffer, 0, acBuffer.Length);
                
                // Maps each group [c0,c1,c2,c3] to [c1,c3,c0,c2], undoing the shuffle
                // EncryptPassword applies first.
                int j = 0;
                while ((j + 3) < acBuffer.Length)
                {
                    byte tmp = acBuffer[j];
                    byte tmp1 = acBuffer[j + 2];
                    acBuffer[j] = acBuffer[j + 1];
                    acBuffer[j + 1] = acBuffer[j + 3];
                    acBuffer[j + 2] = tmp;
                    acBuffer[j + 3] = tmp1;
                    j += NUM_DWORD_BYTES;
                }
                // The buffer holds the password, its terminator and padding to whole dwords.
                Array.ForEach(Encoding.Unicode.GetString(acBuffer).TrimEnd('\0').ToCharArray(), c => ssPassword.AppendChar(c));
            }
            catch (Exception)
            {
                
            }
            return ssPassword;
        }
        /// <summary>
        /// Encrypts the password
        /// </summary>
        /// <param name="sPassword"></param>
        /// <returns></returns>
        public static byte[] EncryptPassword(string sPassword)
        {
            // A null password throws here, outside the try. The size is one UTF-16 unit per
            // character plus one for the zero terminator, with at least one four-byte group.
            int cRequired = sPassword.Length + 1;
            int cALLOC_BYTES = cRequired * 2;
            if (cALLOC_BYTES < NUM_DWORD_BYTES)
            {
                cALLOC_BYTES = NUM_DWORD_BYTES;
            }
            // The byte count is always even, so adding its remainder modulo four rounds it up to a
            // multiple of four: "ab" gives 3 units, 6 bytes, then 6 + 2 = 8.
            cALLOC_BYTES += cALLOC_BYTES % NUM_DWORD_BYTES;
            byte[] acBuffer = new byte[cALLOC_BYTES];
            if (sPassword.Length == 0)
            {
                return acBuffer;
            }
            try
            {
                // Here's all input data, now encrypt/decrypt it
                Buffer.BlockCopy(Encoding.Unicode.GetBytes(sPassword), 0, acBuffer, 0, sPassword.Length * 2);
                // Reorders each group [b0,b1,b2,b3] to [b2,b0,b3,b1]; DecryptPassword applies the
                // inverse as its last step.
                int j = 0;
                while (j + 3 < cALLOC_BYTES)
                {
                    byte bTemp = acBuffer[j];
                    byte bTemp1 = acBuffer[j + 1];
                    acBuffer[j] = acBuffer[j + 2];
                    acBuffer[j + 1] = bTemp;
                    acBuffer[j + 2] = acBuffer[j + 3];
                    acBuffer[j + 3] = bTemp1;
                    j += 4;
                }
                int cNumDwords = cALLOC_BYTES / 4;
                UInt32[] rgulBuffer = new UInt32[cNumDwords];

                Buffer.BlockCopy(acBuffer, 0, rgulBuffer, 0, cALLOC_BYTES);
                for (int i = 0; i < cNumDwords; i++)
                {
                    rgulBuffer[i] ^= ENCRYPT_KEY_1;
                }
                Buffer.BlockCopy(rgulBuffer, 0, acBuffer, 0, cALLOC_BYTES);
                // Byte addition wraps modulo 256, so the matching subtraction in DecryptPassword
                // restores each byte exactly.
                for (int i = 0; i < cALLOC_BYTES; i += 2)
                {
                    acBuffer[i] += 0x11;
                    acBuffer[i + 1] += 0x04;
                }
                Buffer.BlockCopy(acBuffer, 0, rgulBuffer, 0, cALLOC_BYTES);
                for (int i = 0; i < cNumDwords; i++)
                {
                    rgulBuffer[i] ^= ENCRYPT_KEY_2;
                }
                Buffer.BlockCopy(rgulBuffer, 0, acBuffer, 0, cALLOC_BYTES);
            }
            catch (Exception)
            {

            }
            return acBuffer;
        }
    }
}
