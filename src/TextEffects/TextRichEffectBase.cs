/*
 * Holds the colour tag pieces that TextColorEffect joins into its highlight opening and closing
 * tags.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TextEffects
{
	public class TextRichEffectBase : TextEffectBase
	{
		public string StartCode = "<color=#";
		public string CloseCode = ">";
		public string EndCode = "</color>";

		protected string codeStart;
		protected int codeStartLength;
	}
}
