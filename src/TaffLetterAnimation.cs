/*
 * Pulses a row of letters over and over: after time seconds, and then every repeatRate seconds,
 * each letter in turn scales up and then back to defaultValue.
 */
using UnityEngine;
using DG.Tweening;

public class TaffLetterAnimation : MonoBehaviour 
{
	[Header ("References")]
	public Transform[] letters;

	[Header ("Animation settings")]
	public float startDelay;
	public float scaleValue;
	public float scaleDuration;
	public float duration;
	public Ease ease;

	[Header ("General settings")]
	public float time;
	public float repeatRate;

	public float defaultValue = 1;
	public void Start () 
	{
		InvokeRepeating ("DoLetterAnimations", time, repeatRate);
	}

	//Scale the letters in sequence
	public void DoLetterAnimations ()
	{
		for (int i = 0;i < letters.Length;i++)
		{
			// A per-iteration copy is needed because the completion lambda runs later, when the
			// shared loop variable i already equals letters.Length.
			int index = i;
			// Letters start 0.05 s apart; e.g. the fourth letter starts 0.15 s after the first.
			float delayValue = i * 0.05f;
			letters [index].transform.DOScale (scaleValue, duration).SetEase (ease).SetDelay (delayValue).OnComplete(()=>{
				letters [index].transform.DOScale (defaultValue, scaleDuration);
			});
		}
	}
}
