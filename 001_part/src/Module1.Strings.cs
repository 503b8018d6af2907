/// <summary>
/// Hands a managed string to a native caller's buffer in two steps: a call without a buffer, or
/// with one too small, gives back the size needed in characters with the terminator; a call with
/// a buffer that large gets the string copied in.
/// </summary>
internal partial class Module1
{
    internal static unsafe void TwoStepRequiredStringSave(ref string str, char* pstr, int* nSize)
    {
        int required = str.Length + 1;
        if (pstr != null && *nSize >= required)
        {
            for (int i = 0; i < str.Length; i++)
            {
                pstr[i] = str[i];
            }

            pstr[str.Length] = '\0';
        }

        *nSize = required;
    }
}
