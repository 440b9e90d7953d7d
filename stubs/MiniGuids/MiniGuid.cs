// Stand-in for the MiniGuids package (no registry serves it): MiniGuid, a Guid that converts to and
// from a short string. The short form is the Guid's 16 bytes in base64url without padding (22
// characters), so it converts back to the same Guid.
using System;

namespace MiniGuids
{
    public struct MiniGuid
    {
        private readonly Guid _guid;

        public MiniGuid(Guid guid)
        {
            _guid = guid;
        }

        public static MiniGuid NewGuid() => new MiniGuid(Guid.NewGuid());

        public static string NewMiniGuidString() => NewGuid().ToString();

        public override string ToString() =>
            Convert.ToBase64String(_guid.ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        public static implicit operator MiniGuid(Guid guid) => new MiniGuid(guid);

        public static implicit operator Guid(MiniGuid miniGuid) => miniGuid._guid;

        public static implicit operator string(MiniGuid miniGuid) => miniGuid.ToString();

        // Throws FormatException for a string that is not a short form of 22 characters.
        public static explicit operator MiniGuid(string shortForm)
        {
            if (shortForm == null || shortForm.Length != 22)
                throw new FormatException("A MiniGuid is 22 base64url characters.");
            var bytes = Convert.FromBase64String(shortForm.Replace('-', '+').Replace('_', '/') + "==");
            return new MiniGuid(new Guid(bytes));
        }
    }
}
