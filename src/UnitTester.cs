using UnityEngine;

public class UnitTester:MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // A controller is created with new instead of AddComponent, and an empty attack is sent to
        // exercise recieveHit.
        BattleUnitController n = new BattleUnitController();
        OFullAttackData attackData = new OFullAttackData();
        n.recieveHit(attackData);
    }
	
    // Update is called once per frame
    void Update()
    {
		
    }
}
