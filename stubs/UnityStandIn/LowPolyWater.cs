// Stand-in for the LowPolyWater and DigitalRuby (LowPolyWater, WeatherMaker) plug-ins' namespaces, which the scripts
// only import (not their code): one placeholder type each so that the usings compile.
namespace DigitalRuby.LowPolyWater
{
    /// <summary>Placeholder: the scripts only import DigitalRuby.LowPolyWater.</summary>
    public class LowPolyWaterScript : UnityEngine.MonoBehaviour
    {
    }
}

namespace LowPolyWater
{
    /// <summary>Placeholder: the scripts only import LowPolyWater.</summary>
    public class LowPolyWaterPlaceholder
    {
    }
}

namespace DigitalRuby.WeatherMaker
{
    /// <summary>Placeholder: the scripts only import DigitalRuby.WeatherMaker.</summary>
    public class WeatherMakerPlaceholder
    {
    }
}
