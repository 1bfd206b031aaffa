/*
 * Gives a UI element tweened scale feedback when it is selected, deselected or clicked. Select and
 * click first kill any tweens on the transform so their effects don't stack.
 */
using DG.Tweening;
using UnityEngine;

public class ButtonFx : MonoBehaviour
{
    public void ButtonSelect()
    {
        DOTween.Kill(transform);
      
        gameObject.transform.DOScale(Vector2.one * 1.3f, 0.2f).SetEase(Ease.OutQuad).
            OnComplete(() => gameObject.transform.DOPunchScale(Vector2.one * 0.1f, 0.4f , 1));
    }
   

    public void ButtonDeselect()
    {
        // This runs without killing first, so it can overlap a select punch that is still playing.
        gameObject.transform.DOScale(Vector2.one, 0.3f).SetEase(Ease.InQuad);
    }

    public void ButtonClick()
    {
        DOTween.Kill(transform);

        gameObject.transform.DOPunchScale(Vector2.one * 0.3f, 0.4f, 6);
        gameObject.transform.DOPunchPosition(Vector2.one * 0.4f, 0.4f, 6);
    }
}
