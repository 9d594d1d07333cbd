/*
 * Shows the random-level range as lit toggles. It registers with Windows while enabled, closes on
 * Return, and saves the closet when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainRandomLevel : MenuWindow
{
    public static MainRandomLevel Instance { get; private set; }

    [Header("Random")]
    [SerializeField] private Toggle[] levelToggles;

    protected void Start()
    {
        athorCloseKeys = new KeyCode[]
        {
            KeyCode.Return
        };
    }

    protected void OnEnable()
    {
        if(Instance == null)
        {
            Instance = this;
        }

        base.OnEnable();
        Windows.OpenWindow(gameObject);

        UpdateRandomLevel();
    }

    protected void OnDisable()
    {
        Windows.CloseWindow(gameObject);
        BundlePackage.closet.Save();
    }

    /// <summary>
    /// Toggle i stands for level i+1. For example, a range of 3 to 6 lights toggles 2 through 5.
    /// </summary>
    public void UpdateRandomLevel()
    {
        for(int i = 0; i < levelToggles.Length; i++)
        {
            int level = i + 1;

            levelToggles[i].isOn =
                BundlePackage.closet.randomLevelMin <= level &&
                level <= BundlePackage.closet.randomLevelMax;
        }
    }

    public void ClosePanel()
    {
        OnCloseForce();
    }
}
