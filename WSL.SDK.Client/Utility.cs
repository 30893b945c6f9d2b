/*
 * Converts hexadecimal text to bytes, decodes bytes as ASCII text, and splits a
 * backslash-separated account name into user and domain parts. The two traced methods each open a
 * trace scope on entry, and that scope is disposed when the method returns or throws. The
 * conversion methods are independent and share no state.
 */
using System.Collections.Generic;
using Obrotro.Diagnostics;

namespace WSL.SDK.Client
{
    using System;
    using System.Text;

    internal class Utility
    {
        /// <summary>
        /// stringHashToByteHash
        /// </summary>
        /// <param name="strHash"></param>
        /// <param name="byteHash"></param>
        public static void stringHashToByteHash(string strHash, out byte[] byteHash)
        {
            using (new WSLFunctionTrace("Utility::stringHashToByteHash"))
            {
                // Maps each hex digit, upper or lower case, to its nibble value; a character not
                // in the table makes the indexer throw KeyNotFoundException.
                Dictionary<char, byte> numberConv = new Dictionary<char, byte>();
                numberConv['0'] = 0x0; numberConv['1'] = 0x1;
                numberConv['2'] = 0x2; numberConv['3'] = 0x3;
                numberConv['4'] = 0x4; numberConv['5'] = 0x5;
                numberConv['6'] = 0x6; numberConv['7'] = 0x7;
                numberConv['8'] = 0x8; numberConv['9'] = 0x9;
                numberConv['A'] = 0xa; numberConv['B'] = 0xb;
                numberConv['C'] = 0xc; numberConv['D'] = 0xd;
                numberConv['E'] = 0xe; numberConv['F'] = 0xf;
                numberConv['a'] = 0xa; numberConv['b'] = 0xb;
                numberConv['c'] = 0xc; numberConv['d'] = 0xd;
                numberConv['e'] = 0xe; numberConv['f'] = 0xf;
                numberConv[' '] = 0x20;

                strHash = strHash.Replace(" ", string.Empty); // a hash copied with spaces between the byte pairs
                char[] strHashArray = strHash.ToCharArray();
                int byteHashIndex = 0;
                // An odd length is rounded up so that a last lone digit still gets a byte: "ABC"
                // gives length 4, which makes two bytes.
                int arrayLen = strHash.Length;
                if ((arrayLen % 2) != 0)
                    arrayLen++;

                byteHash = new byte[arrayLen / 2];
                for (int cursor = 0; cursor < strHashArray.Length; cursor++)
                {
                    // Each pass consumes two characters: the first goes to the high nibble and the
                    // second is ORed into the low nibble. With "ABC" the loop writes 0xAB, then
                    // puts 0xC0 in the second byte and leaves at the break, since no low digit
                    // follows.
                    byteHash[byteHashIndex] = numberConv[strHashArray[cursor]];
                    byteHash[byteHashIndex] = (byte)(byteHash[byteHashIndex] << 4);
                    cursor++;
                    if (cursor >= strHashArray.Length) break;
                    byteHash[byteHashIndex] |= numberConv[strHashArray[cursor]];
                    byteHashIndex++;
                }
            }

        }

        /// <summary>
        /// byteArrayToString
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        public static string byteArrayToString(byte[] hash)
        {
            string strHash = "";
            if (hash != null)
            {
                // Decodes each byte as one ASCII character rather than formatting it as hex; a
                // null array gives the empty string, and bytes above 0x7F come back as '?'.
                strHash = Encoding.ASCII.GetString(hash);
            }
            return strHash;
        }

        /// <summary>
        /// split username into user and domain
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="name"></param>
        /// <param name="domain"></param>
        /// <returns></returns>
        public static STATUS splitUserName(string userName, out string name, out string domain)
        {
            using (new WSLFunctionTrace("Utility::splitUserName"))
            {
                STATUS retVal = STATUS.OK;
                domain = name = string.Empty;

                // A null or empty input yields USER_NOT_FOUND with both outputs left empty.
                if (!string.IsNullOrEmpty(userName))
                {
                    // Without a backslash the whole input becomes the user and the domain stays
                    // empty.
                    if (userName.IndexOf('\\') == -1)
                    {
                        // If no domain use the default domain that is provided
                        name = userName; // User
                    }
                    else
                    {
                        string[] nameParts = userName.Split('\\');
                        name = nameParts[1]; // User
                        domain = nameParts[0]; // Domain
                    }

                    WSLTrace.TraceMsg("User Name: {0}, Domain {1}", name, domain);
                }
                else
                {
                    retVal = STATUS.USER_NOT_FOUND;
                }

                return retVal;
            }
        }
    }
}
