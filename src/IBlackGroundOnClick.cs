/// <summary>
/// Implementers supply the handler for a click on the black background.
/// </summary>
public interface IBlackGroundOnClick {
    void BlackBackground_OnClick();
}
