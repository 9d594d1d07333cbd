/*
 * Fades a CanvasGroup out at two alpha units per second, so a full fade takes half a second, then
 * deactivates its object.
 */
using System.Collections;
using UnityEngine;

public class Fader : MonoBehaviour
{
    [SerializeField] private CanvasGroup group = default;

    public void FadeIn()
    {
        StartCoroutine(IEFade());
    }

    private IEnumerator IEFade()
    {
        while (group.alpha > 0f)
        {
            group.alpha = Mathf.Clamp(group.alpha - Time.deltaTime * 2f, 0f, 1f);
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
