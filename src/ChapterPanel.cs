/*
 * Chapter-select tile that shows its chapter number and loads its scene on click. While its index
 * is past ChapterController.lastChapterUnlocked it is greyed out, shows the locked sprite and
 * ignores the pointer. Hover grows it with a coroutine and exit shrinks it back to the scale
 * recorded in Awake. Each new animation stops the previous one and starts from the current scale.
 */
using System.Collections;
using System.Collections.Generic;
using Framework;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ChapterPanel : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public SceneReference sceneReference;
    public int levelIndex;
    public float hoverScaleSpeed = 0.1f;
    public float hoverScaleAdd = 0.5f;

    private Vector3 _startScale;
    public Image image;

    public Sprite lockedSprite;

    public TextMeshProUGUI titleText;

    /// <summary>
    /// Read on every access, so a change to the unlocked chapter takes effect without reloading the
    /// panel.
    /// </summary>
    private bool _isLocked => levelIndex > ChapterController.lastChapterUnlocked;

    private void Awake()
    {
        _startScale = transform.localScale;
        // levelIndex is zero-based: index 0 shows "Chapter 1".
        titleText.text = "Chapter " + (levelIndex + 1);

        if (_isLocked)
        {
            image.color = Color.grey;
            image.sprite = lockedSprite;
        }
    }

    public void UpdateIcon()
    {
        if (_isLocked)
        {
            image.color = Color.grey;
            image.sprite = lockedSprite;
        }
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        if (_isLocked) return;
        
        sceneReference.Load();
    }

    private Coroutine _scaleRoutine;
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (_isLocked) return;
        
        // Moving the tile last among its siblings makes it draw over its neighbours while
        // enlarged.
        transform.SetAsLastSibling();
        if (_scaleRoutine != null)
        {
            StopCoroutine(_scaleRoutine);
        }

        _scaleRoutine = StartCoroutine(ScaleRoutine(transform.localScale, transform.localScale + Vector3.one * hoverScaleAdd));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (_isLocked) return;
        
        if (_scaleRoutine != null)
        {
            StopCoroutine(_scaleRoutine);
        }
        _scaleRoutine = StartCoroutine(ScaleRoutine(transform.localScale, _startScale));
    }

    private IEnumerator ScaleRoutine(Vector3 startScale, Vector3 toScale)
    {
        float lerp = 0;
        // hoverScaleSpeed acts as a duration in seconds. With 0.1 and a scale of 1, the tile moves
        // toward 1.5 over roughly a tenth of a second.
        while (lerp < hoverScaleSpeed)
        {
            transform.localScale = Vector3.Lerp(startScale, toScale, lerp / hoverScaleSpeed);
            lerp += Time.deltaTime;
            yield return null;
        }

        _scaleRoutine = null;
    }
}
