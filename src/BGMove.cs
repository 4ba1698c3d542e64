using UnityEngine;

/// <summary>
/// The map background; shows the current theme's picture.
/// </summary>
public class BGMove : MonoBehaviour
{
    public static BGMove Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ChangeTheme(Theme theme)
    {
        GetComponent<SpriteRenderer>().sprite = ImageLib.Instance.GetBGImg(theme.ToString());
    }
}
