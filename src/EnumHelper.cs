using System;

public class EnumHelper
{
    /// <summary>
    /// Case-insensitive; throws if the text names no value of T.
    /// </summary>
    public static T ParseEnum<T>(string _value)
    {
        return (T)Enum.Parse(typeof(T), _value, true);
    }

    /// <summary>
    /// The value's name as written in the enum, e.g. "Cat2".
    /// </summary>
    public static string GetLiteral<T>(T _value)
    {
        return _value.ToString();
    }
}
