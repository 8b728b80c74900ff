using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the finished photo design. The caller sets m_designTexture and isShowDesignPhoto right
/// after Show, so the photo is put on in Start.
/// </summary>
public class PhotoPopUp : BasePopUp
{
    public RawImage photo;

    [HideInInspector]
    public Texture2D m_designTexture;
    [HideInInspector]
    public bool isShowDesignPhoto = false;

    private void Start()
    {
        if (isShowDesignPhoto)
        {
            photo.texture = m_designTexture;
        }
    }
}
