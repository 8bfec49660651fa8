using System.Text;

/// <summary>
/// Writes and reads NUL-terminated ANSI text at a byte offset.
/// </summary>
internal static unsafe class Text
{
    internal static void Put(sbyte* field, string text)
    {
        byte[] bytes = Encoding.Latin1.GetBytes(text + "\0");
        for (int i = 0; i < bytes.Length; i++)
        {
            field[i] = (sbyte)bytes[i];
        }
    }

    internal static string Get(sbyte* field)
    {
        return new string(field);
    }
}
