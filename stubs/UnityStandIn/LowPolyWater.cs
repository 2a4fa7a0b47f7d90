// Stand-in for the LowPolyWater plug-in's namespace, which the scripts only import (not its code): one placeholder
// type so that the using compiles. Temporary for the download branch; the video helper owns this area.
namespace DigitalRuby.LowPolyWater
{
    /// <summary>Placeholder: the scripts only import DigitalRuby.LowPolyWater.</summary>
    public class LowPolyWaterScript : UnityEngine.MonoBehaviour
    {
    }
}
