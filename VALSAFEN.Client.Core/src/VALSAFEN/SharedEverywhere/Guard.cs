using System;

namespace VALSAFEN.SharedEverywhere
{
    /// <summary>Argument checks that return the value they passed.</summary>
    public static class Guard
    {
        public static string AgainstNullOrEmpty(string value, string name)
        {
            if (string.IsNullOrEmpty(value))
                throw new ArgumentException("Value cannot be null or empty.", name);
            return value;
        }

        /// <summary>Refuses a negative value; zero passes.</summary>
        public static int AgainstLessThanZero(int value, string name)
        {
            if (value < 0)
                throw new ArgumentOutOfRangeException(name, value, "Value cannot be less than zero.");
            return value;
        }
    }
}
