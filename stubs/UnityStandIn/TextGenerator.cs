// Stand-in for Unity's TextGenerator and its settings (not Unity's code): no font metrics; a string is as wide as a Text
// would take it (UI.cs): half the font size a character, on its longest line.
using System.Linq;

namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public int fontSize;
        public float lineSpacing;
        public Vector2 generationExtents;
    }

    public class TextGenerator
    {
        public float GetPreferredWidth(string str, TextGenerationSettings settings) => UI.Text.WidthOf(str, settings.fontSize);
    }
}

namespace UnityEngine.UI
{
    public partial class Text
    {
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings { fontSize = fontSize, lineSpacing = lineSpacing, generationExtents = extents };
    }
}
