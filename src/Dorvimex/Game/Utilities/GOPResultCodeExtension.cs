/*
 * Extension methods on result codes. getDisplayString looks up localized text keyed by the code's
 * name, fills its placeholders from paramList, and falls back to the bare name when no text
 * exists. IsGeneralSuccsess treats any positive code value as success.
 */
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Utilities
{
    public static class GOPResultCodeExtension
    {
        static private string s_GOPResultCodeCatrgory = "GOPResultCodeCatrgory";

        public static string getDisplayString(this GameOPResultCode resultCode,params string[] paramList)
        {
            string resultString = Localizer.GetLocalization(s_GOPResultCodeCatrgory, resultCode.ToString(), true);
            if (resultString == null || resultString == string.Empty)
            {
                return resultCode.ToString();
            }
            resultString = string.Format(resultString, paramList);
            return resultString;
        }
        public static bool IsGeneralSuccsess(this GameOPResultCode resultCode)
        {
            return (int)resultCode > 0;
        }
    }
}
