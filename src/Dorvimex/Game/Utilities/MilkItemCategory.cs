/*
 * Item categories with no zero member. The main ones run from 1 to 6 and the Sub_ ones from 11 to
 * 20, so default(MilkItemCategory) matches no name.
 */
namespace Dorvimex.Game.Utilities
{
	public enum MilkItemCategory
	{
		SoulGem_R = 1,
		SoulGem_SR,
		SoulGem_UR,
		Ticket_SR,
		Ticket_SRUR,
		Diamond,
		Sub_AwakenCrystal = 11,
		Sub_EquipCrystal,
		Sub_AwakenMaterial,
		Sub_EquipMaterial,
		Sub_SweepTicket,
		Sub_RouletteTicket,
		Sub_EnergyPotion,
		Sub_EnchantCoin,
		Sub_GachaTicket,
		Sub_Gold
	}
}
