/*
 * Builds an on-hit passive from a name. Numbers after the prefix, separated by underscores, become
 * constructor arguments, as in "AnyUlt_3" or "GemConnectContinous_4_2". Unknown names and failed
 * parses return null.
 */
using System;
using UnityEngine;

public static class OnHitPassiveController {
    public static OnHitPassiveBase createPassive(string onHitPassiveName) {
        OnHitPassiveBase passive = null;
        // StartsWith matches on prefix. A missing part throws IndexOutOfRangeException and a
        // non-number throws FormatException; both are caught and leave null.
        if (onHitPassiveName.StartsWith("AnyUlt")) {
            var splits = onHitPassiveName.Split('_');
            try {
                var count = Convert.ToInt32(splits[1]);
                passive = new AnyUlt_OnHitPassive(count);
            } catch (Exception) {
                // can't parse, return null;
            }
        } else if (onHitPassiveName.StartsWith("UniqueUlt")) {
            var splits = onHitPassiveName.Split('_');
            try {
                var count = Convert.ToInt32(splits[1]);
                passive = new UniqueUlt_OnHitPassive(count);
            } catch (Exception) {
                // can't parse, return null;
            }
        } else if (onHitPassiveName == ("FeverOnly")) {
            passive = new FeverOnly_OnHitPassive();
        } else if (onHitPassiveName.StartsWith("GemConnectContinous")) {
            var splits = onHitPassiveName.Split('_');
            try {
                // gemCount comes first and timeCount second, matching the constructor's order.
                var gemCount = Convert.ToInt32(splits[1]);
                var timeCount = Convert.ToInt32(splits[2]);

                passive = new GemConnectContinous_OnHitPassive(gemCount, timeCount);
            } catch (Exception) {
                // can't parse, return null;
            }
        }else  if (onHitPassiveName == ("RestraintElementOnly"))
        {
            passive =new RestraintElementOnly_OnHitPassive();
        }
        return passive;
    }
}
