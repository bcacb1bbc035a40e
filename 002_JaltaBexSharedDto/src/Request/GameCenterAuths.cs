/*
 * Holds the Game Center sign-in fields and builds the byte payload whose signature must be
 * checked: UTF-8 player id, UTF-8 bundle id, the timestamp as eight big-endian bytes, then the
 * Base64-decoded salt. Name, PublicKeyUrl and Signature are not part of the payload.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Данные аутентификации GameCenter.
    /// </summary>
    [Serializable]
    public class GameCenterAuths
    {
        public string PlayerId;
        public string BundleId;
        public string Name;
        public string PublicKeyUrl;
        public string Signature;
        public string Salt;
        public ulong Timestamp;

        /// <summary>
        /// Собирает данные, подписанные GameCenter, для проверки подписи.
        /// </summary>
        /// <returns>Байты для проверки подписи.</returns>
        public byte[] ConcatSignature()
        {
            var payload = new List<byte>();
            // A null PlayerId or BundleId makes Encoding.UTF8.GetBytes throw
            // ArgumentNullException.
            payload.AddRange(Encoding.UTF8.GetBytes(PlayerId));
            payload.AddRange(Encoding.UTF8.GetBytes(BundleId));

            var timestamp = BitConverter.GetBytes(Timestamp);
            // BitConverter gives host byte order; reversing on little-endian hosts makes, for
            // example, timestamp 1 become 00 00 00 00 00 00 00 01.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(timestamp);
            payload.AddRange(timestamp);

            // Salt must be valid Base64, or Convert.FromBase64String throws FormatException.
            payload.AddRange(Convert.FromBase64String(Salt));
            return payload.ToArray();
        }
    }
}
