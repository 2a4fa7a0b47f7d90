// Stand-in for the LowPolyWater and DigitalRuby (low-poly water, weather) asset packages, which the scripts only
// import (not their code): one placeholder type a namespace so that the imports compile.
namespace LowPolyWater
{
    public class LowPolyWater : UnityEngine.MonoBehaviour
    {
    }
}

namespace DigitalRuby.LowPolyWater
{
    public class LowPolyWaterScript : UnityEngine.MonoBehaviour
    {
    }
}

namespace DigitalRuby.WeatherMaker
{
    public class WeatherMakerScript : UnityEngine.MonoBehaviour
    {
    }
}
