namespace BasicMathOperations
{
    /// <summary>
    /// Basic checks on numbers.
    /// </summary>
    public static class BasicMathTools
    {
        /// <summary>
        /// True for a value that is not a number (NaN or an infinity).
        /// </summary>
        public static bool IsNaN(double Value)
        {
            return double.IsNaN(Value) || double.IsInfinity(Value);
        }
    }
}
