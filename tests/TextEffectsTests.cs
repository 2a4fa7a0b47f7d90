/*
 * Runs the text-effects demo against a narration clip. BuildScene creates a phrase asset with one
 * timing per spoken sentence, a Text carrying three masked mesh effects, a synchronizer with its
 * own effects and an AudioSource, and the Rich, Partial and Restart buttons wired to the demo. At
 * plays the clip until a given second. Shown reads the text mesh and returns the characters whose
 * quads are visible. Tests compare that output, or the text with its colour tags, at fixed times
 * in the clip.
 */
using System.Collections.Generic;
using System.Linq;
using TextEffects;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TextEffectsTests : EngineTest
    {
        const string Phrase = "The cat sat. The dog ran.";
        static readonly string[] Spoken = { "The cat sat.", "The dog ran." };

        /// <summary>The demo scene: the text with its mesh effects, the synchronizer with its effects and narration, the buttons.</summary>
        static void BuildScene(string phrase, string[] spoken)
        {
            var phrases = ScriptableObject.CreateInstance<PhraseAsset>();
            phrases.Text = phrase;
            phrases.Clip = AudioClip.Create("narration", 44100 * 3, 1, 44100, false);
            for (int i = 0; i < spoken.Length; i++)
            {
                // Timing i runs from 0.2 + 1.2i to 1.2 + 1.2i seconds, so two sentences cover
                // 0.2–1.2 s and 1.4–2.4 s inside the 3 s clip (44100 × 3 samples at 44100 Hz).
                phrases.Timings.Add(new Timing(0.2f + 1.2f * i, 1.2f + 1.2f * i, Color.white, "t" + i, spoken[i]));
            }
            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
            GameObject text = UI("Text", canvas, typeof(Text), typeof(MaskedZoomText), typeof(MaskedText), typeof(MaskedColorText));
            text.GetComponent<Text>().font = new Font();
            text.GetComponent<Text>().material = new Material((Shader)null);
            var sync = new GameObject("Synchronizer", typeof(AudioSource), typeof(TextMeshEffect), typeof(TextMeshPartialAppearingEffect), typeof(TextColorEffect)).AddComponent<TextSynchronizer>();
            sync.Phrases = phrases;
            sync.TextComponent = text.GetComponent<Text>();
            sync.Source = sync.GetComponent<AudioSource>();
            sync.GetComponent<TextColorEffect>().Highlighted = new Color32(255, 0, 0, 255);
            var demo = new GameObject("Demo").AddComponent<Demo>();
            demo.TextSynchronizer = sync;
            // Collects the three masked effects on the text through their shared base type.
            demo.MeshEffects = text.GetComponents<TextMeshEffectBase>().ToList();
            demo.MeshEffectMaterial = new Material((Shader)null);
            UI("Rich", canvas, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(demo.ShowRich);
            UI("Partial", canvas, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(demo.ShowMaskedPositionWithPartialAppearing);
            UI("Restart", canvas, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(demo.RestartScene);
        }

        void Load(string phrase, params string[] spoken)
        {
            Host.Scenes["TextDemo"] = () => BuildScene(phrase, spoken);
            SceneManager.LoadScene("TextDemo");
            Host.Frame();
        }

        static Text Text => GameObject.Find("Text").GetComponent<Text>();

        /// <summary>Runs the clip to the given second.</summary>
        static void At(float seconds)
        {
            AudioSource source = GameObject.Find("Synchronizer").GetComponent<AudioSource>();
            Assert.True(Host.RunUntil(() => source.time >= seconds));
        }

        /// <summary>The characters whose quads are drawn (not transparent).</summary>
        static string Shown()
        {
            List<UIVertex> mesh = Host.Mesh(Text);
            // Each character's quad is six vertices, so vertex i × 6 is the first vertex of
            // character i. A character counts as shown when that vertex has alpha above 0.
            return new string(Text.text.Where((c, i) => mesh[i * 6].color.a > 0).ToArray());
        }

        static void Click(string name) { Host.Click(GameObject.Find(name)); Host.Frame(); }

        [Fact]
        public void DemoRevealsSpokenCharactersColoursThemAndShowsOneSentenceAtATime()
        {
            Load(Phrase, Spoken);
            Assert.Equal(Phrase, Text.text);
            Assert.Equal("", Shown());
            At(0.75f);
            // At 0.75 s the first timing is 0.55 s into its 1 s span, and seven of the twelve
            // characters of "The cat sat." are shown.
            Assert.Equal("The cat", Shown());
            List<UIVertex> mesh = Host.Mesh(Text);
            float left = mesh.Take(6).Min(v => v.position.x), right = mesh.Take(6).Max(v => v.position.x);
            float full = mesh.TakeLast(6).Max(v => v.position.x) - mesh.TakeLast(6).Min(v => v.position.x);
            // The first quad is zoomed. Its width is 95–99% of the last quad's width, and its
            // centre stays at half that width.
            Assert.InRange(right - left, 0.95f * full, 0.99f * full);
            Assert.Equal(full / 2, (left + right) / 2, 3);
            At(1.85f);
            // At 1.85 s the second timing is 0.45 s in. The first sentence stays shown, and "The
            // do" of the second follows it.
            Assert.Equal("The cat sat. The do", Shown());

            Click("Rich");
            // Rich mode wraps the spoken part in a tag using the Highlighted red; at the start the
            // tag is empty.
            Assert.Equal("<color=#FF0000FF></color>" + Phrase, Text.text);
            At(0.75f);
            Assert.Equal("<color=#FF0000FF>The ca</color>t sat. The dog ran.", Text.text);
            At(1.85f);
            Assert.Equal("<color=#FF0000FF>The cat sat. The d</color>og ran.", Text.text);

            // Partial mode shows only the sentence being spoken and switches to the next one once
            // its timing begins.
            Click("Partial");
            Assert.Equal("The cat sat.", Text.text);
            At(0.75f);
            Assert.Equal("The cat", Shown());
            At(1.85f);
            Assert.Equal("The dog ran.", Text.text);
            Assert.Equal("The do", Shown());

            Click("Restart");
            // The extra frame gives the restarted scene time to load.
            Host.Frame();
            Assert.Equal(Phrase, Text.text);
            Assert.Equal("", Shown());
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ARepeatedPhraseIsColouredAtItsSpokenCopyAndTheEndColoursAll()
        {
            Load("Run. Run.", "Run.", "Run.");
            Click("Rich");
            At(1.85f);
            // At 1.85 s the second "Run." is being spoken, so the colouring runs into the second
            // copy rather than stopping at the first. At 2.5 s, past the last timing's end at 2.4
            // s, everything is coloured.
            Assert.Equal("<color=#FF0000FF>Run. R</color>un.", Text.text);
            At(2.5f);
            Assert.Equal("<color=#FF0000FF>Run. Run.</color>", Text.text);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void PartialAppearingEndsOnSuffixSeparatorsAndShowsTheTextAfterTheLast()
        {
            Load("Who ran?! The cat. The dog", "Who ran?!", "The cat.", "The dog");
            // Listing "?!" makes "Who ran?!" end as one piece, so the first sentence is shown
            // whole.
            GameObject.Find("Synchronizer").GetComponent<TextMeshPartialAppearingEffect>().Separators = new[] { ".", "!", "?!" };
            Click("Partial");
            Assert.Equal("Who ran?!", Text.text);
            At(1.85f);
            Assert.Equal("The cat.", Text.text);
            At(2.9f);
            // The text after the last separator is shown as its own piece. At 2.9 s the third
            // timing (2.6–3.6 s) is 0.3 s in, and only "The" is visible.
            Assert.Equal("The dog", Text.text);
            Assert.Equal("The", Shown());
            Assert.Empty(Host.Errors);
        }
    }
}
