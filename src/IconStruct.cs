/// <summary>
/// Holds a picture name and a frame name, set together by the constructor.
/// </summary>
public class IconStruct
{
	public string frontPicName;
	public string frontFrameName;

	public IconStruct(string frontPic, string frontFrame)
	{
		frontPicName = frontPic;
		frontFrameName = frontFrame;
	}
}
