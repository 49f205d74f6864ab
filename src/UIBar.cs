/*
 * Shows progress by setting the fill amount on the Image of the foreground bar. Awake throws if
 * that Image is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBar : MonoBehaviour
{
    public RectTransform fgBar;
    
    private Image mImage;
    

    private void Awake()
    {
        mImage = fgBar.GetComponent<Image>();
        if (mImage == null)
        {
            throw new System.Exception("Image in fg bar not found");
        }
    }

    public void SetProgress(float progress)
    {
        // scale by clip image in bar
        mImage.fillAmount = progress;
    }
}
