/// <summary>
/// Builds user keys from three parts: the seconds since a fixed epoch (six digits), the current
/// millisecond (two digits) and a random number (two digits). Each part is written in base 34,
/// using the characters of charSet as digits.
/// </summary>
public class GenerateUserIndex
{
    private static string GenAlphabetNumericCode(int number, int fillCount)
    {
        int value = number;
        string charSet = "ABCDEFGHIJKLMNPQRSTUVWXYZ123456789";
        int radix = charSet.Length;
        System.Collections.Generic.List<int> digits = new System.Collections.Generic.List<int>();

        do
        {
            digits.Add(value % radix);
            value = (int)UnityEngine.Mathf.Floor((value / radix));
        }
        while (value > 0);

        string code = "";
        // Pads with '0', which is not in charSet, only when the code is shorter than fillCount;
        // longer codes are kept whole, so 5 with fillCount 2 gives 0F.
        for (int i = 0; i < (fillCount - digits.Count); i++)
        {
            code = code + "0";
        }

        for (int i = digits.Count - 1; i >= 0; i--)
        {
            code = code + charSet[digits[i]];
        }

        return code;
    }

    public static string GenRandomUserKey()
    {
        System.DateTime currentTime = System.DateTime.UtcNow;
        return (GenAlphabetNumericCode((int)(currentTime.Subtract(new System.DateTime(2019, 1, 1))).TotalSeconds, 6) +
            GenAlphabetNumericCode(currentTime.Millisecond, 2) +
            GenAlphabetNumericCode(UnityEngine.Random.Range(0, 34 * 34), 2));
    }
}
