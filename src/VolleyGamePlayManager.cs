/*
 * Plays the volleyball win and lose sequences on top of GamePlayManager's flow by switching
 * Cinemachine virtual cameras and animators. Both coroutines follow one path: enable the play
 * camera aimed at the selected player's ball target, play a shot chosen by
 * CurrentPlayingAnimationNumber, wait out most of it, call Check, then cut to the win/lose camera
 * aimed at the player, play the result animation and bring in the continue button. FadeOutPanels
 * adds to the base fade by returning the player to Idle under the idle camera.
 */
using System.Collections;
using UnityEngine;
using Cinemachine;

public class VolleyGamePlayManager : GamePlayManager
{
	/// <summary>
	/// Both arrays are indexed by Save.playerSelected, so each needs one entry per selectable
	/// player.
	/// </summary>
	public Transform[] BallTargets;
	public Transform[] PlayerTargets;
	public GameObject MainCamera;
	public GameObject PlayModeVirtualCamera;
	public GameObject IdleVirtualCamera;
	public GameObject WinLoseVirtualCamera;
	public GameObject IntroVirtualCamera;
	public GameObject NetAnimator;

	protected override IEnumerator WinCoroutine()
	{
		PlayModeVirtualCamera.SetActive(true);
		IdleVirtualCamera.SetActive(false);

		mainManager.GamePlayPlayers[mainManager.Save.playerSelected].GetComponent<Animator>().StopPlayback();
		// State name built from the shot number, e.g. 2 plays "Shot_A_Win_2"; the controller must
		// have a state of that name.
		mainManager.GamePlayPlayers[mainManager.Save.playerSelected].GetComponent<Animator>().Play("Shot_A_Win_" + CurrentPlayingAnimationNumber.ToString());

		// Only shot number 4 drives the net animation.
		if (CurrentPlayingAnimationNumber == 4)
		{
			NetAnimator.GetComponent<Animator>().Play("Net_Goal_5");
		}
		PlayModeVirtualCamera.GetComponent<CinemachineVirtualCamera>().LookAt = BallTargets[mainManager.Save.playerSelected];
		// Waits a frame so the Animator has entered the new shot state before its length is read
		// below.
		yield return new WaitForEndOfFrame();
		// Waits the shot length minus 4.5 s, e.g. a 6 s shot gives 1.5 s, so the result phase
		// begins before the shot ends.
		yield return new WaitForSeconds(mainManager.GamePlayPlayers[mainManager.Save.playerSelected].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length - 4.5f);
		Check();
		WinLoseVirtualCamera.GetComponent<CinemachineVirtualCamera>().LookAt = PlayerTargets[mainManager.Save.playerSelected];
		PlayModeVirtualCamera.SetActive(false);
		WinLoseVirtualCamera.SetActive(true);
		mainManager.GamePlayPlayers[mainManager.Save.playerSelected].GetComponent<Animator>().Play("Win");
		// Win brings in the continue button after 1.2 s; the lose path waits 4 s.
		yield return new WaitForSeconds(1.2f);
		continueButton.GetComponent<Animator>().Play("ContinueCome");
	}

	protected override IEnumerator LoseCoroutine()
	{
		PlayModeVirtualCamera.SetActive(true);
		IdleVirtualCamera.SetActive(false);

		mainManager.GamePlayPlayers[mainManager.Save.playerSelected].GetComponent<Animator>().StopPlayback();
		mainManager.GamePlayPlayers[mainManager.Save.playerSelected].GetComponent<Animator>().Play("Shot_A_Lose_" + CurrentPlayingAnimationNumber.ToString());

		if (CurrentPlayingAnimationNumber == 4)
		{
			NetAnimator.GetComponent<Animator>().Play("Net_fail_5");
		}

		PlayModeVirtualCamera.GetComponent<CinemachineVirtualCamera>().LookAt = BallTargets[mainManager.Save.playerSelected];
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(mainManager.GamePlayPlayers[mainManager.Save.playerSelected].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length - 4.5f);
		Check();
		WinLoseVirtualCamera.GetComponent<CinemachineVirtualCamera>().LookAt = PlayerTargets[mainManager.Save.playerSelected];
		PlayModeVirtualCamera.SetActive(false);
		WinLoseVirtualCamera.SetActive(true);
		mainManager.GamePlayPlayers[mainManager.Save.playerSelected].GetComponent<Animator>().Play("Lose");
		yield return new WaitForSeconds(4f);
		continueButton.GetComponent<Animator>().Play("ContinueCome");
	}

	protected override IEnumerator FadeOutPanels()
	{
		// The base fade runs as its own coroutine, not yielded, so it runs alongside the
		// one-second wait.
		StartCoroutine(base.FadeOutPanels());
		yield return new WaitForSeconds(1f);
		mainManager.GamePlayPlayers[mainManager.Save.playerSelected].GetComponent<Animator>().Play("Idle");
		WinLoseVirtualCamera.SetActive(false);
		PlayModeVirtualCamera.SetActive(false);
		IdleVirtualCamera.SetActive(true);
	}
}
