namespace Business
{
    /// <summary>Helpers shared by the business classes (more members live in other files of this partial class).</summary>
    public static partial class Util
    {
        /// <summary>A property value as text; empty for null.</summary>
        public static string GetValue(object value)
        {
            return value == null ? "" : value.ToString();
        }
    }
}
