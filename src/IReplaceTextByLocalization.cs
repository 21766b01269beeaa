/// <summary>
/// Contract with one method that replaces displayed text with localized text.
/// </summary>
public interface IReplaceTextByLocalization
{
	void replaceText();
}
