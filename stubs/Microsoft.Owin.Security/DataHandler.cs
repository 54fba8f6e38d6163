// Stand-in for the Microsoft.Owin.Security package: protected data formats for authentication properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Owin.Security.DataProtection
{
    public interface IDataProtector
    {
        byte[] Protect(byte[] userData);
        byte[] Unprotect(byte[] protectedData);
    }

    public interface IDataProtectionProvider
    {
        IDataProtector Create(params string[] purposes);
    }
}

namespace Microsoft.Owin.Security.DataHandler.Encoder
{
    public interface ITextEncoder
    {
        string Encode(byte[] data);
        byte[] Decode(string text);
    }

    public static class TextEncodings
    {
        public static ITextEncoder Base64Url { get; } = new Base64UrlTextEncoder();
    }

    public class Base64UrlTextEncoder : ITextEncoder
    {
        public string Encode(byte[] data) => Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        /// <summary>
        /// A null text throws NullReferenceException from Replace in this stub, unlike
        /// Microsoft.Owin.Security, whose Base64UrlTextEncoder.Decode checks for it and throws
        /// ArgumentNullException.
        /// </summary>
        public byte[] Decode(string text)
        {
            var s = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }
    }
}

namespace Microsoft.Owin.Security.DataHandler.Serializer
{
    public interface IDataSerializer<TModel>
    {
        byte[] Serialize(TModel model);
        TModel Deserialize(byte[] data);
    }

    /// <summary>Writes the properties as a version number, a count and key/value strings.</summary>
    public class PropertiesSerializer : IDataSerializer<AuthenticationProperties>
    {
        public byte[] Serialize(AuthenticationProperties model)
        {
            using (var memory = new MemoryStream())
            using (var writer = new BinaryWriter(memory))
            {
                writer.Write(1);
                writer.Write(model.Dictionary.Count);
                foreach (var kv in model.Dictionary)
                {
                    writer.Write(kv.Key);
                    writer.Write(kv.Value);
                }
                writer.Flush();
                return memory.ToArray();
            }
        }

        public AuthenticationProperties Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                if (reader.ReadInt32() != 1) return null;
                var count = reader.ReadInt32();
                var dictionary = new Dictionary<string, string>(count);
                for (var i = 0; i < count; i++)
                {
                    dictionary.Add(reader.ReadString(), reader.ReadString());
                }
                return new AuthenticationProperties(dictionary);
            }
        }
    }
}

namespace Microsoft.Owin.Security.DataHandler
{
    using Microsoft.Owin.Security.DataHandler.Encoder;
    using Microsoft.Owin.Security.DataHandler.Serializer;
    using Microsoft.Owin.Security.DataProtection;

    public class SecureDataFormat<TData>
    {
        private readonly IDataSerializer<TData> serializer;
        private readonly IDataProtector protector;
        private readonly ITextEncoder encoder;

        public SecureDataFormat(IDataSerializer<TData> serializer, IDataProtector protector, ITextEncoder encoder)
        {
            this.serializer = serializer;
            this.protector = protector;
            this.encoder = encoder;
        }

        public string Protect(TData data) => encoder.Encode(protector.Protect(serializer.Serialize(data)));

        /// <summary>Returns default when the text is not a valid protected value.</summary>
        public TData Unprotect(string protectedText)
        {
            try
            {
                if (protectedText == null) return default(TData);
                var data = protector.Unprotect(encoder.Decode(protectedText));
                return data == null ? default(TData) : serializer.Deserialize(data);
            }
            catch (Exception)
            {
                return default(TData);
            }
        }
    }
}
