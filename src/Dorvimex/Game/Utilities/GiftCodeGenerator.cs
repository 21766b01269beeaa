using System.Text;

namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// Makes a player's invite code from the player key: the key written in base 32 with an
    /// alphabet that leaves out 0, 1, I and O, padded to six letters with the alphabet's first
    /// letter, so the key can be read back from the code.
    /// </summary>
    public class GiftCodeGenerator
    {
        public static GiftCodeGenerator Instace = new GiftCodeGenerator();

        private const string CODE_ALPHABET = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        private const int CODE_LENGTH = 6;

        public string getInviteCode(int playerKey)
        {
            StringBuilder code = new StringBuilder();
            uint value = (uint)playerKey;
            do
            {
                code.Insert(0, CODE_ALPHABET[(int)(value % (uint)CODE_ALPHABET.Length)]);
                value /= (uint)CODE_ALPHABET.Length;
            } while (value > 0);
            while (code.Length < CODE_LENGTH)
            {
                code.Insert(0, CODE_ALPHABET[0]);
            }
            return code.ToString();
        }
    }
}
