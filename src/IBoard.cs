/// <summary>
/// A text getter and setter pair for implementers to provide.
/// </summary>
interface IBoard
{
    void SetText(string str);
    string GetText();
}
