/*
 * Shows the assigned fade object when Active is called.
 */
using UnityEngine;

public class LoadingFader : MonoBehaviour
{
    [SerializeField] private GameObject fade = default;

    public void Active()
    {
        fade.SetActive(true);
    }
}
