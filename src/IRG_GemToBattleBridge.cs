/// <summary>
/// Callbacks from the gem side: a gem destroyed on a connect line, the start and end of a line
/// deletion, gem selection, line cancellation, and sound requests whose pitch and volume default to
/// 1.
/// </summary>
public interface IRG_GemToBattleBridge
{
	void handelOneGemDestory(ReGemContainer gem, ReGemConnectLine connectLine);

	void handleGemLineDeleteStart(ReGemConnectLine connectLine);

	void handleGemLineDeleteEnd(ReGemConnectLine connectLine);

	void handleSelectNewGems(ReGemConnectLine connectLine);

	void handleSelectGems(ReGemConnectLine connectLine);

	void handleCancelGemLine(ReGemConnectLine connectLine);

	void handlePlaySound(RG_AudioClipType clipType, float pitch = 1f, float volume = 1f);
}
