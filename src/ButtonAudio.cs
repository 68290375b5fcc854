/*
 * Plays one sound bank when the pointer enters this UI element and another when it is clicked,
 * through EventSystem pointer callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonAudio : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
	public SoundManager.EffectSoundBank onPointerOver;
	public SoundManager.EffectSoundBank onPointerClick;

	void Awake()
	{
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		onPointerOver.Play();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		onPointerClick.Play();
	}
}
