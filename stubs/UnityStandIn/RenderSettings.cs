// Stand-in for Unity's RenderSettings and QualitySettings (not Unity's code): they keep the values set.
namespace UnityEngine
{
    /// <summary>
    /// Only ExponentialSquared is defined here; Unity's FogMode also has Linear and Exponential.
    /// </summary>
    public enum FogMode { ExponentialSquared = 3 }

    public static partial class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300;
        public static float fogDensity { get; set; } = 0.01f;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;

        static RenderSettings()
        {
            Host.Resetting += () => { fog = false; fogColor = Color.gray; fogStartDistance = 0; fogEndDistance = 300; fogDensity = 0.01f; fogMode = FogMode.ExponentialSquared; };
        }
    }

    public static partial class QualitySettings
    {
        public static string[] names { get; } = { "Low", "Medium", "High" };
        static int level = names.Length - 1;

        static QualitySettings()
        {
            Host.Resetting += () => level = names.Length - 1;
        }

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Mathf.Clamp(index, 0, names.Length - 1);
    }
}
