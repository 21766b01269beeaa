/*
 * Resolves an OSkillValue's realValue for a skill. A missing input or skill gives defaultValue.
 * FromValue uses inspectorValue, and FromParams treats it as a param index. A zero result falls
 * back to defaultValue.
 */
using UnityEngine;

public static class HandleOSkillValue {

    public static void handleValue(OSkillValue oValue, OSkillInput skillInput, float defaultValue = 0) {
        if (skillInput == null || skillInput.skillEntity == null) {
            oValue.realValue = defaultValue;
        } else {
            // Any other replace type leaves realValue as it was.
            if (oValue.replaceType == OSkillDamageReplaceType.FromValue) {
                if (oValue.inspectorValue == 0) {
                    oValue.realValue = defaultValue;
                } else {
                    oValue.realValue = oValue.inspectorValue;
                }
            } else if (oValue.replaceType == OSkillDamageReplaceType.FromParams) {
                // fromSkill
                var paramNum = Mathf.FloorToInt(oValue.inspectorValue);
                oValue.realValue = skillInput.skillEntity.getSkillParam(paramNum);

                if (oValue.realValue == 0) {
                    oValue.realValue = defaultValue;
                }
            }
        }
    }
}
