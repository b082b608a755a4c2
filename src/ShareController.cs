using UnityEngine;

/// <summary>
/// A lazily created singleton that hands the share text and image to the Android activity.
/// </summary>
public class ShareController
{
    static ShareController instance;
    public static ShareController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ShareController();
            }
            return instance;
        }
    }

    public void ShareContent(string text, string imagePath)
    {
        GlobalDataController.GetInstance().CallFuncForAndroid("ShareContent", text, imagePath);
    }
}
