using UnityEngine;

#region Serialized Classes

/// <summary>
/// informationImage is overwritten at runtime with one of the four platform sprites.
/// </summary>
[System.Serializable]
public class TutorialData
{
   public string tagCode;
   public string informationText;
   //Might get a bit messy, but any image data will be attached here
    public Sprite informationImage;
    public Sprite XboxImage;
    public Sprite PlaystationImage;
    public Sprite SwitchImage;
    public Sprite KeyboardImage;
}
#endregion
