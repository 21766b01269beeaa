/*
 * Declares another subpanel that adds no members to its base class.
 */
using UnityEngine;

using UnityEngineUI = UnityEngine.UI;

public class UI_XOperationSubPanel_Error : UI_XOperationSubPanelBase {
}
