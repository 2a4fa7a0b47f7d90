/*
 * Switches a TextSynchronizer between demo text effects and restarts playback each time. Each Show
 * method first disables every component in MeshEffects. It then points the synchronizer at the
 * chosen effect and calls StartSync. Mesh effects pair a vertex effect on the text object (type T)
 * with a driver on the synchronizer (type T2), and they use MeshEffectMaterial. The rich effect
 * instead uses markup and the default material. Awake opens the demo on the masked zoom effect.
 */
using System.Collections.Generic;
using TextEffects;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Demo : MonoBehaviour
{
	public TextSynchronizer TextSynchronizer;
	public List<TextMeshEffectBase> MeshEffects;
	public Material MeshEffectMaterial;

	private void Awake()
	{
		DisableComponents();
		ShowMaskedPosition();
	}

	/// <summary>
	/// T is read from the text object and T2 from the synchronizer object. The driver's TextEffect
	/// comes from MeshEffects by exact type match, so a subclass of T in the list would not be
	/// picked.
	/// </summary>
	public void ShowMeshEffect<T, T2>()
		where T : TextMeshEffectBase
		where T2 : TextMeshEffect
	{
		T effect = TextSynchronizer.TextComponent.GetComponent<T>();

		// Disabling comes first so that, of the components in MeshEffects, only the one enabled
		// below stays on.
		DisableComponents();

		TextSynchronizer.Effect = TextSynchronizer.GetComponent<T2>();
		TextSynchronizer.TextComponent.GetComponent<Text>().material = MeshEffectMaterial;
		// Clears vertex caches and per-glyph progress left from the previous run before the effect
		// is re-enabled.
		effect.ResetProgress();
		effect.enabled = true;
		((TextMeshEffect)TextSynchronizer.Effect).TextEffect = MeshEffects.Find(x => x.GetType() == typeof(T));
	}

	public void ShowMaskedPosition()
	{
		ShowMeshEffect<MaskedZoomText, TextMeshEffect>();
		StartSync();
	}

	public void ShowMasked()
	{
		ShowMeshEffect<MaskedText, TextMeshEffect>();
		StartSync();
	}

	public void ShowCustomColor()
	{
		ShowMeshEffect<MaskedColorText, TextMeshEffect>();
		StartSync();
	}

	public void ShowRich()
	{
		TextRichEffectBase effect = TextSynchronizer.GetComponent<TextRichEffectBase>();

		DisableComponents();

		TextSynchronizer.Effect = effect;
		// Rich effects work through colour tags, so the masking material is removed and the
		// default UI material is used.
		TextSynchronizer.TextComponent.GetComponent<Text>().material = null;
		effect.enabled = true;

		StartSync();
	}

	public void ShowMaskedPositionWithPartialAppearing()
	{
		ShowMeshEffect<MaskedZoomText, TextMeshPartialAppearingEffect>();
		StartSync();
	}

	public void ShowMaskedWithPartialAppearing()
	{
		ShowMeshEffect<MaskedText, TextMeshPartialAppearingEffect>();
		StartSync();
	}

	public void ShowCustomColorWithPartialAppearing()
	{
		ShowMeshEffect<MaskedColorText, TextMeshPartialAppearingEffect>();
		StartSync();
	}

	public void RestartScene()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Stopping before playing restarts both the audio and the synchronizer from the beginning,
	/// even if they are already running.
	/// </summary>
	private void StartSync()
	{
		TextSynchronizer.Source.Stop();
		TextSynchronizer.Source.Play();
		TextSynchronizer.Stop();
		TextSynchronizer.Play();
	}

	/// <summary>
	/// Only components listed in MeshEffects are touched; the rich effect component is enabled or
	/// left as it is by ShowRich.
	/// </summary>
	private void DisableComponents()
	{
		for (int i = 0; i < MeshEffects.Count; i++)
		{
			MeshEffects[i].enabled = false;
		}
	}
}
