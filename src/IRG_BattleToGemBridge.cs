/*
 * Calls into the gem side: set unit icons, add one gem function, set a time factor, and enter or
 * exit fever mode.
 */
using System.Collections.Generic;

public interface IRG_BattleToGemBridge
{
	void setCharacterIcons(List<BattleUnitController> units);

	void addOneSpecificGem(ReGemFuncBase gemFunc);

	void setTimeFactor(float timeFactor);

	void enterFeverMode();

	void exitFeverMode();
}
