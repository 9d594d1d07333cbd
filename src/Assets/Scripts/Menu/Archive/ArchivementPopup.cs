/*
 * Shows achievement-unlocked popups one at a time. ShowPopup queues a snapshot of an achievement's
 * icon, frame, title and clear text. A single coroutine drains the queue, fills the content for
 * each entry, plays the animation and waits for it to end. IsShowing is true while an entry's
 * animation is playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ArchivementPopup : Singleton<ArchivementPopup>
{
    [SerializeField] private GameObject panel = default;
    [SerializeField] private Animation anim = default;

    [Header("Content")]
    [SerializeField] private Image iconImage = default;
    [SerializeField] private Image frameImage = default;
    [SerializeField] private TMP_Text titleText = default;
    [SerializeField] private TMP_Text descriptionText = default;

    private struct ShowBundle
    {
        public Sprite icon;
        public Sprite rankFrame;
        public string title;
        public string description;
    }

    public bool IsShowing { get; private set; }

    private Coroutine coUpdate = default;
    private Queue<ShowBundle> bundles = new Queue<ShowBundle>();

    private void Start()
    {
        // The object persists across scene loads, so queued popups keep playing after a scene
        // change; the panel starts inactive.
        DontDestroyOnLoad(gameObject);
        panel.SetActive(false);
    }

    public void ShowPopup(Lordetra.Archive.ArchiveData bundle)
    {
        bundles.Enqueue(new ShowBundle
        {
            icon = bundle.icon,
            rankFrame = bundle.rankFrame,
            title = bundle.title,
            description = bundle.ClearDescription
        });

        // coUpdate stays non-null while the queue drains, so later calls only enqueue and the
        // running loop picks up their entries.
        if (coUpdate == null)
        {
            Debug.Log("Start Popup");
            coUpdate = StartCoroutine(IEUpdate());
        }
    }

    private IEnumerator IEUpdate()
    {
        while (bundles.Count > 0)
        {
            var bundle = bundles.Dequeue();
            iconImage.sprite = bundle.icon;
            frameImage.sprite = bundle.rankFrame;
            titleText.text = bundle.title;
            descriptionText.text = bundle.description;
            anim.Play();

            IsShowing = true;
            // The coroutine polls once per frame until the animation stops before moving to the
            // next queued entry.
            while (anim.isPlaying)
                yield return null;
            IsShowing = false;
        }

        // Cleared once the queue is empty, so the next ShowPopup starts a new coroutine.
        coUpdate = null;
    }
}
