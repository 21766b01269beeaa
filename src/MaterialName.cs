/// <summary>
/// Material names for the greyscale and normal variants.
/// </summary>
public enum MaterialName
{
	GreyScaleMat_GreyScale,
	GreyScaleMat_Normal
}
