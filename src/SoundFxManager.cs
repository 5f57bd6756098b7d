/*
 * Scene component whose clip fields are set on its object; Awake publishes it as the static
 * instance, and PlayCandyDropSound plays its clip through SoundUtils, which skips a null clip or
 * muted sound.
 */
using UnityEngine;

/// <summary>
/// Scene object holding the board's sound clips.
/// </summary>
public class SoundFxManager : MonoBehaviour
{
	public static SoundFxManager instance;

	public AudioClip objectPickSound;
	public AudioClip ShiftTheGem;
	public AudioClip wrongMoveSound;
	public AudioClip JellyDestoryed;
	public AudioClip ChocolateSpawn;
	public AudioClip ChocolateDestoryed;
	public AudioClip TransformToFantik;
	public AudioClip fantikExplodeSound;
	public AudioClip TransformToLine;
	public AudioClip whopSound;
	public AudioClip TransformToMegaGem;
	public AudioClip tickSound;
	public AudioClip electricZapSound;
	public AudioClip candyDropSound;

	void Awake()
	{
		// A manager that wakes later replaces an earlier one here.
		instance = this;
	}

	public void PlayCandyDropSound()
	{
		SoundUtils.PlaySound(candyDropSound);
	}
}
