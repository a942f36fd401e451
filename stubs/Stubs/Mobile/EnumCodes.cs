// Shared by the mobile stand-ins: an enum's value from its name or integer code, so both the
// dataset's and the client's enums map the same names and codes. Unknown names or codes throw.
using System;

namespace BxStubs.Mobile
{
    internal static class EnumCodes
    {
        public static T FromName<T>(string name) where T : struct
        {
            T value;
            if (name == null || !Enum.TryParse(name, false, out value) || !Enum.IsDefined(typeof(T), value))
                throw new ArgumentException("Unknown " + typeof(T).Name + " name: '" + name + "'");
            return value;
        }

        public static T FromCode<T>(int code) where T : struct
        {
            if (!Enum.IsDefined(typeof(T), code))
                throw new ArgumentException("Unknown " + typeof(T).Name + " code: " + code);
            return (T)Enum.ToObject(typeof(T), code);
        }
    }
}
