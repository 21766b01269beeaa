/// <summary>
/// Five equipment states, from DonotHaveEquipment at 0 up to Equipable at 4.
/// </summary>
public enum EquipmentStatus
{
    DonotHaveEquipment, 
    CannotEquipToHero, 
    AlreadyEquiped, 
    EquipmentCombinable, 
    Equipable
}
